
/*
 * Declares a reader of blocks and primitive values; ReadByte returns an int rather than a byte.
 */
namespace Infragistics.Documents.Reports.Utils
{
	public interface IReader
	{
		void Close();
		byte[] ReadBlock(int size);
		void ReadBlock(byte[] buffer);
		void ReadBlock(byte[] buffer, int size);
		void ReadBlock(byte[] buffer, int offset, int size);
		bool ReadBoolean();
		int ReadByte();
		char ReadChar();
		float ReadFloat();
		int ReadInt();
		short ReadShort();
	}
}
