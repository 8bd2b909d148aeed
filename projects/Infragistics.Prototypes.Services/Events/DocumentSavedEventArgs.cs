using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services.Events
{
    /// <summary>
    /// Event args for when a document is saved.
    /// </summary>
    public class DocumentSavedEventArgs : DocumentActionEventArgs
    {
        private readonly DocRef _originalFileName;

        public DocumentSavedEventArgs(OpenItem document, DocRef originalFileName)
            : base(document)
        {
            // The name the document had before this save is required, so handlers can rely on
            // OriginalFileName being non-null.
            DataContract.NotNull(originalFileName, "originalFileName");

            _originalFileName = originalFileName;
        }

        /// <summary>
        /// Gets the original file name.
        /// </summary>
        public DocRef OriginalFileName
        {
            get
            {
                return _originalFileName;
            }
        }
    }
}
