using System.IO;

namespace Infragistics.Documents.Reports.TTF
{
	/// <summary>
	/// A font that writes its data to a binary stream and reads it back.
	/// </summary>
	public interface ICustomBinarySerializable
	{
		void WriteDataTo(BinaryWriter _Writer);
		void SetDataFrom(BinaryReader _Reader);
	}
}
