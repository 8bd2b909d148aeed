/*
 * Describes a file extension along with its document type name and the prefix used for new files.
 * The extension is stored in lowercase so that Matches can compare without regard to case.
 */
namespace Infragistics.Prototypes.Services
{
    public class FileExtension
    {
        private readonly string _extension;
        private readonly string _documentType;
        private readonly string _newFilePrefix;

        public FileExtension(string extension, string documentType, string newFilePrefix)
        {
            // Lowercases with the invariant culture, so the result does not depend on the current
            // locale. A null extension throws here.
            _extension = extension.ToLowerInvariant();
            _documentType = documentType;
            _newFilePrefix = newFilePrefix;
        }

        public string Extension
        {
            get
            {
                return _extension;
            }
        }

        public string DocumentType
        {
            get
            {
                return _documentType;
            }
        }

        public string NewFilePrefix
        {
            get
            {
                return _newFilePrefix;
            }
        }

        public bool Matches(string extension)
        {
            // Both sides are lowercased, so ".BMML" matches ".bmml". The dot is not added, so
            // "bmml" does not match ".bmml".
            return _extension == extension.ToLowerInvariant();
        }
    }
}
