// Stands in for Infragistics.Compression's ZlibStream: a zlib (RFC 1950) writer over System.IO.Compression.DeflateStream.
using System;
using System.IO;

namespace Infragistics.Compression
{
    public enum FlushType { None, Sync, Full, Finish }

    public enum CompressionMode { Compress, Decompress }

    public class ZlibStream : Stream
    {
        private readonly Stream _output;
        private System.IO.Compression.DeflateStream _deflate;
        private uint _a = 1, _b;

        public ZlibStream(Stream output, CompressionMode mode)
        {
            if (mode != CompressionMode.Compress) throw new NotSupportedException("Only compression is supported.");
            _output = output;
            _output.WriteByte(0x78);
            _output.WriteByte(0x9C);
            _deflate = new System.IO.Compression.DeflateStream(output, System.IO.Compression.CompressionMode.Compress, true);
        }

        public FlushType FlushMode { get; set; }

        public override void Write(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                _a = (_a + buffer[i]) % 65521;
                _b = (_b + _a) % 65521;
            }
            _deflate.Write(buffer, offset, count);
            if (FlushMode == FlushType.Finish) Finish();
        }

        public override void Flush() { if (_deflate != null) _deflate.Flush(); }

        private void Finish()
        {
            if (_deflate == null) return;
            _deflate.Dispose();
            _deflate = null;
            uint adler = (_b << 16) | _a;
            _output.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Finish();
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
