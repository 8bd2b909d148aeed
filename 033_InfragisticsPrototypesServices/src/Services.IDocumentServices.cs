/*
 * Services for one document type. They name the type and its file extension and test whether given
 * content is supported. They also create new content, editors and runners, and render thumbnails
 * or measure the rendered element.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Services
{
    public interface IDocumentServices
	{
        DocumentType DocumentType { get; }
        FileExtension FileExtension { get; }
		Boolean IsThumbnailSupported { get; }
		Boolean IsRunnerSupported { get; }

        Boolean SupportsContent(DataObject content);
		/// <summary>
		/// options is optional and defaults to null when omitted.
		/// </summary>
		IDocument CreateNewContent(IFolder parent, CreateDocumentOptions options = null);
        IDocumentEditor CreateEditor(OpenItem document, FrameworkElement renderOwner);
        IDocumentRunner CreateRunner(DataObject content, string argument);
        /// <summary>
        /// Returns a WriteableBitmap and also takes a callback of the same type.
        /// </summary>
        WriteableBitmap RenderBitmap(IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap, AsyncCallback<WriteableBitmap> callback);
		Size GetRenderedElementSize(IDocument document, ThumbnailRenderOptions options);
    }
}
