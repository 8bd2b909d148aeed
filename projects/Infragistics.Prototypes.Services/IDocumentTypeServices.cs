/*
 * Contract for a registry of per-document-type services. Services are registered, then found by
 * type or extension, and used to create documents and editors, build file filters and recognize
 * document files.
 */
using System.Collections.Generic;
using System.Windows;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services 
{
    public interface IDocumentTypeServices 
	{
		string FileFilter { get; }
		IEnumerable<DocumentType> DocumentTypes { get; }
        IList<string> DocumentSearchPattern { get; }
        IEnumerable<string> DocumentExtensions {get;}
        bool IsDocumentFile(string fullName);
		void RegisterService( IDocumentServices service );

		IDocument CreateNewDocument( DocumentType documentType );
		IDocumentEditor CreateEditor( OpenItem item, FrameworkElement renderOwner );

		IDocumentServices GetDocumentServices( DocumentType documentType );

		bool GetDocumentType( string extension, out DocumentType documentType );
	}
}
