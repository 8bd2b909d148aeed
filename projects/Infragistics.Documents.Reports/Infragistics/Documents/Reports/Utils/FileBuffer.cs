/*
 * Stores blocks of data in one file. Write deflates a memory stream, appends it at the end of the
 * file and returns a marker holding the block's position and compressed size. Read seeks to a
 * marker, reads that many bytes and inflates them back into a memory stream. GetWriter and
 * GetReader wrap these calls in Writer and Reader objects, and file access goes through a lock
 * shared by all instances.
 */
using System;
using System.IO;


namespace Infragistics.Documents.Reports.Utils
{
    public class FileBuffer
    {
        #region Fields

        private string _fileName;
        private FileStream _stream;
        private FlateCompressor _compressor;

        /// <summary>
        /// Static, so every FileBuffer in the process shares this one lock, rather than one lock
        /// per file.
        /// </summary>
        private static object _syncObject = new object();

        #endregion // Fields

        #region Constructor

        public FileBuffer(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            _fileName = fileName;
            // Creates or truncates the file for exclusive read and write access; Close later
            // deletes it.
            _stream = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            _compressor = new FlateCompressor();
        }

        /// <summary>
        /// Leaves _fileName null, so Close closes the given stream but deletes no file.
        /// </summary>
        public FileBuffer(FileStream fs)
        {
            _stream = fs;
            _compressor = new FlateCompressor();
        }

        #endregion // Constructor

        #region Methods

        #region Internal

        /// <summary>
        /// Expects a marker produced by Write, since the cast fails for any other IMarker type; the
        /// inflated stream is rewound so reading starts at its first byte.
        /// </summary>
        internal MemoryStream Read(IMarker marker)
        {
            Marker m = (Marker)marker;
            byte[] buffer = new byte[m.Size];
            MemoryStream stream;
            lock (_syncObject)
            {
                _stream.Position = m.Position;
                _stream.Read(buffer, 0, buffer.Length);
            }
            stream = new MemoryStream(buffer);
            stream = FlateCompressor.Inflate(stream);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// The input is rewound before compressing so its whole content is stored, not just the
        /// part after its current position.
        /// </summary>
        internal IMarker Write(MemoryStream stream)
        {
            Marker marker = null;
            lock (_syncObject)
            {
                stream.Position = 0;
                stream = _compressor.Deflate(stream);
                _stream.Position = _stream.Length;
                marker = new Marker(this, _stream.Position, stream.Length);
                _stream.Write(stream.ToArray(), 0, (int)stream.Length);
            }
            return marker;
        }

        #endregion // Internal

        #region Public

        public void Close()
        {
            if (_stream != null)
                _stream.Close();
            if (_fileName != null)
                File.Delete(_fileName);
            _stream = null;
            _compressor = null;
        }

        public IReader GetReader(IMarker marker)
        {
            if (marker == null)
                throw new ArgumentNullException("marker");

            return new Reader(Read(marker));
        }

        public IWriter GetWriter()
        {
            return new Writer(this);
        }

        #endregion // Public

        #endregion // Methods
    }
}
