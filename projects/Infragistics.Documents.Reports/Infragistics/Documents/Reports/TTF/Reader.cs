using System.IO;

namespace Infragistics.Documents.Reports.TTF {
internal class Reader {

	#region Ïîëÿ äàííûõ
	private Stream _stream;

	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû

	/// <summary>
	/// Original Documentation
	/// </summary>
	public Reader(Stream stream) {
		_stream = stream;
	}

	#endregion // Êîíñòðóêòîðû 

	#region Ñâîéñòâà
	/// <summary>
	/// Original Documentation
	/// </summary>
	public Stream Stream {
		get { return _stream; }
	}

    #endregion // Ñâîéñòâà

    #region Ìåòîäû 
	/// <summary>
	/// Reads a block of the given size
	/// </summary>
	/// <param name="size"></param>
	/// <returns></returns>
	public byte[] ReadBlock(int size) {
		byte[] buffer = new byte[size];
		// Stream.Read may return fewer bytes than asked for. Any bytes not filled stay zero.
		_stream.Read(buffer, 0, size);
		return buffer;
	}


	/// <summary>
	/// Reads a block into the buffer
	/// </summary>
	/// <param name="buffer"></param>
	/// <param name="size"></param>
	public void ReadBlock(byte[] buffer, int size) {
		ReadBlock(buffer, 0, size);
	}


	/// <summary>
	/// Reads a block into the buffer at the given offset
	/// </summary>
	/// <param name="buffer"></param>
	/// <param name="offset"></param>
	/// <param name="size"></param>
	public void ReadBlock(byte[] buffer, int offset, int size) {
		_stream.Read(buffer, offset, size);
	}


	/// <summary>
	/// Reads a big-endian 32-bit signed integer
	/// </summary>
	/// <returns></returns>
	public int ReadInt() {
		// At end of stream ReadByte returns -1, which makes the assembled value wrong. Callers
		// must stay within the table length.
		int a = _stream.ReadByte();
		int b = _stream.ReadByte();
		int c = _stream.ReadByte();
		int d = _stream.ReadByte();
		a <<= 24;
		b <<= 16;
		c <<= 8;
		// Big-endian: bytes 01 02 03 04 give 0x01020304.
		return a | b | c | d;
	}


	/// <summary>
	/// Reads a big-endian 16-bit signed integer
	/// </summary>
	/// <returns></returns>
	public short ReadShort() {
		int a = _stream.ReadByte();
		int b = _stream.ReadByte();
		a <<= 8;
		// The cast to short restores the sign. Bytes FF FE give -2.
		return (short)(a | b);
	}


	/// <summary>
	/// Reads a big-endian 32-bit unsigned integer
	/// </summary>
	/// <returns></returns>
	public uint ReadUInt() {
		int a = _stream.ReadByte();
		int b = _stream.ReadByte();
		int c = _stream.ReadByte();
		int d = _stream.ReadByte();
		a <<= 24;
		b <<= 16;
		c <<= 8;
		// When the top byte is 0x80 or more, a << 24 goes negative as an int. The cast to uint
		// reinterprets the same bits, so the value is unchanged.
		return (uint)(a | b | c | d);
	}


	/// <summary>
	/// Reads a big-endian 16-bit unsigned integer
	/// </summary>
	/// <returns></returns>
	public ushort ReadUShort() {
		int a = _stream.ReadByte();
		int b = _stream.ReadByte();
		a <<= 8;
		return (ushort)(a | b);
	}

	#endregion // Ìåòîäû 
}
}
