/*
 * Pixels live in one byte array that SetPixel fills. GetPngStream then writes the signature, an
 * IHDR chunk, one IDAT chunk holding the compressed scanlines and an empty IEND chunk. Each chunk
 * goes through WriteChunk, which adds the length, the type, the data and a CRC. Every integer is
 * written big-endian by WriteInt.
 */
using System;
using System.IO;

namespace Infragistics.Documents.Reports.Utils
{
	/// <summary>
	/// A bitmap whose pixels are set one by one and then encoded as a PNG (8-bit RGBA, no filter).
	/// </summary>
	internal class EditableImage
	{
		private readonly int _width;
		private readonly int _height;
		private readonly byte[] _pixels;

		public EditableImage(int width, int height)
		{
			_width = width;
			_height = height;
			// Four bytes per pixel in R, G, B, A order, with rows top to bottom and no padding;
			// width 3 and height 2 give 24 bytes.
			_pixels = new byte[width * height * 4];
		}

		public void SetPixel(int x, int y, Graphics.Color color)
		{
			// Row-major offset: with width 3, pixel (2, 1) starts at (1 * 3 + 2) * 4 = 20.
			int i = (y * _width + x) * 4;
			_pixels[i] = color.R;
			_pixels[i + 1] = color.G;
			_pixels[i + 2] = color.B;
			_pixels[i + 3] = color.A;
		}

		public Stream GetPngStream()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

			// Bytes 10 to 12 stay zero, which selects the standard compression and filter methods
			// and no interlacing.
			byte[] header = new byte[13];
			WriteInt(header, 0, _width);
			WriteInt(header, 4, _height);
			header[8] = 8;  // bit depth
			header[9] = 6;  // colour type RGBA
			WriteChunk(png, "IHDR", header);

			// Each scanline starts with filter type 0 (none).
			MemoryStream raw = new MemoryStream();
			// Each scanline is one filter byte followed by width * 4 pixel bytes, so width 3 gives
			// 13 bytes a row.
			for (int y = 0; y < _height; y++)
			{
				raw.WriteByte(0);
				raw.Write(_pixels, y * _width * 4, _width * 4);
			}
			// Rewinds so the compressor reads the scanlines from their first byte.
			raw.Position = 0;
			WriteChunk(png, "IDAT", new FlateCompressor().Deflate(raw).ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			// Rewinds so the caller reads the image from its first byte.
			png.Position = 0;
			return png;
		}

		private static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteInt(head, 0, data.Length);
			// The type must have at least four characters, each cast straight to one byte.
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			stream.Write(head, 0, 8);
			stream.Write(data, 0, data.Length);
			// The CRC covers the four type bytes and the data but not the length field; it starts
			// from all ones and is inverted at the end.
			uint crc = Crc(head, 4, 4, 0xFFFFFFFF);
			crc = Crc(data, 0, data.Length, crc) ^ 0xFFFFFFFF;
			byte[] tail = new byte[4];
			// The cast to int keeps the same 32 bits, so WriteInt emits the CRC bytes unchanged.
			WriteInt(tail, 0, (int)crc);
			stream.Write(tail, 0, 4);
		}

		private static uint Crc(byte[] data, int offset, int count, uint crc)
		{
			// Works bit by bit: each byte is XORed into the low end, then eight shifts apply the
			// constant whenever the low bit is 1.
			for (int n = offset; n < offset + count; n++)
			{
				crc ^= data[n];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}

		private static void WriteInt(byte[] buffer, int offset, int value)
		{
			// Big-endian: the value 266 (hex 10A) is written as 00 00 01 0A.
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}
}
