// Stands in for Infragistics.Compression's zip archive (ZipFile, ZipEntry): handed on to System.IO.Compression.ZipArchive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Infragistics.Compression
{
    public enum CompressionLevel { None, Fastest, Level3, Default, BestCompression, Best }

    public class ZipEntry
    {
        private byte[] _data;

        public string FileName { get; private set; }

        public bool IsDirectory { get { return FileName.EndsWith("/", StringComparison.Ordinal); } }

        public static ZipEntry CreateFile(string fileName, string directory, byte[] content)
        {
            var dir = (directory ?? string.Empty).Replace('\\', '/').Trim('/');
            return new ZipEntry { FileName = dir.Length == 0 ? fileName : dir + "/" + fileName, _data = content ?? new byte[0] };
        }

        public static ZipEntry CreateFile(string fileName, string directory, Stream content)
        {
            var copy = new MemoryStream();
            if (content.CanSeek) content.Position = 0;
            content.CopyTo(copy);
            return CreateFile(fileName, directory, copy.ToArray());
        }

        public static ZipEntry CreateFile(string fileName, string directory, string content)
        {
            return CreateFile(fileName, directory, Encoding.UTF8.GetBytes(content ?? string.Empty));
        }

        internal static ZipEntry Read(ZipArchiveEntry entry)
        {
            var data = new MemoryStream();
            using (var s = entry.Open()) s.CopyTo(data);
            return new ZipEntry { FileName = entry.FullName, _data = data.ToArray() };
        }

        public Stream OpenReader()
        {
            return new MemoryStream(_data, false);
        }

        internal void WriteTo(ZipArchive archive, System.IO.Compression.CompressionLevel level)
        {
            var e = archive.CreateEntry(FileName, level);
            if (IsDirectory) return;
            using (var s = e.Open()) s.Write(_data, 0, _data.Length);
        }
    }

    public class ZipFile : IEnumerable<ZipEntry>, IDisposable
    {
        private readonly List<ZipEntry> _entries = new List<ZipEntry>();
        private readonly Stream _stream;

        public ZipFile()
        {
            CompressionLevel = CompressionLevel.Default;
        }

        public ZipFile(Stream stream) : this()
        {
            _stream = stream;
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
            {
                foreach (var e in archive.Entries) _entries.Add(ZipEntry.Read(e));
            }
        }

        public CompressionLevel CompressionLevel { get; set; }

        public ICollection<ZipEntry> Entries { get { return _entries; } }

        public void Save(Stream stream)
        {
            var level = CompressionLevel == CompressionLevel.None ? System.IO.Compression.CompressionLevel.NoCompression
                : CompressionLevel == CompressionLevel.Fastest ? System.IO.Compression.CompressionLevel.Fastest
                : System.IO.Compression.CompressionLevel.Optimal;
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var e in _entries) e.WriteTo(archive, level);
            }
        }

        public IEnumerator<ZipEntry> GetEnumerator() { return _entries.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        // Closes the stream the archive was opened from.
        public void Dispose()
        {
            if (_stream != null) _stream.Dispose();
        }
    }
}
