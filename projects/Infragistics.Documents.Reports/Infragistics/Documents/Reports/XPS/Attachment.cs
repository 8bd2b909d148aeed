/*
 * Holds an embedded file's name, MIME type and content stream as read-only values.
 */
using System;
using System.IO;


namespace Infragistics.Documents.Reports.XPS
{
    internal class Attachment
    {
        #region Fields

        private string _name;
        private string _mimeType;
        private Stream _content;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// The name and content are required, but the MIME type may be null. The stream reference
        /// is stored as given and is not read here.
        /// </summary>
        public Attachment(string name, string mimeType, Stream content)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (content == null)
                throw new ArgumentNullException("content");

            _name = name;
            _mimeType = mimeType;
            _content = content;
        }

        #endregion // Constructor

        #region Properties

        #region Public

        public Stream Content
        {
            get { return _content; }
        }

        public string MimeType
        {
            get { return _mimeType; }
        }

        public string Name
        {
            get { return _name; }
        }

        #endregion // Public

        #endregion // Properties
    }
}
