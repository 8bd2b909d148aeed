/*
 * Queues thumbnail render requests and runs them one at a time through an off-screen CEF browser.
 * Each request gets a task that completes once a PNG is written to the request's output stream.
 * Render appends to a linked-list queue, and RenderNext makes the head the current request when
 * none is active. Once the page has loaded, RequestRenderCurrent invokes the page, the
 * ScreenRendered event triggers a pixel capture, and OnScreenPainted encodes the image and starts
 * the next request. Errors, cancellation and a periodic timeout each clear the current request and
 * call RenderNext, guarded by a lock on the queue list shared with browser callbacks and timer
 * threads.
 */
using Infragistics.Prototypes.CEF;

using Infragistics.UX.Logging;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

using Xilium.CefGlue;

namespace Infragistics.Prototypes.ThumbRender.Html
{
    public interface IThumbnailRenderer
    {
        /// <summary>
        /// The returned task completes with the same request object once its thumbnail is written,
        /// or ends canceled or faulted.
        /// </summary>
        Task<RenderRequest> Render(RenderRequest renderRequest);
        /// <summary>
        /// Returns true only if the request was still waiting in the queue.
        /// </summary>
        bool Cancel(RenderRequest request);
    }

    public class ScreenThumbnailRenderer : IThumbnailRenderer
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ScreenThumbnailRenderer));
        /// <summary>
        /// Milliseconds; RenderNext triples it (15000 ms) for the timer period when the page has
        /// not yet reported loaded.
        /// </summary>
        private const int LoadTimeout = 5000;
        /// <summary>
        /// Milliseconds; CheckTimeout compares the current request's age since it was queued
        /// against this value.
        /// </summary>
        private const int RenderTimeout = 1000 * 10;
        private const string StartPageUrl = "http://indigo.local/prototype.html";
        private const string BrowserInvokeRun = "run";
        /// <summary>
        /// Used for both axes so the bitmap's device-independent size equals its pixel size.
        /// </summary>
        private const double Dpi = 96d;

        private readonly ScreenThumbnailRenderCefClient _client;
        /// <summary>
        /// Pending requests in arrival order; the current request is held separately in
        /// _currentRenderRequest, not here.
        /// </summary>
        private readonly LinkedList<QueuedRenderRequest> _queuedRenderRequests;
        /// <summary>
        /// Lookup from request to its queue node so Cancel can unlink it directly; must always
        /// change together with the list, under the lock on _queuedRenderRequests.
        /// </summary>
        private readonly Dictionary<RenderRequest, LinkedListNode<QueuedRenderRequest>> _queuedRequestsById;
        /// <summary>
        /// Created with no due time, so it fires only after StartTimeout.
        /// </summary>
        private readonly Timer _timeoutTimer;

        /// <summary>
        /// Null means idle, which lets RenderNext dequeue the next request.
        /// </summary>
        private QueuedRenderRequest _currentRenderRequest;
        /// <summary>
        /// Set by PreviewLoaded and cleared on termination, timeout and player errors; decides
        /// whether RenderNext invokes the page immediately or waits for a load.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// 1 while a CheckTimeout callback is running, 0 otherwise.
        /// </summary>
        private int _runningCheckTimeout;

        public ScreenThumbnailRenderer(IResourceLocator resourceLocator, IDocumentLocator documentLocator)
        {
            _queuedRenderRequests = new LinkedList<QueuedRenderRequest>();
            _queuedRequestsById = new Dictionary<RenderRequest, LinkedListNode<QueuedRenderRequest>>();
            _timeoutTimer = new Timer(CheckTimeout);

            var assemblyResourceLocator = new AssemblyResourceLocator(typeof(ScreenThumbnailRenderer).Namespace, typeof(ScreenThumbnailRenderer).Assembly);
            // The assembly's own resources are listed ahead of the caller-supplied locator.
            IResourceLocator resourceLocators = new ResourceLocatorList(new IResourceLocator[] { assemblyResourceLocator, resourceLocator });

            // Captures the context of the constructing thread.
            var pageResourceLocator = new PageResourceLocator(documentLocator, resourceLocators, SynchronizationContext.Current);
            pageResourceLocator.RegisterIndigoDocumentExtension(".screen");
            pageResourceLocator.RegisterIndigoDocumentExtension(".screenpart");

            _client = new ScreenThumbnailRenderCefClient(pageResourceLocator);
            // Handlers are attached before Initialize so events from the first browser are not
            // missed.
            _client.Terminated += OnClientTerminated;
            _client.PreviewLoaded += OnPreviewLoaded;
            _client.ScreenRendered += OnScreenRendered;
            _client.ScreenError += OnScreenError;
            _client.PlayerError += OnPlayerError;

            Initialize();
        }

        public Task<RenderRequest> Render(RenderRequest request)
        {
            var queuedRequest = EnqueueRequest(request);
            // Starts work only if nothing is current; otherwise the request waits its turn.
            RenderNext();
            return queuedRequest.Task;
        }

        public bool Cancel(RenderRequest request)
        {
            QueuedRenderRequest queuedRequest = null;
            lock (_queuedRenderRequests)
            {
                LinkedListNode<QueuedRenderRequest> queuedRequestNode;
                if (_queuedRequestsById.TryGetValue(request, out queuedRequestNode))
                {
                    queuedRequest = queuedRequestNode.Value;
                    _queuedRenderRequests.Remove(queuedRequestNode);
                    _queuedRequestsById.Remove(request);
                }
            }

            if (queuedRequest != null)
            {
                // Completed outside the lock so task continuations cannot run while the lock is
                // held.
                queuedRequest.Cancel();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps the raw pixel buffer in a BitmapSource, using its width, height, format and stride
        /// and no palette, then saves it as a single non-interlaced PNG frame.
        /// </summary>
        private static void WriteScreenThumbnail(ImageInfo request, Stream outputStream)
        {
            var encoder = new PngBitmapEncoder { Interlace = PngInterlaceOption.Off };
            var frame = BitmapFrame.Create(
                BitmapSource.Create(request.Width, request.Height, Dpi, Dpi, request.Format, null, request.Buffer,
                    request.Stride));
            encoder.Frames.Add(frame);
            encoder.Save(outputStream);
        }

        /// <summary>
        /// Disposes any existing browser and creates a new 800x600 off-screen one on the start
        /// page. Called from the constructor and after a timeout; loading completes later and is
        /// reported through PreviewLoaded.
        /// </summary>
        private void Initialize()
        {
            _client.DisposeBrowser();

            var windowInfo = CefWindowInfo.Create();
            windowInfo.SetAsOffScreen(IntPtr.Zero);
            windowInfo.Width = 800;
            windowInfo.Height = 600;

            var settings = new CefBrowserSettings
            {
                AcceleratedCompositing = CefState.Disabled,
                JavaScript = CefState.Enabled,
                ImageLoading = CefState.Enabled,
                RemoteFonts = CefState.Enabled,
                AuthorAndUserStyles = CefState.Enabled,
                ApplicationCache = CefState.Disabled,
                Databases = CefState.Disabled,
                CaretBrowsing = CefState.Disabled,
                Java = CefState.Disabled,
                Plugins = CefState.Disabled,
                JavaScriptAccessClipboard = CefState.Disabled,
                JavaScriptDomPaste = CefState.Disabled,
                JavaScriptCloseWindows = CefState.Disabled,
                JavaScriptOpenWindows = CefState.Disabled,
                LocalStorage = CefState.Disabled,
                WebGL = CefState.Disabled,
                TextAreaResize = CefState.Disabled,
                WebSecurity = CefState.Disabled
            };

            CefBrowserHost.CreateBrowser(windowInfo, _client, settings, StartPageUrl);
        }

        private void StartTimeout(int renderTimeout = RenderTimeout)
        {
            // The same due time and period make the timer fire repeatedly until StopTimeout.
            _timeoutTimer.Change(renderTimeout, renderTimeout);
        }

        private void StopTimeout()
        {
            // -1 disables both the due time and the period.
            _timeoutTimer.Change(-1, -1);
        }

        private void CheckTimeout(object state)
        {
            // A nonzero result means an earlier callback is still running, so this tick is
            // skipped.
            if (Interlocked.CompareExchange(ref _runningCheckTimeout, 1, _runningCheckTimeout) != 0)
            {
                return; // Skip; check in progress
            }

            try
            {
                QueuedRenderRequest completedRequest = null;
                lock (_queuedRenderRequests)
                {
                    // Age is measured from Queued; for example, a request queued at tick 1000 and
                    // checked at tick 12000 gives 11000 > 10000, so it times out.
                    if (_currentRenderRequest != null && Environment.TickCount - _currentRenderRequest.Queued > RenderTimeout)
                    {
                        OnCurrentRequestCompleted(out completedRequest);

                        // Forces the next request to wait for the recreated browser to load.
                        _loaded = false;
                    }
                }

                if (completedRequest != null)
                {
                    _Log.Warn("Timeout exceeded for render request for screen '{0}'", completedRequest.Request.Screen);

                    // Canceling, recreating the browser and starting the next request all happen
                    // outside the lock.
                    completedRequest.Cancel();
                    Initialize();
                    RenderNext();
                }
            }
            finally
            {
                // Reopens the guard for the next timer tick.
                _runningCheckTimeout = 0;
            }
        }

        private void OnPreviewLoaded(object sender, EventArgs e)
        {
            _loaded = true;
            // Renders a request that RenderNext dequeued while unloaded; with no current request
            // this does nothing.
            RequestRenderCurrent();
        }

        private void OnScreenRendered(object sender, ScreenRenderedEventArgs args)
        {
            try
            {
                // Read once into a local so a concurrent completion cannot null it mid-use.
                var rr = _currentRenderRequest;
                if (rr != null)
                {
                    rr.ScreenRendered = Environment.TickCount;

                    var r = rr.Request;
                    // Captures the page at the requested size, tagged with RequestId so
                    // OnScreenPainted can match the result.
                    var resultTask = _client.Render(r.RequestId, r.Width, r.Height);
                    resultTask.ContinueWith(OnScreenPainted, TaskContinuationOptions.LongRunning);
                }
            }
            catch (Exception ex)
            {
                // Any failure here is treated as a player error, which fails the request and
                // reloads the page.
                OnPlayerError(ex);
            }
        }

        /// <summary>
        /// Callers hold the lock; stops the timer and hands over the current request, leaving the
        /// renderer idle.
        /// </summary>
        private void OnCurrentRequestCompleted(out QueuedRenderRequest completedRequest)
        {
            StopTimeout();
            completedRequest = _currentRenderRequest;
            _currentRenderRequest = null;
        }

        private void RenderNext()
        {
            var shouldRender = false;
            lock (_queuedRenderRequests)
            {
                // Only one request is in flight at a time.
                if (_currentRenderRequest == null && _queuedRenderRequests.Count > 0)
                {
                    _currentRenderRequest = DequeueRequest();
                    // The timer period is RenderTimeout when loaded, otherwise LoadTimeout * 3 to
                    // allow for a page load first.
                    StartTimeout(_loaded ? RenderTimeout : LoadTimeout * 3); // just in case we need to wait for a load to occur
                    if (_loaded)
                    {
                        StartTimeout();
                        shouldRender = true;
                    }
                    else
                    {
                        StartTimeout(LoadTimeout * 3);
                    }
                }
            }

            if (shouldRender)
            {
                // Invoked outside the lock; when unloaded, OnPreviewLoaded makes this call
                // instead.
                RequestRenderCurrent();
            }
        }

        private QueuedRenderRequest EnqueueRequest(RenderRequest request)
        {
            var queuedRequest = new QueuedRenderRequest(request);
            // Stamped before taking the lock; the timeout measures from this tick.
            queuedRequest.Queued = Environment.TickCount;

            lock (_queuedRenderRequests)
            {
                var node = _queuedRenderRequests.AddLast(queuedRequest);
                // Dictionary.Add throws if an equal request is already queued.
                _queuedRequestsById.Add(queuedRequest.Request, node);
            }

            return queuedRequest;
        }

        /// <summary>
        /// Callers check that the queue is non-empty; the lock is re-entrant, so calling it from
        /// RenderNext while already holding the lock is fine.
        /// </summary>
        private QueuedRenderRequest DequeueRequest()
        {
            QueuedRenderRequest request;
            lock (_queuedRenderRequests)
            {
                request = _queuedRenderRequests.First.Value;
                _queuedRenderRequests.RemoveFirst();
                _queuedRequestsById.Remove(request.Request);
            }
            return request;
        }

        private void RequestRenderCurrent()
        {
            var currentRequest = _currentRenderRequest;
            if (currentRequest != null)
            {
                try
                {
                    var requestValue = currentRequest.Request;
                    // Normalizes backslashes and escapes each segment separately, e.g. "Folder\My
                    // Screen.screen" becomes "Folder/My%20Screen.screen".
                    var screenPath =
                        string.Join("/", requestValue.Screen.Replace('\\', '/').Split('/').Select(Uri.EscapeDataString));
                    var projectPath =
                        string.Join("/",
                            requestValue.ProjectPath.Replace('\\', '/').Split('/').Select(Uri.EscapeDataString));
                    _client.BrowserInvoke(BrowserInvokeRun,
                                          projectPath,
                                          screenPath,
                                          requestValue.StateId,
                                          requestValue.KeyFrameIndex,
                                          requestValue.LastModified,
                                          requestValue.ShowChrome,
                                          requestValue.ShowAnnotations);
                    // Stamped only after the invoke succeeds; it feeds GetPerfStats.
                    currentRequest.Executed = Environment.TickCount;
                }
                catch (Exception ex)
                {
                    OnPlayerError(ex);
                }
            }
        }

        private void OnPlayerError(object sender, ScreenErrorEventArgs e)
        {
            // Player errors take the reload path.
            OnPlayerError(new ScreenErrorException(e.Screen, e.StateId, e.Error));
        }

        private void OnScreenError(object sender, ScreenErrorEventArgs e)
        {
            // Screen errors fail the request without reloading the page.
            OnScreenError(new ScreenErrorException(e.Screen, e.StateId, e.Error));
        }

        private void OnClientTerminated(object sender, EventArgs e)
        {
            // The next dequeued request will wait for a fresh load.
            _loaded = false;
        }

        private void OnScreenPainted(Task<ImageInfo> result)
        {
            QueuedRenderRequest completedRequest;
            lock (_queuedRenderRequests)
            {
                // A capture that finishes after a timeout or failure has moved on finds no match
                // and returns without calling RenderNext, since that return sits outside the try.
                if (_currentRenderRequest == null)
                    return;

                // The capture task's AsyncState carries the request id passed to _client.Render.
                var requestId = (int)result.AsyncState;
                if (_currentRenderRequest.Request.RequestId != requestId)
                    return;

                OnCurrentRequestCompleted(out completedRequest);
            }

            try
            {
                if (completedRequest != null)
                {
                    completedRequest.ScreenPainted = Environment.TickCount;
                    // Timing summary is stored on the caller's request before its task completes.
                    completedRequest.Request.Log = completedRequest.GetPerfStats();

                    if (result.Exception != null)
                    {
                        // A faulted capture passes its inner exceptions through to the request's
                        // task.
                        completedRequest.Fail(result.Exception.InnerExceptions);
                    }
                    else if (result.IsCanceled)
                    {
                        completedRequest.Cancel();
                    }
                    else
                    {
                        EncodeAndWriteToStream(completedRequest, result.Result);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The queue advances whether completion succeeded or threw.
                RenderNext();
            }
        }

        /// <summary>
        /// Encoding errors are logged and fault the request's task; otherwise the task completes
        /// with the request.
        /// </summary>
        private void EncodeAndWriteToStream(QueuedRenderRequest request, ImageInfo image)
        {
            Exception ex = null;
            try
            {
                WriteScreenThumbnail(image, request.Request.OutputStream);
            }
            catch (Exception exception)
            {
                ex = exception;
                _Log.Error(exception, "Image encoding failed.");
            }

            if (ex != null)
            {
                request.Fail(ex);
            }
            else
            {
                request.Done();
            }
        }

        private void OnScreenError(Exception e)
        {
            OnRequestFailure(e, false);
        }

        private void OnPlayerError(Exception e)
        {
            OnRequestFailure(e, true);
        }

        /// <summary>
        /// With no current request, for example an error arriving after a timeout, nothing is
        /// failed or reloaded, but RenderNext still runs.
        /// </summary>
        private void OnRequestFailure(Exception e, bool requiresReload)
        {
            QueuedRenderRequest request;
            lock (_queuedRenderRequests)
            {
                OnCurrentRequestCompleted(out request);
                if (requiresReload)
                {
                    _loaded = false;
                }
            }

            try
            {
                if (request != null)
                {
                    request.Failed = Environment.TickCount;
                    request.Fail(e);
                    if (requiresReload)
                    {
                        // Reloading after failing the request means the next request waits for
                        // PreviewLoaded.
                        _client.Reload();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                RenderNext();
            }
        }

        /// <summary>
        /// Pairs a request with the TaskCompletionSource behind its task, plus timestamps from
        /// Environment.TickCount. The Set* calls throw if the task is already complete, so each
        /// request may be finished only once.
        /// </summary>
        private class QueuedRenderRequest
        {
            private readonly RenderRequest _request;
            private readonly TaskCompletionSource<RenderRequest> _result;

            public QueuedRenderRequest(RenderRequest request)
            {
                _request = request;
                _result = new TaskCompletionSource<RenderRequest>();
            }

            public long Queued { get; set; }
            public long Executed { get; set; }
            public long ScreenRendered { get; set; }
            public long ScreenPainted { get; set; }
            public long Failed { get; set; }

            public RenderRequest Request { get { return _request; } }
            public Task<RenderRequest> Task { get { return _result.Task; } }

            /// <summary>
            /// True once any of Done, Cancel or Fail has run.
            /// </summary>
            public bool IsCompleted { get { return _result.Task.IsCanceled || _result.Task.IsCompleted || _result.Task.IsFaulted; } }

            public void Done()
            {
                _result.SetResult(_request);
            }

            public void Cancel()
            {
                _result.SetCanceled();
            }

            public void Fail(Exception exception)
            {
                _result.SetException(exception);
            }

            public void Fail(IEnumerable<Exception> exceptions)
            {
                _result.SetException(exceptions);
            }

            /// <summary>
            /// Queued is printed as an absolute tick and the rest as gaps between stages. For
            /// example, queued 1000, executed 1200, rendered 1500 and painted 1700 give 200, 300,
            /// 200 and a total of 700.
            /// </summary>
            public string GetPerfStats()
            {
                var sb = new StringBuilder();
                sb.AppendFormat("Screen {0}:>{1}:#{2}[{3}]", Request.ProjectPath, Request.Screen, Request.StateId, Request.KeyFrameIndex).AppendLine();
                sb.Append("Queued         ").Append(Queued).AppendLine();
                sb.Append("Executed       ").Append(Executed - Queued).AppendLine();
                sb.Append("ScreenRendered ").Append(ScreenRendered - Executed).AppendLine();
                sb.Append("ScreenPainted  ").Append(ScreenPainted - ScreenRendered).AppendLine();
                sb.Append("Total          ").Append(ScreenPainted - Queued).AppendLine();
                return sb.ToString();
            }
        }
    }
}
