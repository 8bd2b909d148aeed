using System.IO;

namespace Infragistics.Documents.Reports.TTF {
internal class Writer {

	#region Ïîëÿ äàííûõ
	private Stream _stream;

	#endregion // Ïîëÿ äàííûõ

	#region Êîíñòðóêòîðû

	/// <summary>
	/// Original Documentation
	/// </summary>
	public Writer(Stream stream) {
		_stream = stream;
	}

	#endregion // Êîíñòðóêòîðû 

    #region Ìåòîäû 

    /// <summary>
    /// Original Documentation
    /// </summary>
    /// <param name="buffer"></param>
    public void WriteBlock(byte[] buffer) {
        _stream.Write(buffer, 0, buffer.Length);
    }


    /// <summary>
	/// Original Documentation
	/// </summary>
	/// <param name="value"></param>
	public void WriteUInt(uint value) {
		// Writes the most significant byte first, matching what Reader.ReadUInt expects.
		byte b4 = (byte) (value >> 24);
		byte b3 = (byte) (value >> 16);
		byte b2 = (byte) (value >> 8);
		byte b1 = (byte) value;
		_stream.WriteByte(b4);
		_stream.WriteByte(b3);
		_stream.WriteByte(b2);
		_stream.WriteByte(b1);
	}


	/// <summary>
	/// Original Documentation
	/// </summary>
	/// <param name="value"></param>
	public void WriteUShort(ushort value) {
		// Big-endian, the same order that ReadUShort reads.
		byte b2 = (byte)(value >> 8);
		byte b1 = (byte)value;
		_stream.WriteByte(b2);
		_stream.WriteByte(b1);
	}

	#endregion // Ìåòîäû 
}
}
