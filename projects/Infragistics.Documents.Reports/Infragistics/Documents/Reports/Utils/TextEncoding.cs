/*
 * Turns single bytes into chars through a code page chosen by a charset byte. A static table built
 * once maps a few charset bytes to shared TextEncoding instances, and GetEncoding returns the
 * entry for charset 0 for any byte not in the table. Each instance caches the char for every byte
 * it has decoded, and one static lock guards those caches.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace Infragistics.Documents.Reports.Utils
{
    public class TextEncoding
    {
        #region Fields

        private static object _syncObject;
        private static Dictionary<byte, TextEncoding> _encodings;
        private Dictionary<byte, char> _hash;
        private Encoding _encoding;

        #endregion // Fields

        #region Constructor

        static TextEncoding()
        {
            _syncObject = new object();
            _encodings = new Dictionary<byte, TextEncoding>();
            // Entry 0 must exist because GetEncoding falls back to it for unknown charsets.
            _encodings.Add((byte)0, new TextEncoding(0));
            _encodings.Add((byte)162, new TextEncoding(1253));
            _encodings.Add((byte)163, new TextEncoding(1254));
            _encodings.Add((byte)178, new TextEncoding(862));
            _encodings.Add((byte)179, new TextEncoding(710));
            _encodings.Add((byte)186, new TextEncoding(1257));
            _encodings.Add((byte)204, new TextEncoding(1251));
            _encodings.Add((byte)238, new TextEncoding(1252));
            _encodings.Add((byte)254, new TextEncoding(437));
        }

        /// <summary>
        /// If the requested code page cannot be obtained, the instance uses code page 0 instead of
        /// failing.
        /// </summary>
        public TextEncoding(int codePage)
        {
            _hash = new Dictionary<byte, char>(100);
            try
            {
                _encoding = EncodingProxy.GetEncoding(codePage);
            }
            catch
            {
                _encoding = EncodingProxy.GetEncoding(0);
            }
        }

        #endregion // Constructor

        #region Methods

        #region Static

        #region Public

        public static TextEncoding GetEncoding(byte charset)
        {
            if (_encodings.ContainsKey(charset))
                return _encodings[charset];
            else
                return _encodings[0];
        }

        #endregion // Public

        #endregion // Static

        #region Public

        public int CodePage
        {
            get { return EncodingProxy.CodePage(_encoding); }
        }

        /// <summary>
        /// Decodes one byte on its own, so each input byte yields exactly one char; the first
        /// result for a byte is cached and returned on later calls. The lock is static, so lookups
        /// on all instances take turns.
        /// </summary>
        public char Encode(byte b)
        {
            char charToReturn;
            lock (_syncObject)
            {
                if (!_hash.ContainsKey(b))
                {
                    charToReturn = _encoding.GetChars(new byte[] { b })[0];
                    _hash.Add(b, charToReturn);
                }
                else
                {
                    charToReturn = _hash[b];
                }
            }
            return charToReturn;
        }

        /// <summary>
        /// Builds the string one byte at a time through Encode(byte), sizing the CharBuffer to the
        /// input length so it never has to grow.
        /// </summary>
        public string Encode(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            int size = buffer.Length;
            CharBuffer cb = new CharBuffer(size);
            for (int i = 0; i < size; i++)
            {
                cb.Add(Encode(buffer[i]));
            }
            return cb.ToString();
        }

        #endregion // Public

        #endregion // Methods
    }
}
