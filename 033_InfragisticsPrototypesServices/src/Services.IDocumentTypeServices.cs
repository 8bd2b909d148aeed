/*
 * Registry of per-type document services, filled through RegisterService and queried by document
 * type or file extension. It also exposes a file filter string and search patterns.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services
{
    public interface IDocumentTypeServices
    {
		String FileFilter { get; }
		IEnumerable<DocumentType> DocumentTypes { get; }
        String[] AllowedTypesSearchPattern { get; }

        void RegisterService(IDocumentServices service);
		IDocument CreateNewDocument(DocumentType documentType);
		IDocumentEditor CreateEditor(OpenItem item, FrameworkElement renderOwner);
        IDocumentServices GetDocumentServices(DocumentType documentType);
        /// <summary>
        /// Try-style lookup: returns whether the extension maps to a type, which is written to the
        /// out parameter.
        /// </summary>
        Boolean GetDocumentType(String extension, out DocumentType documentType);
    }
}
