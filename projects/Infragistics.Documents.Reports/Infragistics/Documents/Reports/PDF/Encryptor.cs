/*
 * Holds the keys used to encrypt a PDF document's objects and derives a per-object key from the
 * master key. The owner, user and master keys are assigned through properties. UpdateKey turns an
 * object id into the key that Key then returns. Key holds only the result of the latest UpdateKey
 * call and is null before the first one.
 */
using System;

using MD5CryptoServiceProvider = System.Security.Cryptography.MD5CryptoServiceProvider;
using MemoryStream = System.IO.MemoryStream;

namespace Infragistics.Documents.Reports.PDF
{

    /// <summary>
    /// Summary description for Encryptor.
    /// </summary>
    internal class Encryptor
    {
        #region Constructors
        public Encryptor(PdfDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");

            m_document = document;
            m_md5 = new MD5CryptoServiceProvider();
        }
        #endregion

        #region Instance properties

        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <value>The document.</value>
        public PdfDocument Document
        {
            get { return m_document; }
        }

        #region Key
        public byte[] Key { get { return m_key; } }
        #endregion

        #region MasterKey
        public byte[] MasterKey
        {
            get { return m_masterKey; }
            set { m_masterKey = value; }
        }
        #endregion

        #region MD5
        public MD5CryptoServiceProvider MD5 { get { return m_md5; } }
        #endregion

        #region OwnerKey
        public byte[] OwnerKey
        {
            get { return m_ownerKey; }
            set { m_ownerKey = value; }
        }
        #endregion

        #region UserKey
        public byte[] UserKey
        {
            get { return m_userKey; }
            set { m_userKey = value; }
        }
        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// Hashes with MD5 the master key, the low three bytes of id in little-endian order, and
        /// two zero bytes that match the generation 0 every object here is written with; for AES,
        /// four salt bytes follow. For example, id 0x010203 appends 03 02 01 00 00.
        /// </summary>
        public void UpdateKey(int id)
        {
            MemoryStream stream = new MemoryStream();
            Writer writer = new Writer(stream);
            writer.Write(m_masterKey);
            writer.Write((byte)id);
            writer.Write((byte)(id >> 8));
            writer.Write((byte)(id >> 16));
            writer.Write((byte)0);
            writer.Write((byte)0);
            if (m_document.Cipher == CipherType.AES)
            {
                writer.Write((byte)0x73); //s
                writer.Write((byte)0x41); //A
                writer.Write((byte)0x6C); //l
                writer.Write((byte)0x54); //T
            }

            // Rewinds the stream so the hash covers everything written above.
            stream.Position = 0;
            m_key = m_md5.ComputeHash(stream);
        }
        #endregion

        #region Instance variables
        private MD5CryptoServiceProvider m_md5;
        private byte[] m_ownerKey, m_userKey, m_masterKey, m_key;
        private PdfDocument m_document;
        #endregion
    }
}
