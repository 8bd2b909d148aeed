using System.ComponentModel;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// Represents a logical document (that is a physical file stored in a Project or available in a Shared library)
    /// so that its contents can be loaded and saved.
    /// </summary>
    public interface IDocument
    {
        /// <summary>
        /// Content is typed only as DataObject; DocumentType tells pages, flows, shares and
        /// versions apart.
        /// </summary>
        DataObject Content { get; }

        Infragistics.Prototypes.Model.Files.File File { get; }

        DocumentType DocumentType { get; }
    }
}
