#region Using directives

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;

#endregion // Using directives

namespace Infragistics.Prototypes.Documents.Flows
{
    /// <summary>
    /// Provides document services for the <see cref="Flow"/> documents. 
    /// </summary>
    public class FlowDocumentServices : IDocumentServices
    {
        /// <summary>
        /// Storyboard documents use the .story extension, keyed by the Flow type's full name.
        /// </summary>
        private static readonly FileExtension _FileExtension = new FileExtension(".story", typeof(Flow).FullName, "Storyboard");

        private readonly IDataRenderServices _dataRenderServices;
        private readonly IThumbnailServices _thumbnailServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowDocumentServices"/> class.
        /// </summary>
        public FlowDocumentServices(IDataRenderServices dataRenderServices, IThumbnailServices thumbnailServices)
        {
            _dataRenderServices = dataRenderServices;
            _thumbnailServices = thumbnailServices;
        }

        #region IDocumentServices Members

        /// <summary>
        /// Gets the type of the document.
        /// </summary>
        public DocumentType DocumentType
        {
            get { return DocumentType.FlowControl; }
        }

        /// <summary>
        /// Gets the file extension associated with the document type.
        /// </summary>
        public FileExtension FileExtension
        {
            get { return _FileExtension; }
        }

        /// <summary>
        /// Gets a value indicating whether thumbnails are supported for the document type.
        /// </summary>
        /// <value><c>true</c> if thumbnails are supported; otherwise, <c>false</c>.</value>
        public bool IsThumbnailSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether runner is supported for the document type.
        /// </summary>
        /// <value><c>true</c> if runner is supported; otherwise, <c>false</c>.</value>
        public bool IsRunnerSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether open detail is supported for the document type.
        /// </summary>
        /// <value><c>true</c> if open detail is supported; otherwise, <c>false</c>.</value>
        public bool IsOpenDetailSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether the particular content is supported by the service. 
        /// </summary>
        /// <param name="content">The content to examine.</param>
        /// <returns><c>true</c> if supported; <c>false</c> otherwise.</returns>
        public bool SupportsContent(DataObject content)
        {
            return content is Flow;
        }

        /// <summary>
        /// Creates the new content of the document.
        /// </summary>
        public IDocument CreateNewContent(IFolder parent, CreateDocumentOptions options = null)
        {
            var metadata = MetadataReader.GetDesignMetadata(Step.DataTypeInstance);
            // New documents hold one step at (100, 100), sized from the step type's design
            // metadata.
            return new Flow()
            {
                Items = { new Step() { X = 100, Y = 100, Width = (int)metadata.Width, Height = (int)metadata.Height } },
            };
        }

        /// <summary>
        /// Creates the editor for a document.
        /// </summary>
        /// <param name="document">The document to create the editor for.</param>
        /// <returns>Instance of the document editor.</returns>
        public IDocumentEditor CreateEditor(OpenItem document, FrameworkElement renderOwner)
        {
            // Both the declared document type and the actual content must match, or
            // ArgumentException is thrown.
            if (document.DocumentType != DocumentType || !SupportsContent(document.Content))
                throw new ArgumentException(SR.EX_DocumentTypeIsNotSupported);

            var editor = new FlowDesigner()
            {
                Document = document,
            };

            editor.Configure(renderOwner);
            return editor;
        }

        /// <summary>
        /// Creates the runner for a document.
        /// </summary>
        /// <param name="content">The content of the document.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Instance of the document runner.</returns>
        public IDocumentRunner CreateRunner(DataObject content, string parameter)
        {
            throw new NotSupportedException("Flows cannot be run, yet.");
        }

        /// <summary>
        /// Renders the document's thumbnail to the bitmap.
        /// </summary>
        /// <param name="document">The document to render thumbnail for.</param>
        /// <param name="options">The thumbnail rendering options.</param>
        /// <param name="targetBitmap">The target bitmap. If <c>null</c> a new bitmap is created with the size requested.</param>
        public WriteableBitmap RenderBitmap(IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap, AsyncCallback<WriteableBitmap> callback)
        {
            DataContract.NotNull(document, "document");
            DataContract.Requires(document.DocumentType == this.DocumentType, "document.DocumentType == DocumentType");

            var renderedInfo = this.GetRenderedObjectAndSize(document, options);
            // The rendered object is disposed when this method returns. The bounds rectangle in
            // Item3 tells RenderElement which region to draw.
            using (RenderedObject element = renderedInfo.Item1)
            {
                // A supplied bitmap is used at its own size; otherwise one is created at the
                // computed size.
                var bitmap = targetBitmap ?? new WriteableBitmap((int)renderedInfo.Item2.Width, (int)renderedInfo.Item2.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null);
                _thumbnailServices.RenderElement(renderedInfo.Item3, element.Representation, bitmap, callback);
                return bitmap;
            }
        }

        public Size GetRenderedElementSize(IDocument document, ThumbnailRenderOptions options)
        {
            var renderedInfo = GetRenderedObjectAndSize(document, options);
            // Only the size is wanted, so the rendered object is released at once.
            renderedInfo.Item1.Dispose();
            return renderedInfo.Item2;
        }

        public IDocumentOpenDetailViewModel GetDocumentOpenDetail(PanelId panel, IDocument document)
        {
            throw new NotSupportedException();
        }

        private Tuple<RenderedObject, Size, Rect> GetRenderedObjectAndSize(IDocument document, ThumbnailRenderOptions options)
        {
            DataContract.NotNull(document, "document");
            DataContract.Requires(document.DocumentType == this.DocumentType, "document.DocumentType == DocumentType");

            var flow = (Flow)document;
            var dataRenderer = _dataRenderServices.GetDataRenderer(RenderStyle.View);
            RenderedObject renderedObject = null;
            try
            {
                renderedObject = dataRenderer.Render(flow, Infragistics.Prototypes.UIElementExtensions.RootVisual as FrameworkElement, true);
                var bounds = this.CalculateFlowBounds(flow, renderedObject);

                // Empty bounds return Size.Empty and skip the sizing below.
                if (bounds.IsEmpty)
                    return new Tuple<RenderedObject, Size, Rect>(renderedObject, Size.Empty, bounds);

                // Set the width. 
                var width = options.Width == ThumbnailRenderOptions.NaturalSize ? (int)bounds.Width : options.Width;

                // Set the height
                var height = options.Height == ThumbnailRenderOptions.NaturalSize ? (int)bounds.Height : options.Height;

                // Check if max bitmap size would be exceeded, and proportionally reduce the output rendered size.
                if (options.MaxSize > 0 && ((width * height) > options.MaxSize))
                {
                    double aspect = width / (double)height;
                    var area = Math.Sqrt(options.MaxSize / aspect);
                    height = (int)area;
                    width = (int)(aspect * height);
                }
                return new Tuple<RenderedObject, Size, Rect>(renderedObject, new Size(width, height), bounds);
            }
            catch
            {
                // The caller never receives the rendered object on failure, so it is disposed here
                // before rethrowing.
                if (renderedObject != null)
                    renderedObject.Dispose();

                throw;
            }
        }

        #endregion // IDocumentServices Members

        /// <summary>
        /// Calculates the minimum bounds for a flow. 
        /// </summary>
        private Rect CalculateFlowBounds(Flow flow, RenderedObject renderedObject)
        {
            var flowBounds = flow.GetBounds();
            // Pads the flow bounds by one margin left and right and two margins top and bottom.
            // Example: (100, 100, 200, 80) becomes (50, 0, 300, 280).
            flowBounds = new System.Windows.Rect(flowBounds.Left - FlowDesignerHelper.DefaultMargin, flowBounds.Top - FlowDesignerHelper.DefaultMargin * 2, flowBounds.Width + (FlowDesignerHelper.DefaultMargin * 2), flowBounds.Height + (FlowDesignerHelper.DefaultMargin * 4));

            // Evaluate if the element was already produced and calculate the bounds taking account the children's bounds.
            var flowPanelTask = renderedObject.ToUIElement(flow).FirstOrDefault();
            // Children count only if the render task has already completed; otherwise the padded
            // model bounds stand alone.
            if (flowPanelTask != null && flowPanelTask.IsCompleted)
            {
                var flowPanel = (FlowPanel)flowPanelTask.Result;
                // Measuring with infinite space gives each child its natural DesiredSize.
                flowPanel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                for (int i = 0; i < flowPanel.Children.Count; i++)
                {
                    var childElement = flowPanel.Children[i];
                    if (childElement != null)
                    {
                        // Each child is widened by 2 on every side before the union.
                        var position = new System.Windows.Rect(FlowPanel.GetLeft(childElement) - 2, FlowPanel.GetTop(childElement) - 2, childElement.DesiredSize.Width + 4, childElement.DesiredSize.Height + 4);
                        flowBounds.Union(position);
                    }
                }
            }

            return flowBounds.ToNative();
        }
    }
}
