#pragma warning disable 0169

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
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
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;


using Infragistics.UX.Logging;

#if SILVERLIGHT
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
#endif

using Colors = System.Windows.Media.Colors;
using Control = Infragistics.Prototypes.Model.Views.Control;
using Page = Infragistics.Prototypes.Model.Views.Page;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;


namespace Infragistics.Prototypes.Documents.Views
{
    public class ViewDocumentServices : IDocumentServices, IDisposable
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ViewDocumentServices));
        private static readonly FileExtension _ScreenExtension = new FileExtension(
            ".screen", typeof(Page).FullName, SR.ScreenDocumentNewPrefix);

        private static readonly CreatePageDocumentOptions _DefaultPageOptions = new CreatePageDocumentOptions
        {
            Device = null,
            ViewboxSize = OptionalDimensions.Empty,
            CanvasSize = new OptionalDimensions { Value = new Dimensions(800, 600) }
        };

        private const long ClearLastRenderedStateTimeout = 200L * 1000L * 1000L; // 20 seconds.

        private readonly IDataRenderServices _dataRenderServices;
        private readonly IThumbnailServices _thumbnailServices;
        private readonly IEnvironmentServices _environmentServices;
        private readonly IRepositoryServices _repositoryServices;
        private readonly Func<View, string, IDocumentRunner> _runnerFactory;

        private readonly DispatcherTimer _timer;
        private readonly LastRenderedState _lastRenderedState;

        public ViewDocumentServices(
            IEnvironmentServices environmentServices, 
            IRepositoryServices repositoryServices, 
            IDataRenderServices dataRenderServices, 
            IThumbnailServices thumbnailServices,
            Func<View, string, IDocumentRunner> runnerFactory)
        {
            _environmentServices = environmentServices;
            _repositoryServices = repositoryServices;
            _dataRenderServices = dataRenderServices;
            _thumbnailServices = thumbnailServices;
            _runnerFactory = runnerFactory;

            _lastRenderedState = new LastRenderedState();
            _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(5000) };
            _timer.Tick += OnTimerTick;
            _timer.Start();
        }

        public DocumentType DocumentType
        {
            get { return DocumentType.Gui; }
        }

        public FileExtension FileExtension
        {
            get { return _ScreenExtension; }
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

        public static Page CreateEmptyPage(
            DeviceInfo deviceInfo = null,
            OptionalDimensions viewportSize = default(OptionalDimensions),
            OptionalDimensions canvasSize = default(OptionalDimensions))
        {
            var result = new Page
            {
                 Content = new Content
                 {
                     Background = Colors.White,
                     Layers = 
                     {
                         new Layer(), 
                         new AnnotationsLayer(),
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

            if (deviceInfo != null)
            {
                result.Device = new DeviceInfo
                {
                    Id = deviceInfo.Id,
                    Orientation = deviceInfo.Orientation,
                };

                var deviceData = Devices.Get(deviceInfo.Id);

                result.Content.AutoHeight = deviceData.CanvasAutoHeight;
                result.Content.AutoWidth = deviceData.CanvasAutoWidth;
            }

            if (canvasSize.HasValue)
            {
                result.Content.Width = canvasSize.Value.Width;
                result.Content.Height = canvasSize.Value.Height;
            }

            if (viewportSize.HasValue && !result.Device.IsDefault)
            {
                result.Content.Viewbox.Size = viewportSize;

                if (!canvasSize.HasValue)
                {
                    result.Content.Width = viewportSize.Value.Width;
                    result.Content.Height = viewportSize.Value.Height;
                }
            }

            return result;
        }

        public bool SupportsContent(DataObject content)
        {
            return content is Page;
        }

        public IDocument CreateNewContent(IFolder parent, CreateDocumentOptions options)
        {
            CreatePageDocumentOptions pageOptions;

            if (options == null)
            {
                var project = parent as Project;

                if (project == null && parent != null)
                {
                    project = parent.Project;
                }

                if (project != null)
                {
                    if (project.Defaults.Viewport.HasValue)
                    {
                        if (Features.SupportsChromes())
                        {
                            pageOptions = new CreatePageDocumentOptions
                            {
                                Device = project.Defaults.Device,
                                ViewboxSize = project.Defaults.Viewport,
                                CanvasSize = project.Defaults.Viewport,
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
                pageOptions = (CreatePageDocumentOptions)options;
            }

            
            return CreateEmptyPage(pageOptions.Device, pageOptions.ViewboxSize, pageOptions.CanvasSize);
        }

        public IDocumentEditor CreateEditor(OpenItem document, FrameworkElement renderOwner)
        {
            if (document.DocumentType != this.DocumentType || !this.SupportsContent(document.Content))
            {
                throw new ArgumentException(EX.DocumentTypeIsNotSupported);
            }

            var editor = new ViewDesigner
            {
                Document = document,
            };

            editor.Configure(renderOwner);
            editor.ApplyTemplate();
            editor.Closed += OnDesignerClosed;

            return editor;
        }

        public IDocumentRunner CreateRunner(DataObject content, string parameters)
        {
            return _runnerFactory((View)content, parameters);
        }

        public WriteableBitmap RenderBitmap(IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap, AsyncCallback<WriteableBitmap> callback)
        {
            DataContract.NotNull(document, "document");
            DataContract.Requires(document.Content is View, "document.Content is View");

            try
            {
                var rendered = this.GetRenderedObjectAndSize(document, options);
                var renderedObject = rendered.Item1;
                var size = rendered.Item2;
                var bounds = rendered.Item3;

                var bitmap = targetBitmap ?? (new WriteableBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Pbgra32, null));
                _thumbnailServices.RenderElement(bounds, renderedObject.Representation, bitmap, callback);

                return bitmap;
            }
            catch (Exception ex)
            {
                _Log.Debug(ex, "Error rendering bitmap");

                var invalidThumbnail = new InvalidViewThumbnail();
                var bounds = new Rect(0.0, 0.0,
                    double.IsNaN(invalidThumbnail.Width) ? 640.0 : invalidThumbnail.Width,
                    double.IsNaN(invalidThumbnail.Height) ? 640.0 : invalidThumbnail.Height);

                    
                var bitmap = targetBitmap ?? (new WriteableBitmap((int)bounds.Width, (int)bounds.Height, 96, 96, PixelFormats.Pbgra32, null));
                _thumbnailServices.RenderElement(bounds, invalidThumbnail, bitmap, callback);

                return bitmap;
            }
            
        }

        public Size GetRenderedElementSize(IDocument document, ThumbnailRenderOptions options)
        {
            var rendered = this.GetRenderedObjectAndSize(document, options);
            return rendered.Item2;
        }

        public IDocumentOpenDetailViewModel GetDocumentOpenDetail(PanelId panel, IDocument document)
        {
            switch (panel)
            {
                case PanelId.ProjectHome:
                    return new ProjectHomeViewOpenDetailViewModel(this, _environmentServices, _repositoryServices, _thumbnailServices, document);

                case PanelId.TabBar:
                    return new AddInteractionViewOpenDetailViewModel(
                        this, _environmentServices, _repositoryServices, _thumbnailServices, document);

                default:
                    return null;
            }
        }

        public void Dispose()
        {
            _lastRenderedState.Clear();
            _timer.Stop();
        }

        private Tuple<RenderedObject, Size, Rect> GetRenderedObjectAndSize(IDocument document, ThumbnailRenderOptions options)
        {
            DataContract.NotNull(document, "document");

            View view = (View)document.Content;
            DateTime localModificationTime = this.GetLocalModificationTime(view);

            // What state does the user want to see?
            var viewOptions = options as ViewThumbnailRenderOptions;
            Scene stateOfInterest = viewOptions != null ? this.GetState(view, viewOptions.State) ?? view.DefaultScene : view.DefaultScene;

            // If the user specified an animation, we should not look for cached renderings.
            var animationSegment = viewOptions != null ? viewOptions.AnimationSegment : null;

            // We are only interested in working with the existing cached rendering if the user does not want an animation
            var includeAnnotations = viewOptions == null || viewOptions.IncludeAnnotations;
            var clipViewport = viewOptions == null || viewOptions.ClipToViewport;
            var reuseLastState = includeAnnotations && string.IsNullOrEmpty(animationSegment) && clipViewport;

            IViewContext viewContext = null;
            RenderedObject renderedObject = null;
            ISceneInstance viewState = null;

            try
            {
                if (!string.IsNullOrEmpty(animationSegment))
                {
                     Scene preState = stateOfInterest.ParentScene != null
                        ? this.GetState(view, stateOfInterest.ParentScene)
                        : stateOfInterest;

                    viewState = SceneManager.GoTo(preState.Id, view, false, false);
                    var dataRenderer = _dataRenderServices.GetDataRenderer(RenderStyle.DeviceDependent);
                    using (Profiling.Start("render to keyframe"))
                    {
                        renderedObject = dataRenderer.Render(view, UIElementExtensions.RootVisual as FrameworkElement, true);
                        var bindScope = DataBindingResolver.GetBindScope(view, true);

                        var operationContext = OperationContext.CreateOperationContext(bindScope, (IKeyFrameInstance)viewState, false);
                        for (int animationIndex = 0; animationIndex < stateOfInterest.KeyFrames.Count; animationIndex++)
                        {
                            var anim = stateOfInterest.KeyFrames[animationIndex];
                            for (int operationIndex = 0; operationIndex < anim.Operations.Count; operationIndex++)
                            {
                                anim.Operations[operationIndex].Perform(operationContext);
                            }

                            if (anim.Id == animationSegment)
                            {
                                // This is the segment the user is interested in
                                break;
                            }
                        }
                    }
                }
                else if (reuseLastState &&
                         _lastRenderedState.View == view &&
                         _lastRenderedState.LastModification >= localModificationTime &&
                         _lastRenderedState.CurrentInstance != null)
                {
                    viewContext = _lastRenderedState.ViewContext;
                    renderedObject = _lastRenderedState.RenderedObject;

                    // We have a view rendering we can reuse, just go to the desired state.
                    using (Profiling.Start("render reused view"))
                    {
                        if (stateOfInterest.ParentScene == _lastRenderedState.CurrentState.Id)
                        {
                            viewState = SceneManager.Next(stateOfInterest.Id, view, _lastRenderedState.CurrentInstance, false, false);
                        }
                        else
                        {
                            viewState = SceneManager.SwitchTo(stateOfInterest.Id, view, _lastRenderedState.CurrentInstance, false, false);
                        }
                    }
                }
                else
                {
                    if (reuseLastState)
                    {
                        _lastRenderedState.Clear();
                    }

                    // Get a new view context
                    ViewHost viewHost = ViewHost.GetViewHost(view);
                    if (viewHost == null)
                    {
                        viewContext = new ViewContext(_repositoryServices);
                        ViewHost.Attach(view, viewContext);
                    }
                    else
                    {
                        viewContext = viewHost.ViewContext;
                    }

                    var dataRenderer = _dataRenderServices.GetDataRenderer(RenderStyle.DeviceDependent);
                    using (Profiling.Start("render fresh view"))
                    {
                        renderedObject = dataRenderer.Render(view, UIElementExtensions.RootVisual as FrameworkElement, true);
                        viewState = SceneManager.GoTo(stateOfInterest.Id, view, false, false);
                    }
                }

                var content = view.Content;
                if (content == null)
                {
                    throw new InvalidOperationException(EX.NoContentOnView);
                }

                // Determine the bounds of the view
                Dimensions contentBound = this.GetContentBounds(content, renderedObject);

                // Determine the what portion of the view is in the viewport (might be clipped because it's too big, in which
                // case we should clip the renderobjects together)
                Rect bounds;
                if (clipViewport)
                {
                    bounds = ClipToViewport(content, contentBound, renderedObject);
                }
                else if (includeAnnotations)
                {
                    bounds = GetRenderObjectBounds(renderedObject, contentBound);
                }
                else
                {
                    bounds = new Rect(0, 0, contentBound.Width, contentBound.Height);
                }

                if (!includeAnnotations)
                {
                    HideAnnotations(renderedObject);
                }

                var width = options.Width == ThumbnailRenderOptions.NaturalSize ? (int)bounds.Width : options.Width;
                var height = options.Height == ThumbnailRenderOptions.NaturalSize ? (int)bounds.Height : options.Height;

                if (reuseLastState)
                {
                    // Save rendering state
                    _lastRenderedState.View = view;
                    _lastRenderedState.CurrentState = stateOfInterest;
                    _lastRenderedState.RenderedAt = DateTime.UtcNow;
                    _lastRenderedState.CurrentInstance = viewState;
                    _lastRenderedState.LastModification = localModificationTime;
                    _lastRenderedState.RenderedObject = renderedObject;
                    _lastRenderedState.ViewContext = viewContext;
                }
                else
                {
                    renderedObject.Dispose();
                }

                return new Tuple<RenderedObject, Size, Rect>(renderedObject, new Size(width, height), bounds);
            }
            catch (Exception)
            {
                if (renderedObject != null)
                {
                    renderedObject.Dispose();
                    renderedObject = null;
                }

                _lastRenderedState.Clear();
                throw;
            }
        }

        private Dimensions GetContentBounds(Content content, RenderedObject renderedObject)
        {
            if (content.AutoHeight || content.AutoWidth)
            {
                var element = renderedObject.ToUIElement(content).FirstOrDefault();
                if (element != null)
                {
                    var frameworkElement = element.WaitAndGet() as FrameworkElement;

                    if (frameworkElement != null)
                    {
                        if (frameworkElement.ActualHeight > 0 && frameworkElement.ActualWidth > 0)
                        {
                            return new Dimensions((int)frameworkElement.ActualWidth, (int)frameworkElement.ActualHeight);
                        }

                        frameworkElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        var s = frameworkElement.DesiredSize;
                        return new Dimensions((int)s.Width, (int)s.Height);
                    }
                }
            }

            return content.CanvasSize;
        }

        private static Rect GetRenderObjectBounds(RenderedObject renderedObject, Dimensions contentBound)
        {
            var topLeft = new Point(0, 0);
            var bottomRight = new Point(contentBound.Width, contentBound.Height);

            bool extendsRight = false, extendsBottom = false;

            foreach (Layer layer in ((View)renderedObject.Model).Content.Layers)
            {
                if (layer is AnnotationsLayer)
                {
                    foreach (Control control in layer.Children)
                    {
                        if (control.IsVisible)
                        {
                            var controlBounds = control.GetBounds();

                            if (controlBounds.Top < topLeft.Y)
                            {
                                topLeft.Y = controlBounds.Top;
                            }

                            if (controlBounds.Left < topLeft.X)
                            {
                                topLeft.X = controlBounds.Left;
                            }

                            if (controlBounds.Right > bottomRight.X)
                            {
                                bottomRight.X = controlBounds.Right;
                                extendsRight = true;
                            }

                            if (controlBounds.Bottom > bottomRight.Y)
                            {
                                bottomRight.Y = controlBounds.Bottom;
                                extendsBottom = true;
                            }
                        }
                    }

                    continue;
                }

                var element = renderedObject.ToUIElement(layer).FirstOrDefault();
                if (element != null && element.IsCompleted)
                {
                    var scrollableLayer = element.Result as ScrollableContainer;
                    if (scrollableLayer != null)
                    {
                        scrollableLayer.ClipToContainer = true;
                    }
                }
            }

            if (extendsRight)
            {
                bottomRight.X += 5.0;
            }

            if (extendsBottom)
            {
                bottomRight.Y += 5.0;
            }

            return new Rect(topLeft, bottomRight);
        }

        private static Rect ClipToViewport(Content content, Dimensions contentBounds, RenderedObject renderedObject)
        {
            if (content.Viewbox.Size.HasValue)
            {
                var left = content.Viewbox.Offset.X;
                var top = content.Viewbox.Offset.Y;
                var width = content.Viewbox.ActualSize.Width;
                var height = content.Viewbox.ActualSize.Height;

                if (left + width > contentBounds.Width)
                {
                    width = contentBounds.Width - left;
                }

                if (top + height > contentBounds.Height)
                {
                    height = contentBounds.Height - top;
                }

                var bounds = new Rect(left, top, width, height);

                var element = renderedObject.ToUIElement(content).FirstOrDefault();

                if (element != null && element.IsCompleted)
                {
                    var e = (ViewContent)element.Result;
                    e.Clip = new RectangleGeometry
                    {
                        Rect = bounds
                    };
                }

                return bounds;
            }

            return new Rect(0, 0, contentBounds.Width, contentBounds.Height);
        }

        private static void HideAnnotations(RenderedObject renderedObject)
        {
            foreach (Control control in DataVisitor.GetObjects(renderedObject.Model).OfType<Control>().Where(c => c.GetDataType().GetMetadata<DesignMetadata>(true).IsAnnotation))
            {
                control.IsVisible = false;
            }
        }

        private Scene GetState(View view, string stateId)
        {
            if (!string.IsNullOrEmpty(stateId))
            {
                return view.Scenes.FirstOrDefault(s => s.Id == stateId);
            }

            return view.DefaultScene;
        }

        private DateTime GetLocalModificationTime(View view)
        {
            var source = File.GetSource(view);
            if (source == null)
            {
                return new DateTime(0L);
            }

            return _environmentServices.GetLocalModificationTime(source);
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            if (_lastRenderedState != null && _lastRenderedState.View != null)
            {
                var current = DateTime.UtcNow;

                var elapsed = current.Ticks - _lastRenderedState.RenderedAt.Ticks;
                if (elapsed > ClearLastRenderedStateTimeout)
                {
                    _lastRenderedState.Clear();
                }
            }
        }

        private void OnDesignerClosed(object sender, EventArgs e)
        {
            var designer = (ViewDesigner)sender;
            if (designer.Document != null)
            {
                _environmentServices.Close(designer.Document, result =>
                {
                });
            }
        }

        private class ViewContext : IViewContext
        {
            private readonly Dictionary<DocRef, DataObject> _fileCache;
            private readonly IRepositoryServices _repositoryServices;

            public ViewContext(IRepositoryServices repositoryServices)
            {
                _repositoryServices = repositoryServices;
                _fileCache = new Dictionary<DocRef, DataObject>();
            }

            public void OpenUrl(Uri url)
            {
                throw new NotSupportedException();
            }

            public Task<DataObject> LoadFile(DocRef reference)
            {
                lock (_fileCache)
                {
                    DataObject result;
                    if (_fileCache.TryGetValue(reference, out result))
                    {
                        return TaskEx.CompletedTask(result);
                    }
                }

                return _repositoryServices.LoadAsync(reference, RepositoryOptions.Detached).ContinueWith<DataObject>((r) =>
                {
                    var result = r.Status == TaskStatus.RanToCompletion ? r.Result.DataObject : null;
                    if (result != null)
                    {
                        lock (_fileCache)
                        {
                            DataObject cachedResult;
                            if (!_fileCache.TryGetValue(reference, out cachedResult))
                            {
                                _fileCache.Add(reference, result);
                            }
                            else
                            {
                                result = cachedResult;
                            }
                        }
                    }
                    return result;
                }, TaskContinuationOptions.ExecuteSynchronously);
            }

            public IEnumerable<DocRef> VerifyCache()
            {
                return DataPool.Empty<DocRef>();
            }


            public void InvalidateCachedFile(DocRef reference)
            {
            }

            public System.Windows.Rect GetBounds(ViewElement element, ViewElement relativeTo = null)
            {
                return System.Windows.Rect.Empty;
            }

            public System.Windows.Point GetPosition(ViewElement element, ViewElement relativeTo = null)
            {
                return new System.Windows.Point(0, 0);
            }

            public ITransform GetTransform(ViewElement fromElement, ViewElement toElement)
            {
                return null;
            }

            public void UpdateLayout()
            {
            }
        }

        private class LastRenderedState
        {
            public View View { get; set; }

            public Scene CurrentState { get; set; }

            public DateTime RenderedAt { get; set; }

            public DateTime LastModification { get; set; }

            public ISceneInstance CurrentInstance { get; set; }

            public RenderedObject RenderedObject { get; set; }

            public IViewContext ViewContext { get; set; }

            public void Clear()
            {
                if (this.RenderedObject != null)
                {
                    this.RenderedObject.Dispose();
                }

                this.View = null;
                this.CurrentState = null;
                this.CurrentInstance = null;
                this.RenderedObject = null;
                this.ViewContext = null;
            }
        }
    }
}
