/*
 * Supplies the document services for screen documents, whose content is a View or Page. It creates
 * empty pages from explicit options or project defaults, opens them in a designer or runner, and
 * renders a chosen scene into a WriteableBitmap thumbnail. Rendering goes through
 * GetRenderedObjectAndSize, which renders the view, moves it to the requested scene, computes the
 * bounds to encode and, for default-style requests, keeps the rendered object and scene instance
 * in a LastRenderedState cache. A later request for the same unmodified view can then step scene
 * to scene instead of rendering again. A dispatcher timer started in the constructor, together
 * with Dispose, releases that cache.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// DocumentServices implementation for screen documents.
    /// 
    /// Handles new default and empty documents, rendering with states and operations, states as thumbnails...
    /// 
    /// </summary>
    public class ViewDocumentServices : IDocumentServices, IDisposable
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ViewDocumentServices));

        /// <summary>
        /// Registers the ".screen" extension against the full type name of Page, so screen files
        /// map to Page content.
        /// </summary>
        private static readonly FileExtension _ScreenExtension = new FileExtension(".screen", typeof(Page).FullName, "Screen");
        
        /// <summary>
        /// Used when no project viewport is available: no device, no viewbox, and an 800 by 600
        /// canvas.
        /// </summary>
        private static readonly CreatePageDocumentOptions _DefaultPageOptions = new CreatePageDocumentOptions()
        {
            Device = null,
            ViewboxSize = OptionalDimensions.Empty,
            CanvasSize = new OptionalDimensions
            {
                Value = new Dimensions(800, 600)
            }
        };

        private readonly IDataRenderServices _dataRenderServices;
        private readonly IThumbnailServices _thumbnailServices;
        private readonly IEnvironmentServices _environmentServices;
        /// <summary>
        /// Builds the runner from the view and the raw parameter string; CreateRunner passes both
        /// through unchanged.
        /// </summary>
        private readonly Func<View, string, IDocumentRunner> _runnerFactory;

        private readonly DispatcherTimer _timer;
        /// <summary>
        /// Measured in DateTime ticks of 100 ns, so 30,000,000 ticks is 3 seconds; OnTimerTick
        /// compares it with the age of the stored modification time.
        /// </summary>
        private const long ClearLastRenderedStateTimeout = 30000000;
        /// <summary>
        /// Created once in the constructor and never replaced, so Clear empties it in place rather
        /// than swapping it out.
        /// </summary>
        private readonly LastRenderedState _lastRenderedState;

        /// <summary>
        /// Holds one rendered view together with the scene it was last moved to and the live scene
        /// instance. The next thumbnail request for the same view can continue from that instance.
        /// </summary>
        private class LastRenderedState
        {
            public View View { get; set; }
            public Scene CurrentState { get; set; }
            /// <summary>
            /// Compared with the file's current modification time; a cached render is reused only
            /// while this value is not older.
            /// </summary>
            public DateTime LastModification { get; set; } // Last Modification time in UTC

            public ISceneInstance CurrentInstance { get; set; }
            public RenderedObject RenderedObject { get; set; }

            public void Clear()
            {
                // Only the rendered object owns resources, so only it is disposed; the other
                // members are just references.
                if (RenderedObject != null)
                {
                    RenderedObject.Dispose();
                }

                // LastModification is left as it is, but a cache hit also requires CurrentInstance
                // to be non-null, so a cleared cache never matches.
                this.View = null;
                this.CurrentState = null;
                this.CurrentInstance = null;
                this.RenderedObject = null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ViewDocumentServices class.
        /// </summary>
        public ViewDocumentServices(IEnvironmentServices environmentServices,
                                    IDataRenderServices dataRenderServices,
                                    IThumbnailServices thumbnailServices,
                                    Func<View, string, IDocumentRunner> runnerFactory)
        {
            _environmentServices = environmentServices;
            _dataRenderServices = dataRenderServices;
            _thumbnailServices = thumbnailServices;
            _runnerFactory = runnerFactory;

            _lastRenderedState = new LastRenderedState();

            // A DispatcherTimer ticks on the dispatcher of the thread that constructs this object,
            // so OnTimerTick and the render calls share one thread for the cache. It runs from
            // construction until Dispose stops it.
            _timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(5000) };
            _timer.Tick += OnTimerTick;

            _timer.Start();
        }


        #region Implementation of IDocumentServices

        /// <summary>
        /// The document type for which this services are provided
        /// </summary>
        public DocumentType DocumentType 
        { 
            get { return DocumentType.View; }
        }

        /// <summary>
        /// Extension
        /// </summary>
        public FileExtension FileExtension
        {
            get { return _ScreenExtension; }
        }

        /// <summary>
        /// Determines whether these document services can render thumbnails
        /// </summary>
        public bool IsThumbnailSupported 
        { 
            get { return true; } 
        }

        /// <summary>
        /// Determines whether the page can be opened by window player
        /// </summary>
        public bool IsRunnerSupported 
        { 
            get { return true; } 
        }

        #region CreateNewContent

        /// <summary>
        /// Builds a page with one white content area, an ordinary layer plus an annotations layer,
        /// and a single initial scene holding one empty keyframe. Device and sizes are then applied
        /// in order: device first, then the explicit canvas, then the viewport.
        /// </summary>
        public static Page CreateEmptyPage(DeviceInfo device = null, OptionalDimensions viewportSize = default(OptionalDimensions), OptionalDimensions canvasSize = default(OptionalDimensions))
        {
            Page page = new Page
            {
                Content = new Content
                {
                    Background = System.Windows.Media.Colors.White,
                    Layers =
                    {
                        new Layer(),
                        new AnnotationsLayer()
                    }
                },
                Scenes =
                {
                    new Scene
                    {
                        Title = SR.InitialState,
                        KeyFrames = { new KeyFrame() },
                        Created = DateTime.UtcNow
                    }
                }
            };

            // Only the device Id and Orientation are copied into a new DeviceInfo, so the page
            // does not share the caller's instance.
            if (device != null)
            {
                page.Device = new DeviceInfo
                {
                    Id = device.Id,
                    Orientation = device.Orientation
                };
            }

            if (canvasSize.HasValue)
            {
                page.Content.Width = canvasSize.Value.Width;
                page.Content.Height = canvasSize.Value.Height;
            }
            
            // The viewport applies only when the page's device is not the default one. For
            // example, viewport 320x480 with no canvas size on a non-default device gives content
            // of 320x480; with canvas 800x600 the content stays 800x600 and only the viewbox is
            // 320x480.
            if (viewportSize.HasValue && !page.Device.IsDefault)
            {
                page.Content.Viewbox.Size = viewportSize;

                if (!canvasSize.HasValue)
                {
                    page.Content.Width = viewportSize.Value.Width;
                    page.Content.Height = viewportSize.Value.Height;
                }
            }

            return page;
        }

        /// <summary>
        /// Is that document supported
        /// </summary>
        public bool SupportsContent(DataObject content)
        {
            return (content is Page);
        }

        /// <summary>
        /// Turns the options into a page. Caller options are used as given; with null options, a
        /// parent Project's default viewport decides the sizes, and otherwise _DefaultPageOptions
        /// is used.
        /// </summary>
        public IDocument CreateNewContent(IFolder parent, CreateDocumentOptions options)
        {
            CreatePageDocumentOptions pageOptions;
            if (options == null)
            {
                Project project = parent as Project;

                if (project != null)
                {
                    // When chromes are supported, the project's device and viewport give both the
                    // viewbox and the canvas. Otherwise only the canvas takes the viewport size,
                    // and no device or viewbox is set.
                    if (project.Defaults.Viewport.HasValue)
                    {
                        if (Features.SupportsChromes())
                        {
                            pageOptions = new CreatePageDocumentOptions
                            {
                                Device = project.Defaults.Device,
                                ViewboxSize = project.Defaults.Viewport,
                                CanvasSize = project.Defaults.Viewport
                            };
                        }
                        else
                        {
                            pageOptions = new CreatePageDocumentOptions
                            {
                                CanvasSize = project.Defaults.Viewport
                            };
                        }
                    }
                    else
                    {
                        pageOptions = _DefaultPageOptions;
                    }
                }
                else
                {
                    pageOptions = _DefaultPageOptions;
                }
            }
            else
            {
                // Non-null options must be CreatePageDocumentOptions; any other options type makes
                // this cast throw InvalidCastException.
                pageOptions = (CreatePageDocumentOptions)options;
            }

            return CreateEmptyPage(pageOptions.Device, pageOptions.ViewboxSize, pageOptions.CanvasSize);
        }
        #endregion

        #region Create Runner, Designer and RenderBitmap

        /// <summary>
        /// Create editor window for this document
        /// </summary>
        /// <param name="renderOwner">element where artifacts should be rendered, thus their size is related to it</param>
        public IDocumentEditor CreateEditor(OpenItem document, FrameworkElement renderOwner)
        {
            // Both the declared document type and the content are checked, so a View-typed
            // document whose content is not a Page is rejected too.
            if (document.DocumentType != this.DocumentType || !SupportsContent(document.Content))
            {
                throw new ArgumentException(EX.DocumentTypeIsNotSupported);
            }

            var designer = new ViewDesigner()
            {
                Document = document
            };
            // Configure sets the render owner before the template is applied, so template parts
            // can size against that element.
            designer.Configure(renderOwner);
            designer.ApplyTemplate();

            return designer;
        }

        /// <summary>
        /// Create player window for this document
        /// </summary>
        public IDocumentRunner CreateRunner(DataObject content, string parameters)
        {;
            // The content must be a View; anything else fails this cast with InvalidCastException.
            return _runnerFactory((View)content, parameters);
        }

        /// <summary>
        /// Renders the bitmap from IDocument
        /// </summary>
        /// <param name="document">The IDocument to be rendered, must be not null</param>
        /// <param name="options">The options from rendering, could be null</param>
        /// <param name="targetBitmap">Bitmap to be renderer in</param>
        /// <param name="callback">Async consumer target</param>
        public WriteableBitmap RenderBitmap(IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap, AsyncCallback<WriteableBitmap> callback)
        {
			DataContract.NotNull(document, "document");
            DataContract.Requires(document.Content is View, "document.Content is View");

            try
            {
                // Item1 is the rendered object, Item2 the pixel size to encode, and Item3 the
                // region of the render to capture.
                var rs = this.GetRenderedObjectAndSize(document, options);
                RenderedObject renderedObject = rs.Item1;
                var encodedSize = rs.Item2;
                var bounds = rs.Item3;

                // A caller-supplied bitmap is reused at its own size; a new one is made only when
                // none is passed.
                WriteableBitmap bitmap = targetBitmap ??
                    new WriteableBitmap((int)encodedSize.Width, (int)encodedSize.Height);

                _thumbnailServices.RenderElement(bounds, renderedObject.Representation, bitmap, callback);
                return bitmap;
            }
            catch (Exception ex)
            {
                // Any failure in rendering or capture is logged at debug level and replaced by a
                // placeholder thumbnail, so callers get a bitmap instead of an exception.
                _Log.Debug(ex, "Error rendering bitmap");

                var invalidThumbnail = new InvalidViewThumbnail();

                // An unmeasured placeholder reports NaN for its width or height, so 640 is used
                // for that side, for example a 640 by 640 capture.
                var myRect = new Rect(0, 0,
                    (double.IsNaN(invalidThumbnail.Width) ? 640 : invalidThumbnail.Width),
                    (double.IsNaN(invalidThumbnail.Height) ? 640 : invalidThumbnail.Height));

                WriteableBitmap b = targetBitmap ??
                    new WriteableBitmap((int)myRect.Width, (int)myRect.Height);
                
                _thumbnailServices.RenderElement(myRect, invalidThumbnail, b, callback);
                return b;
            } 
        }

        /// <summary>
        /// Runs the full render path just to read the encoded size, so it can also update or clear
        /// the cached render as a side effect.
        /// </summary>
        public Size GetRenderedElementSize(IDocument document, ThumbnailRenderOptions options)
        {
            var tup = this.GetRenderedObjectAndSize(document, options);
            return tup.Item2;
        }

        /// <summary>
        /// Gets the rendered object, its encoded size and bounds from IDocument
        /// </summary>
        /// <param name="document">The IDocument to render</param>
        /// <param name="options">The options for rendering, could be null</param>
        /// <returns>The rendered object, the encoded size and the bounds</returns>
        private Tuple<RenderedObject, Size, Rect> GetRenderedObjectAndSize(IDocument document, ThumbnailRenderOptions options)
        {
            // Null options mean the defaults: default scene, annotations included and clipped to
            // the viewport. Those defaults are also the only settings that make the render
            // cacheable.
            DataContract.NotNull(document, "document");

            View view = (View)document.Content;

            // A view with no source file gives tick 0, so any cached render of it always passes
            // the freshness check.
            DateTime modificationTime = GetLocalModificationTime(view);

            // Optional settings
            ViewThumbnailRenderOptions viewOptions = options as ViewThumbnailRenderOptions;
            
            // A state id that matches no scene gives null from GetState, and the view's default
            // scene is used instead.
            Scene scene = (viewOptions != null ? GetState(view, viewOptions.State) : null) ?? view.DefaultScene;
            string animationSegmentId = (viewOptions != null ? viewOptions.AnimationSegment : null);
            bool includeAnnotations = (viewOptions == null || viewOptions.IncludeAnnotations);
            bool clipToViewport = (viewOptions == null || viewOptions.ClipToViewport);

            // Caching is limited to this exact combination, so an animation segment, hidden
            // annotations or an unclipped render never replaces the cached scene instance.
            bool cacheState = includeAnnotations && string.IsNullOrEmpty(animationSegmentId) && clipToViewport;

            // Performance optimization: 
            // Because of the way the console renders - every time we change scene, we have to clear
            // the canvas and render everything again. For scenes with e.g. 20 animated segments we found out 
            // that it's quicker to render the base plate (no states yet) and then render the states incrementally
            
            RenderedObject renderedObject = null;

            try
            {
                ISceneInstance sceneInstance;

                // Animation-segment path: go to the parent scene, or the scene itself when it has
                // no parent, then replay this scene's keyframe operations in order. The replay
                // stops after the keyframe whose Id equals the segment id, and that keyframe is
                // included.
                if (!string.IsNullOrEmpty(animationSegmentId))
                {
                    var parentScene = (scene.ParentScene != null) ? GetState(view, scene.ParentScene) : scene;

                    sceneInstance = SceneManager.GoTo(parentScene.Id, view, silent: false);
                    DataRenderer renderer = this._dataRenderServices.GetDataRenderer(RenderStyle.Screen);
                    renderedObject = renderer.Render(view, Infragistics.Prototypes.UIElementExtensions.RootVisual as FrameworkElement, useRenderedMap: true);
                    IBindScope bindScope = DataBindingResolver.GetBindScope(view, ensureRootContainer: true);
                    OperationContext context = OperationContext.CreateOperationContext(bindScope, sceneInstance, view, isInvokedInPlayer: false);

                    // If no keyframe Id matches the segment id, the operations of every keyframe
                    // run.
                    for (int i = 0; i < scene.KeyFrames.Count; i++)
                    {
                        KeyFrame keyFrame = scene.KeyFrames[i];
                        for (int j = 0; j < keyFrame.Operations.Count; j++)
                        {
                            keyFrame.Operations[j].PerformExecute(context);
                        }

                        if (keyFrame.Id == animationSegmentId)
                        {
                            break;
                        }
                    }
                }
                else if (cacheState &&
                    _lastRenderedState.View == view &&
                    _lastRenderedState.LastModification >= modificationTime &&
                    _lastRenderedState.CurrentInstance != null)
                {
                    // Cache hit: the existing rendered object is reused, and only the scene
                    // instance is moved to the requested scene.
                    renderedObject = _lastRenderedState.RenderedObject;
                    // If the requested scene is a child of the cached scene, Next advances from
                    // the current instance. Any other relationship uses SwitchTo.
                    if (scene.ParentScene == _lastRenderedState.CurrentState.Id)
                    {
                        sceneInstance = SceneManager.Next(scene.Id, view, _lastRenderedState.CurrentInstance);
                    }
                    else
                    {
                        sceneInstance = SceneManager.SwitchTo(scene.Id, view, _lastRenderedState.CurrentInstance);
                    }
                }
                else
                {
                    // Before a cacheable render replaces the cache, the old entry is cleared,
                    // which disposes its rendered object. Non-cacheable renders leave the cache
                    // untouched.
                    if (cacheState)
                    {
                        _lastRenderedState.Clear();
                    }

                    // The whole view is rendered first and only then moved to the scene, so the
                    // scene acts on an existing render.
                    DataRenderer renderer = this._dataRenderServices.GetDataRenderer(RenderStyle.Screen);
                    renderedObject = renderer.Render(view, Infragistics.Prototypes.UIElementExtensions.RootVisual as FrameworkElement, useRenderedMap: true);
                    sceneInstance = SceneManager.GoTo(scene.Id, view, silent: false);
                }

                Content content = view.Content;

                // Missing content or a zero width or height cannot produce a capture region. The
                // exception clears the cache in the catch below, and RenderBitmap then falls back
                // to the placeholder.
                if (content == null || content.Width == 0 || content.Height == 0)
                {
                    throw new InvalidOperationException(EX.NoContentOnView);
                }

                Rect bounds = new Rect(0, 0, content.Width, content.Height);

                // Without clipping, bounds are the content rectangle, widened to fit visible
                // annotations only when annotations are included.
                if (clipToViewport)
                {
                    bounds = ClipToViewport(content, renderedObject);
                }
                else if (includeAnnotations)
                {
                    bounds = GetRenderObjectBounds(renderedObject, content.Width, content.Height);
                }

                // Annotations are hidden on the rendered model after the bounds are computed, so
                // they do not affect the region when excluded.
                if (!includeAnnotations)
                {
                    HideAnnotations(renderedObject);
                }

                // A requested size of -1 means use the bounds. For example, bounds of 350x250 with
                // Width 200 and Height -1 give an encoded size of 200x250.
                int encodedWidth = options == null || options.Width == -1 ? (int)bounds.Width : options.Width;
                int encodedHeight = options == null || options.Height == -1 ? (int)bounds.Height : options.Height;

                // The cache takes over the rendered object and disposes it later in Clear.
                // Non-cached objects are disposed here.
                if (cacheState)
                {
                    _lastRenderedState.View = view;
                    _lastRenderedState.CurrentState = scene;
                    _lastRenderedState.CurrentInstance = sceneInstance;
                    _lastRenderedState.LastModification = modificationTime;
                    _lastRenderedState.RenderedObject = renderedObject;
                }
                else
                {
                    // Renderer returns the same RenderMap it cached for the current rendered scene
                    // So if we cached this renderedObject we would get an error trying to dispose it
                    renderedObject.Dispose();
                }

                return new Tuple<RenderedObject, Size, Rect>(renderedObject, new Size(encodedWidth, encodedHeight), bounds);
            }
            catch (Exception)
            {
                // Any failure disposes the partial render and clears the cache, so the next
                // request starts from a fresh render, and the exception still reaches the caller.
                if (renderedObject != null)
                {
                    renderedObject.Dispose();
                }

                _lastRenderedState.Clear();
                throw;
            }
        }

        /// <summary>
        /// Starts from the content rectangle and grows it to cover every visible control on
        /// annotation layers. The annotations layer is treated as a Panel here. Each other layer's
        /// completed Container element is set to clip to its container.
        /// </summary>
        private static Rect GetRenderObjectBounds(RenderedObject renderedObject, int width, int height)
        {
            var topLeft = new Point(0, 0);
            var bottomRight = new Point(width, height);
            bool anyHidden = false;
            bool anyVisible = false;
            // The model is expected to be a Page; other models fail this cast.
            foreach (Layer layer in ((Page)renderedObject.Model).Content.Layers)
            {
                if (layer is AnnotationsLayer)
                {
                    foreach (Control control in ((Panel)layer).Children)
                    {
                        if (control.IsVisible)
                        {
                            Infragistics.Prototypes.Model.Primitives.Bounds b = control.GetBounds();
                            if (b.Top < topLeft.Y)
                            {
                                topLeft.Y = b.Top;
                            }

                            if (b.Left < topLeft.X)
                            {
                                topLeft.X = b.Left;
                            }

                            // A 5-pixel margin is added on each side the annotations pushed out.
                            // For example, content 800 wide with an annotation whose right edge is
                            // 850 gives a right edge of 855.
                            if (b.Right > bottomRight.X)
                            {
                                bottomRight.X = b.Right;
                                anyVisible = true;
                            }

                            if (b.Bottom > bottomRight.Y)
                            {
                                bottomRight.Y = b.Bottom;
                                anyHidden = true;
                            }
                        }
                    }
                    continue;
                }

                // Only the first UI element of the layer is considered, and only when its task has
                // already completed; pending elements are left unclipped.
                var t = renderedObject.ToUIElement(layer).FirstOrDefault();

                // Only Container clip supported
                if (t != null && t.IsCompleted)
                {
                    ((Infragistics.Prototypes.Controls.Container)t.Result).ClipToContainer = true;
                }
            }

            if (anyVisible)
            {
                bottomRight.X += 5;
            }
            if (anyHidden)
            {
                bottomRight.Y += 5;
            }

            return new Rect(topLeft, bottomRight);
        }

        /// <summary>
        /// Without a viewbox size the full content rectangle is returned and no clip is applied.
        /// Otherwise the capture region is the viewbox, trimmed to the content's right and bottom
        /// edges.
        /// </summary>
        private static Rect ClipToViewport(Content content, RenderedObject renderedObject)
        {
            if (content.Viewbox.Size.HasValue)
            {
                int x = content.Viewbox.Offset.X;
                int y = content.Viewbox.Offset.Y;

                int width = content.Viewbox.ActualSize.Width;
                int height = content.Viewbox.ActualSize.Height;

                // Renderer saves the content size so that might be more than actual content width
                if (x + width > content.Width)
                {
                    // For example, offset (100, 50) and actual size 400x300 on 450x300 content
                    // give width 450-100=350 and height 300-50=250, so bounds are (100, 50, 350,
                    // 250).
                    width = content.Width - x;
                }

                if (y + height > content.Height)
                {
                    height = content.Height - y;
                }

                Rect bounds = new Rect(x, y, width, height);
                // The clip geometry is set on the rendered ViewContent element only if its
                // creation task has already completed; the bounds are returned either way.
                var t = renderedObject.ToUIElement(content).FirstOrDefault();

                // Only ViewContent clip supported
                if (t != null && t.IsCompleted)
                {
                    Infragistics.Prototypes.Controls.ViewContent uiElement = (Infragistics.Prototypes.Controls.ViewContent)t.Result;
                    uiElement.Clip = new System.Windows.Media.RectangleGeometry { Rect = bounds };
                }

                return bounds;
            }

            return new Rect(0, 0, content.Width, content.Height);
        }

        /// <summary>
        /// Walks every object in the rendered model and hides each Control whose data type's
        /// DesignMetadata marks it as an annotation, on any layer.
        /// </summary>
        private static void HideAnnotations(RenderedObject renderedObject)
        {
            foreach (Control item in Infragistics.Models.Data.Visitors.DataVisitor.GetObjects(renderedObject.Model).OfType<Control>().Where(c => c.GetDataType().GetMetadata<DesignMetadata>(true).IsAnnotation))
            {
                item.IsVisible = false;
            }
        }

        /// <summary>
        /// An empty or null id means the default scene. An id that matches no scene yields null,
        /// which callers must handle.
        /// </summary>
        private Scene GetState(View view, string stateId)
        {
            if (!string.IsNullOrEmpty(stateId))
            {
                return view.Scenes.FirstOrDefault(s => s.Id == stateId);
            }

            return view.DefaultScene;
        }

        /// <summary>
        /// Gets the last modification time from view
        /// if failed to get it - returns minimum value for DateTime
        /// </summary>
        /// <param name="view">The view from which the modification time is to be taken</param>
        /// <returns>Last modification time or DateTime.MinValue</returns>
        private DateTime GetLocalModificationTime(View view)
        {
            // Views without a source file have no timestamp to ask the environment for.
            var file = File.GetSource(view);
            if (file == null)
            {
                return new DateTime(0);
            }

            return _environmentServices.GetLocalModificationTime(file);
        }

        /// <summary>
        /// Clears the cache once its stored modification time is more than 3 seconds older than the
        /// current UTC time, checked on each 5-second tick. A cleared or never-filled cache has a
        /// null View and is skipped.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (_lastRenderedState != null && _lastRenderedState.View != null)
            {
                DateTime now = DateTime.UtcNow;
                if (now.Ticks - _lastRenderedState.LastModification.Ticks > ClearLastRenderedStateTimeout)
                {
                    _lastRenderedState.Clear();
                }
            }
        }

        #endregion // Create Runner, Designer and RenderBitmap

        public void Dispose()
        {
            // Clearing disposes any cached rendered object. Stopping the timer keeps it from
            // ticking against this instance afterwards.
            _lastRenderedState.Clear();
            _timer.Stop();
        }

        #endregion // Implementation of IDocumentServices
    }
}
