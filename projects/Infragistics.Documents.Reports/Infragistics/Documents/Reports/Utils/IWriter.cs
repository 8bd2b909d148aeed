
/*
 * Declares a writer of blocks and primitive values whose Close returns an IMarker giving the
 * FileBuffer, position and size.
 */
namespace Infragistics.Documents.Reports.Utils
{
	public interface IWriter
	{
		IMarker Close();
		void WriteBlock(byte[] buffer);
		void WriteBlock(byte[] buffer, int size);
		void WriteBlock(byte[] buffer, int offset, int size);
		void WriteBoolean(bool value);
		void WriteByte(byte b);
		void WriteChar(char value);
		void WriteFloat(float value);
		void WriteInt(int value);
		void WriteShort(short value);
	}
}
