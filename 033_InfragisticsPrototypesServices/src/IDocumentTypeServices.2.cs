/*
 * Contract for a registry that maps each DocumentType to its IDocumentServices, supplies dialog
 * filter and search-pattern strings, and creates documents and editors through the registered
 * service.
 */
namespace Infragistics.Prototypes.Services
{
    using System.Collections.Generic;
    using Infragistics.Prototypes.Model;
    using System.Windows;
    using Infragistics.Prototypes.Model.Models;
    using Infragistics.Prototypes.Model.Ide;


    public interface IDocumentTypeServices
    {
        string                              FileFilter                                      { get; }
        IEnumerable<DocumentType>           DocumentTypes                                   { get; }
        string[]                            AllowedTypesSearchPattern                       { get; }
        
        void                                RegisterService(IDocumentServices service);
        IDocument                           CreateNewDocument(DocumentType documentType);
        IDocumentEditor                     CreateEditor(OpenItem item, FrameworkElement renderOwner);

        IDocumentServices                   GetDocumentServices(DocumentType documentType);
        /// <summary>
        /// Try-style lookup: it returns false and sets documentType to its default when no
        /// registered extension matches.
        /// </summary>
        bool                                GetDocumentType(string extension, out DocumentType documentType);
    }
}
