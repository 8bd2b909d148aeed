/*
 * Describes how custom control documents are created, opened, run and turned into thumbnails for
 * the document host. A new document is a CustomControl with a 1024 by 768 white canvas, one layer,
 * and one initial scene holding one keyframe. Editing wraps the open item in a configured
 * ViewDesigner, and running goes through the injected runner factory. Thumbnails render the view's
 * design-style tree into a bitmap through the render and thumbnail services. Open-detail panels
 * are not offered: the flag is false and the detail method throws.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Infragistics.Prototypes.Documents.Views
{
    public class CustomControlDocumentServices : IDocumentServices
    {
        #region Fields

        private readonly IDataRenderServices _dataRenderServices;
        private readonly IThumbnailServices _thumbnailServices;
        private readonly Func<View, string, IDocumentRunner> _runnerFactory;
        /// <summary>
        /// Shared by every instance: it maps the ".part" extension to the CustomControl type name,
        /// with the display label "UI Part".
        /// </summary>
        private static readonly FileExtension _FileExtension = new FileExtension(".part", typeof(CustomControl).FullName, "UI Part");

        #endregion // Fields

        #region Constructor

        public CustomControlDocumentServices(
            IDataRenderServices dataRenderServices,
            IThumbnailServices thumbnailServices,
            Func<View, string, IDocumentRunner> runnerFactory)
        {
            _dataRenderServices = dataRenderServices;
            _thumbnailServices = thumbnailServices;
            _runnerFactory = runnerFactory;
        }

        #endregion // Constructor

        #region Properties

        #region Document Type

        public DocumentType DocumentType
		{
			get { return DocumentType.View; }
		}

		#endregion // Document Type

		#region File Extension

		public FileExtension FileExtension
		{
			get { return _FileExtension; }
		}

		#endregion // File Extension

		#region IsThumbnailSupported

		public bool IsThumbnailSupported
		{
			get { return true; }
		}

		#endregion // IsThumbnailSupported

		#region IsRunnerSupported

		public bool IsRunnerSupported
		{
			get { return true; }
		}

		#endregion // IsRunnerSupported

		#region IsOpenDetailSupported

		public bool IsOpenDetailSupported
		{
			get { return false; }
		}

		#endregion // IsOpenDetailSupported

        #endregion // Properties

        #region Methods

        #region CreateEmptyCustomControl

        /// <summary>
        /// Builds the blank control used for every new document, setting its content and first
        /// scene through the View base type; the scene's Created stamp uses UTC time.
        /// </summary>
        public static CustomControl CreateEmptyCustomControl()
        {
            var result = new CustomControl();
            ((View)result).Content = new Content
            {
                Width = 1024,
                Height = 768,
                Layers = { new Layer() },
                Background = Colors.White
            };

            ((View)result).Scenes.Add(new Scene
                {
                    Title = SR.InitialState,
                    KeyFrames =
                    {
                        new KeyFrame()
                    },
                    Created = DateTime.UtcNow
                });

            return result;
        }

        #endregion // CreateEmptyCustomControl

        #region SupportsContent

        public bool SupportsContent(DataObject content)
		{
            return content is CustomControl;
		}

		#endregion // SupportsContent

		#region CreateNewContent

		/// <summary>
		/// Ignores parent and options: every new document is the same blank control.
		/// </summary>
		public IDocument CreateNewContent(IFolder parent, CreateDocumentOptions options = null)
		{
			return CreateEmptyCustomControl();
		}

		#endregion // CreateNewContent

		#region CreateEditor

		public IDocumentEditor CreateEditor(OpenItem document, FrameworkElement renderOwner)
        {
            // Rejects an item whose declared type is not View or whose content is not a
            // CustomControl, so the designer only ever receives custom control content.
            if (document.DocumentType != DocumentType || !SupportsContent(document.Content))
            {
                throw new ArgumentException(EX.DocumentTypeIsNotSupported);
            }
            
            var viewDesigner = new ViewDesigner { Document = document };
            viewDesigner.Configure(renderOwner);
            viewDesigner.ApplyTemplate();
            return viewDesigner;
        }

		#endregion // CreateEditor

		#region CreateRunner

		public IDocumentRunner CreateRunner(DataObject content, string parameters)
		{
			// The cast requires content to be a View; any other type throws InvalidCastException.
			return _runnerFactory((View)content, parameters);
		}

		#endregion // CreateRunner

		#region RenderBitmap

        public WriteableBitmap RenderBitmap(IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap,
            AsyncCallback<WriteableBitmap> callback)
        {
            DataContract.NotNull(document, "document");
            DataContract.Requires(document.DocumentType == DocumentType, "document.DocumentType == DocumentType");

            var view = (View)document.Content;
			var content = view.Content;

            // The bounds come from the canvas size at the origin, not from the extent of the
            // rendered elements.
            var contentBounds = new Rect(0, 0, content.Width, content.Height);

			if (contentBounds.IsEmpty)
			{
				// 20 March 2011 : We don't support ThumbnailRenderOptions.ShrinkToContent, so the bounds will never be empty. Even if it were, we wouldn't
				// be able to return an empty bitmap. So return null.
				return null;
			}

            // NaturalSize in either dimension falls back to the canvas in that dimension. For
            // example, a 1024 by 768 canvas with options of NaturalSize by 200 gives a target of
            // 1024 by 200. The int cast truncates fractional canvas sizes.
            var targetWidth = options.Width == ThumbnailRenderOptions.NaturalSize ? (int)contentBounds.Width : options.Width;
            var targetHeight = options.Height == ThumbnailRenderOptions.NaturalSize ? (int)contentBounds.Height : options.Height;

            // A caller-supplied bitmap is reused as it is, whatever its size. Only when none is
            // given is a new 96 DPI premultiplied BGRA bitmap of the target size created.
            var bitmap = targetBitmap ?? new WriteableBitmap(targetWidth, targetHeight, 96, 96, PixelFormats.Pbgra32, null);

            var renderer = _dataRenderServices.GetDataRenderer(RenderStyle.Design);

            using (var renderedObject = renderer.Render(view, null, true))
            {
                var tree = (FrameworkElement)renderedObject.Representation;

                var viewOptions = options as ViewThumbnailRenderOptions;
                if (viewOptions != null)
                {
                    // With view thumbnail options, the view is first moved to the requested state,
                    // or to its default scene when the state is null or empty. Plain options
                    // render whatever state the view is already in.
                    SceneManager.GoTo(string.IsNullOrEmpty(viewOptions.State) ? view.DefaultScene.Id : viewOptions.State, view, false, false);
                }


                // 20 March 2011 : Need to add tree to visual tree for binding to work.
                _thumbnailServices.RenderElement(contentBounds, tree, bitmap, callback);

                renderedObject.Dispose();
            }

            // Returns the bitmap that was handed to the thumbnail service; the callback is passed
            // straight through to that service.
            return bitmap;
        }
		#endregion // RenderBitmap

		#region GetRenderedElementSize

        /// <summary>
        /// The size RenderBitmap gives: the requested size, where -1 means the canvas size.
        /// </summary>
        public Size GetRenderedElementSize(IDocument document, ThumbnailRenderOptions options)
        {
            DataContract.NotNull(document, "document");

            var content = ((View)document.Content).Content;
            // Unlike RenderBitmap, the canvas dimensions stay doubles here instead of being
            // truncated to int.
            return new Size(options.Width == ThumbnailRenderOptions.NaturalSize ? content.Width : options.Width, options.Height == ThumbnailRenderOptions.NaturalSize ? content.Height : options.Height);
        }

		#endregion // GetRenderedElementSize

		#region GetDocumentOpenDetail

		public IDocumentOpenDetailViewModel GetDocumentOpenDetail(PanelId panel, IDocument document)
		{
			// Always throws, in line with IsOpenDetailSupported being false.
			throw new NotSupportedException();
		}

		#endregion // GetDocumentOpenDetail
        
        #endregion // Methods
    }
}
