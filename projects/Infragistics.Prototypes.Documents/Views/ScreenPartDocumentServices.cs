/*
 * Provides document services for .screenpart files, whose content is a ScreenPart. It creates new
 * content and opens a ViewDesigner editor itself, and passes running, bitmap rendering,
 * rendered-size queries and open-detail panels to the given ViewDocumentServices. CreateNewContent
 * builds an empty 200 by 200 bordered screen part with one scene and one keyframe. It then applies
 * CreateScreenPartDocumentOptions in order: initial content, then size, then border settings. An
 * options object of any other type counts as no options.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views
{
    public class ScreenPartDocumentServices : IDocumentServices
    {
        private readonly ViewDocumentServices _viewDocumentServices;

        /// <summary>
        /// One FileExtension instance is shared by every instance. It ties the extension to the
        /// ScreenPart type name and the new-document name prefix.
        /// </summary>
        private static readonly FileExtension _FileExtension = new FileExtension(".screenpart", typeof(ScreenPart).FullName, SR.ScreenPartDocumentNewPrefix);

        public ScreenPartDocumentServices(ViewDocumentServices viewDocumentServices)
        {
            _viewDocumentServices = viewDocumentServices;
        }

        #region IDocumentServices Members

        public DocumentType DocumentType
        {
            get { return DocumentType.ScreenPart; }
        }

        public FileExtension FileExtension
        {
            get { return _FileExtension; }
        }

        public bool IsThumbnailSupported
        {
            get { return true; }
        }
        public bool IsRunnerSupported
        {
            get { return true; }
        }
        public bool IsOpenDetailSupported
        {
            get { return true; }
        }

        public bool SupportsContent(DataObject content)
        {
            return content is ScreenPart;
        }

        public IDocument CreateNewContent(IFolder parent, CreateDocumentOptions options = null)
        {
            ScreenPart newScreenPart = CreateEmptyScreenPart();

            CreateScreenPartDocumentOptions screenPartOptions = options as CreateScreenPartDocumentOptions;

            SetInitialContent(newScreenPart, screenPartOptions);
            SetSize(newScreenPart, screenPartOptions);
            SetBorder(newScreenPart, screenPartOptions);

            return newScreenPart;
        }

        public IDocumentEditor CreateEditor(OpenItem document, System.Windows.FrameworkElement renderOwner)
        {
            // Throws ArgumentException unless both the document type and its content are
            // ScreenPart.
            if (document.DocumentType != DocumentType || !SupportsContent(document.Content))
                throw new ArgumentException(EX.DocumentTypeIsNotSupported);

            ViewDesigner editor = new ViewDesigner { Document = document };
            editor.Configure(renderOwner);
            editor.ApplyTemplate(); // Apply template so all the required parts are instantiated.

            return editor;
        }

        public IDocumentRunner CreateRunner(DataObject content, string parameters)
        {
            // Screen parts are run exactly as views are.
            return _viewDocumentServices.CreateRunner(content, parameters);
        }

        public System.Windows.Media.Imaging.WriteableBitmap RenderBitmap(
            IDocument document,
            ThumbnailRenderOptions options,
            System.Windows.Media.Imaging.WriteableBitmap targetBitmap,
            AsyncCallback<System.Windows.Media.Imaging.WriteableBitmap> callback)
        {
            DataContract.NotNull(document, "document");
            // Rendering requires a non-null screen-part document before the work is handed to the
            // view services.
            DataContract.Requires(document.DocumentType == DocumentType, "document.DocumentType == DocumentType");

            return _viewDocumentServices.RenderBitmap(document, options, targetBitmap, callback);
        }

        /// <summary>
        /// Passes straight through with no type checks.
        /// </summary>
        public System.Windows.Size GetRenderedElementSize(IDocument document, ThumbnailRenderOptions options)
        {
            return _viewDocumentServices.GetRenderedElementSize(document, options);
        }

        #endregion

        public IDocumentOpenDetailViewModel GetDocumentOpenDetail(PanelId panel, IDocument document)
        {
            return _viewDocumentServices.GetDocumentOpenDetail(panel, document);
        }

        /// <summary>
        /// Builds a transparent 200 by 200 bordered content with a root layer and an annotations
        /// layer. It has a single scene titled InitialState holding one empty keyframe, stamped
        /// with the current UTC time.
        /// </summary>
        private static ScreenPart CreateEmptyScreenPart()
        {
            ScreenPart screenPart = new ScreenPart
            {
                Content = new BorderedContent
                {
                    // original screen size
                    Width = 200,
                    Height = 200,
                    Layers =
                    {
                        new Layer(),
                        new AnnotationsLayer()
                    },
                    Background = System.Windows.Media.Colors.Transparent
                },
                Scenes =
                {
                    new Scene
                    {
                        Title = SR.InitialState,
                        KeyFrames =
                        {
                            new KeyFrame()
                        },
                        Created = DateTime.UtcNow
                    }
                }
            };

            // Guides start hidden for screen parts, overriding the ShowGuides default of true.
            Design.SetShowGuides(screenPart, false);

            return screenPart;
        }

        private void SetInitialContent(ScreenPart screenPart, CreateScreenPartDocumentOptions options)
        {
            if (options == null)
                return;

            // Initial objects go into the first keyframe of the default scene.
            // CreateEmptyScreenPart gives its single scene exactly one keyframe.
            KeyFrame defaultKeyFrame = screenPart.DefaultScene.KeyFrames[0];
            Layer rootLayer = screenPart.Content.RootLayer;
            AnnotationsLayer annotationsLayer = screenPart.Content.AnnotationsLayer;

            if (options.InitialContent != null)
            {
                // One writer is reused for every object in the loop. Each object is cloned, so the
                // caller's instances are never placed in the document.
                CloneWriter writer = new CloneWriter(true);

                foreach (DataObject obj in options.InitialContent)
                {
                    DesignMetadata metadata = obj.GetDataType().GetMetadata<DesignMetadata>(true);
                    // Types whose design metadata marks them as annotations go to the annotations
                    // layer; everything else goes to the root layer.
                    IDataCollection destination = metadata.IsAnnotation ? annotationsLayer.Children : rootLayer.Children;
                    // Objects enter as add operations on the keyframe rather than being inserted
                    // into the layer children directly.
                    defaultKeyFrame.Operations.Add(OperationFactory.Add(screenPart, destination, obj.Clone(writer), null));
                }
            }
        }

        private void SetSize(ScreenPart screenPart, CreateScreenPartDocumentOptions options)
        {
            // Without a size, the 200 by 200 default stays.
            if (options != null && options.Size.HasValue)
            {
                screenPart.Content.Width = options.Size.Value.Width;
                screenPart.Content.Height = options.Size.Value.Height;
            }
        }

        private void SetBorder(ScreenPart screenPart, CreateScreenPartDocumentOptions options)
        {
            // SetBorder is only reached after CreateEmptyScreenPart, which builds the content as
            // BorderedContent, so the cast matches.
            BorderedContent c = (BorderedContent)screenPart.Content;

            if (options == null)
                return;

            // Each setting overrides the default only when given. For example, setting only
            // BorderColor leaves the transparent background, thickness, corner radius and opacity
            // unchanged.
            if (options.BorderColor != null)
                c.BorderColor = options.BorderColor.Value;

            if (options.BorderThickness != null)
                c.BorderThickness = options.BorderThickness.Value;

            if (options.Background != null)
                c.Background = options.Background.Value;

            if (options.CornerRadius != null)
                c.CornerRadius = options.CornerRadius.Value;

            if (options.Opacity != null)
                c.Opacity = options.Opacity.Value;
        }
    }
}
