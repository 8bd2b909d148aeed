/*
 * Provides document services for ".screenpart" documents. New content is a 200 by 200 transparent
 * ScreenPart with one layer and one scene holding one key frame. Creation options can add cloned
 * initial elements as Add operations in that key frame and can override the size. Editing opens a
 * ViewDesigner, while runners, thumbnails and rendered sizes are delegated to the
 * ViewDocumentServices passed in.
 */
using System;
using Infragistics.Controls.Primitives;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Views;
using System.Windows.Media.Imaging;
using System.Windows;
using Infragistics.Models.Data.Clone;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views
{
    public class ScreenPartDocumentServices : IDocumentServices
    {
        #region Members

        /// <summary>
        /// This is static, so every instance reports the same extension object.
        /// </summary>
        private static readonly FileExtension _FileExtension
            = new FileExtension(".screenpart", typeof(ScreenPart).FullName, "Screen Part");

        private readonly ViewDocumentServices _viewDocumentServices;

        #endregion // Members

        #region Constructor

        public ScreenPartDocumentServices(ViewDocumentServices viewDocumentServices)
        {
            _viewDocumentServices = viewDocumentServices;
        }

        #endregion // Constructor

        #region IDocumentServices Members

        public DocumentType DocumentType { get { return DocumentType.ScreenPart; } }

        public FileExtension FileExtension { get { return _FileExtension; } }

        public bool IsThumbnailSupported { get { return true; } }

        public bool IsRunnerSupported { get { return true; } }

        public bool SupportsContent(DataObject content)
        {
            return content is ScreenPart;
        }

        /// <summary>
        /// The steps must run in this order, because SetInitialContent needs the scene, key frame
        /// and layer built by CreateEmptyScreenPart. Options of any other type become null here,
        /// which leaves the default content and size.
        /// </summary>
        public IDocument CreateNewContent(IFolder parent, CreateDocumentOptions options = null)
        {
            ScreenPart result = CreateEmptyScreenPart();

            CreateScreenPartDocumentOptions screenOptions = options as CreateScreenPartDocumentOptions;

            SetInitialContent(result, screenOptions);

            SetSize(result, screenOptions);

            return result;
        }

        public IDocumentEditor CreateEditor(OpenItem document, FrameworkElement renderOwner)
        {
            // Throws ArgumentException unless both the document type and the content type match a
            // screen part.
            if (document.DocumentType != DocumentType || !SupportsContent(document.Content))
                throw new ArgumentException(EX.DocumentTypeIsNotSupported);

            // Document is assigned before Configure and ApplyTemplate, so both steps see it.
            var designer = new ViewDesigner { Document = document };
            designer.Configure(renderOwner);
            designer.ApplyTemplate();

            return designer;
        }

        public IDocumentRunner CreateRunner(DataObject content, string parameters)
        {
            return _viewDocumentServices.CreateRunner(content, parameters);
        }

        public WriteableBitmap RenderBitmap(IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap, AsyncCallback<WriteableBitmap> callback)
        {
            Infragistics.Models.Data.DataContract.NotNull(document, "document");
            // Only screen part documents may be rendered here. GetRenderedElementSize below
            // delegates without this check.
            Infragistics.Models.Data.DataContract.Requires(document.DocumentType == this.DocumentType, "document.DocumentType == DocumentType");
            return _viewDocumentServices.RenderBitmap(document, options, targetBitmap, callback);
        }

        public Size GetRenderedElementSize(IDocument document, ThumbnailRenderOptions options)
        {
            return _viewDocumentServices.GetRenderedElementSize(document, options);
        }
        
        #endregion // IDocumentServices Members

        #region Private Methods

        private static ScreenPart CreateEmptyScreenPart()
        {
            ScreenPart result = new ScreenPart();
            result.Content = new Content
            {
                Width = 200,
                Height = 200,
                Layers = { new Layer() },
                Background = Colors.Transparent
            };

            // The creation time is stamped in UTC.
            result.Scenes.Add(new Model.Views.Interactions.Scene { Title = SR.InitialState, KeyFrames = { new Model.Views.Interactions.KeyFrame() }, Created = DateTime.UtcNow });

            return result;
        }

        private void SetInitialContent(ScreenPart screenPart, CreateScreenPartDocumentOptions options)
        {
            if (options == null)
                return;

            // Index 0 is valid because CreateEmptyScreenPart adds exactly one scene with one key
            // frame and one layer.
            var keyFrame = screenPart.Scenes[0].KeyFrames[0];
            var layer = screenPart.Content.Layers[0];
            foreach (var dataObject in options.InitialContent)
            {
                // Each element is cloned, so the caller's objects are not inserted themselves.
                // Each clone is recorded as an Add operation targeting the layer's children.
                keyFrame.Operations.Add(OperationFactory.Add(screenPart, layer.Children, dataObject.Clone()));
            }
        }

        private void SetSize(ScreenPart screenPart, CreateScreenPartDocumentOptions options)
        {
            // With no Size, the 200 by 200 default stays. A Size of 320 by 480 gives Width 320 and
            // Height 480.
            if (options == null || !options.Size.HasValue)
                return;

            screenPart.Content.Width = options.Size.Value.Width;
            screenPart.Content.Height = options.Size.Value.Height;
        }

        #endregion // Private Methods
    }
}
