/*
 * Holds a file extension, stored lower-cased, together with a document-type string and a new-file
 * prefix.
 */
namespace Infragistics.Prototypes.Services
{
    using System;

    public class FileExtension
    {
        private readonly string _extension;
        private readonly string _documentType;
        private readonly string _newFilePrefix;
        
        public FileExtension(string extension, string documentType, string newFilePrefix)
        {
            // Lowering the extension once here lets Matches compare with ==; a null extension
            // throws NullReferenceException.
            this._extension = extension.ToLowerInvariant();
            this._documentType = documentType;
            this._newFilePrefix = newFilePrefix;
        }

        public string Extension
        {
            get { return this._extension; }
        }

        public string DocumentType
        {
            get { return this._documentType; }
        }

        public string NewFilePrefix
        {
            get { return this._newFilePrefix; }
        }


        public bool Matches(string extension)
        {
            // ".BMML" matches a stored ".bmml". No dot is added, so "bmml" does not match.
            return this._extension == extension.ToLowerInvariant();

        }
    }
}
