using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using DataObject = Infragistics.Models.Data.DataObject;

namespace Infragistics.Prototypes.Services 
{
    /// <summary>
    /// There is one implementation per DocumentType, and it is registered through
    /// IDocumentTypeServices.RegisterService.
    /// </summary>
    public interface IDocumentServices 
	{
		DocumentType DocumentType { get; }
		FileExtension FileExtension { get; }

		/// <summary>
		/// These flags tell whether RenderBitmap, CreateRunner and GetDocumentOpenDetail apply to
		/// this document type. Check them before calling.
		/// </summary>
		bool IsThumbnailSupported { get; }
		bool IsRunnerSupported { get; }
		bool IsOpenDetailSupported { get; }

		bool SupportsContent( DataObject content );

		/// <summary>
		/// options defaults to null, so callers may leave it out.
		/// </summary>
		IDocument CreateNewContent( IFolder parent, CreateDocumentOptions options = null );
		IDocumentEditor CreateEditor( OpenItem document, FrameworkElement renderOwner );

        IDocumentRunner CreateRunner(DataObject content, string argument);
		
		/// <summary>
        /// Render the specified document to the bitmap provided. There can be two options on how to use this,
        /// 1. synchronously, the rendering might occur synchronously and some documents might not even
        /// call back and in which case you can expect the bitmap to be written already when the function
        /// call returns or
        /// 2.  the rendering being asynchronous, which requires a call-back to be provided for the document
        /// to make the thumbnail available.
        /// </summary>
        /// <param name="document">the document to render</param>
        /// <param name="options">the options you want to use to render the document</param>
        /// <param name="targetBitmap">the target bitmap where the thumbnail will be left</param>
        /// <param name="callback">the callback to call when the processing completes, if the rendering is async, then usually the function
        /// returns null and the bitmap is null and the call back is expected to be provided</param>
        /// <returns>the rendered bitmap and corresponding bounds corresponding that specified for the render</returns>
        WriteableBitmap RenderBitmap(IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap, AsyncCallback<WriteableBitmap> callback);

        /// <summary>
        /// This takes the same options as RenderBitmap, so a target bitmap can be sized before
        /// rendering into it.
        /// </summary>
        Size GetRenderedElementSize(IDocument document, ThumbnailRenderOptions options);

		IDocumentOpenDetailViewModel GetDocumentOpenDetail(PanelId panel, IDocument document);
	}
}
