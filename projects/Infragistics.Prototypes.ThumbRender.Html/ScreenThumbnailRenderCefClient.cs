/*
 * Drives an offscreen CEF browser so that each Render call captures one painted frame as a
 * thumbnail. Render stores a single pending request and asks CEF to repaint. CEF then queries
 * GetViewRect and calls OnPaint, which goes to DoRenderBrowser. That method takes the pending
 * request atomically, copies the dirty regions into a cached bitmap, scales it and completes the
 * task with an ImageInfo. If no browser exists yet, OnAfterCreated triggers the deferred repaint.
 * Messages from the page are turned into events raised on the thread pool.
 */
using System;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.Threading;
using Infragistics.Prototypes.CEF;
using Xilium.CefGlue;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.ThumbRender.Html
{
    class ScreenThumbnailRenderCefClient : CefBaseClient
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ScreenThumbnailRenderCefClient));
        /// <summary>
        /// Created once, so GetRenderHandler always hands CEF the same handler.
        /// </summary>
        private readonly RenderHandler _renderHandler;
        /// <summary>
        /// Kept between paints so that regions not dirtied in the current paint keep their earlier
        /// pixels. It is replaced only when the frame size changes.
        /// </summary>
        private WriteableBitmap _screenBitmap;
        /// <summary>
        /// View size reported by GetViewRect. It is 800x600 until the page sends a "resize"
        /// message.
        /// </summary>
        private int _width = 800;
        private int _height = 600;
        /// <summary>
        /// At most one request is in flight. Render sets it with a compare-exchange, and
        /// CancelRender and DoRenderBrowser clear it with Exchange, so only one of them can
        /// complete a given request.
        /// </summary>
        private CurrentRenderRequest _pendingRequest;

        public ScreenThumbnailRenderCefClient(IPageResourceLocator resourceLocator) : base(resourceLocator)
        {
            _renderHandler = new RenderHandler(this);
        }

        /// <summary>
        /// The request id becomes the task's AsyncState. With no browser yet, the repaint waits for
        /// OnAfterCreated.
        /// </summary>
        public Task<ImageInfo> Render(int requestId, int width, int height)
        {
            var request = new CurrentRenderRequest(new TaskCompletionSource<ImageInfo>(requestId), width, height);
            // The compare-exchange succeeds only when nothing is pending. Otherwise the new task
            // is faulted at once and the existing request is left untouched.
            if (null != Interlocked.CompareExchange(ref _pendingRequest, request, null))
            {
                request.SetException(new InvalidOperationException("Render already pending"));
            }
            else if (null != Browser)
            {
                ForceRepaint();
            }
            return request.Task;
        }

        public void CancelRender()
        {
            // The Exchange prevents a race with DoRenderBrowser. If a paint has already taken the
            // request, nothing is cancelled here.
            var current = Interlocked.Exchange(ref _pendingRequest, null);
            if (null != current)
            {
                current.SetCanceled();
            }
        }

        public void Reload()
        {
            var browser = Browser;
            if (null != browser)
            {
                browser.Reload();
            }
        }

        protected override CefRenderHandler GetRenderHandler()
        {
            return _renderHandler;
        }

        /// <summary>
        /// Returning true marks the message as handled and false leaves it unhandled. The
        /// notification lambdas read their arguments only when their task runs. Only the "resize"
        /// parsing happens inside this try.
        /// </summary>
        protected override bool OnMessageReceived(CefBrowser browser, string method, string[] arguments)
        {
            try
            {
                Action impl;
                if (method == "previewLoaded")
                {
                    impl = this.NotifyPreviewLoaded;
                }
                else if (method == "previewRendered")
                {
                    impl = () => NotifyScreenRendered(arguments[0], arguments[1]);
                }
                else if (method == "previewFailed")
                {
                    impl = () => NotifyScreenError(arguments[0], arguments[1], string.Empty);
                }
                else if (method == "resize")
                {
                    // int.Parse throws on non-numeric text, which lands in the catch and returns
                    // false. If the width parses and the height fails, the new width is already
                    // stored.
                    _width = int.Parse(arguments[0]);
                    _height = int.Parse(arguments[1]);
                    // The repaint makes CEF ask GetViewRect again, so the new size takes effect.
                    impl = this.ForceRepaint;
                }
                else if (method == "error")
                {
                    impl = () => NotifyPlayerError(arguments[0], arguments[1], arguments[2]);
                }
                else
                {
                    return false;
                }
                // Runs the handler off the CEF callback thread, so subscribers never block the
                // browser.
                Task.Factory.StartNew(impl);
                return true;
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Message processing failed");
                return false;
            }
        }

        /// <summary>
        /// Render may have been called before the browser existed. In that case its repaint is
        /// issued here.
        /// </summary>
        protected override void OnAfterCreated()
        {
            Browser.GetHost().SetMouseCursorChangeDisabled(true);

            if (null != _pendingRequest)
            {
                ForceRepaint();
            }
        }

        /// <summary>
        /// Scales by a single factor so the aspect ratio is kept and the result fits inside width x
        /// height. For example, an 800x600 source with a 200x200 target gets ratio 0.25 and becomes
        /// 200x150. The Bgr32 capture is converted to Pbgra32 before resizing.
        /// </summary>
        private static WriteableBitmap ResizeToThumbnail(WriteableBitmap source, int width, int height)
        {
            if (width == RenderRequest.NaturalSize && height == RenderRequest.NaturalSize)
            {
                return source;
            }
            var target = new System.Windows.Size(width, height);
            var originalSize = new System.Windows.Size(source.PixelWidth, source.PixelHeight);
            var ratio = GetAspectRatio(originalSize, target);
            var adjustedSize = new System.Windows.Size(originalSize.Width * ratio, originalSize.Height * ratio);

            return BitmapFactory.ConvertToPbgra32Format(source).Resize((int)adjustedSize.Width, (int)adjustedSize.Height, System.Windows.Media.Imaging.WriteableBitmapExtensions.Interpolation.Bilinear);
        }

        /// <summary>
        /// Takes the smaller of the two axis scales, so neither dimension exceeds the target. A
        /// zero-sized source yields 0 instead of dividing by zero.
        /// </summary>
        private static double GetAspectRatio(System.Windows.Size source, System.Windows.Size target)
        {
            if (source.Width == 0 || source.Height == 0)
                return 0;

            var w1 = target.Width / (double)source.Width;
            var h1 = target.Height / (double)source.Height;
            return (w1 < h1) ? w1 : h1;
        }

        /// <summary>
        /// WasResized makes CEF query the view rect and repaint, which is how a pending request
        /// reaches OnPaint. Failures are logged and not rethrown.
        /// </summary>
        private void ForceRepaint()
        {
            try
            {
                var browser = this.Browser;
                if (null != browser)
                {
                    CefBrowserHost host = browser.GetHost();
                    if (null != host)
                    {
                        host.WasResized();
                    }
                }
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Force repaint failed.");
            }
        }

        public event EventHandler<EventArgs> PreviewLoaded;
        
        private void NotifyPreviewLoaded()
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var previewLoadedEvent = this.PreviewLoaded;
            if (null == previewLoadedEvent)
            {
                return;
            }
            previewLoadedEvent(this, EventArgs.Empty);
        }

        public event EventHandler<ScreenRenderedEventArgs> ScreenRendered;

        private void NotifyScreenRendered(string screen, string stateId)
        {
            var screenRenderedEvent = this.ScreenRendered;
            if (null == screenRenderedEvent)
            {
                return;
            }
            screenRenderedEvent(this, new ScreenRenderedEventArgs(screen, stateId));
        }

        public event EventHandler<ScreenErrorEventArgs> ScreenError;

        private void NotifyScreenError(string screen, string stateId, string error)
        {
            var screenErrorEvent = this.ScreenError;
            if (null == screenErrorEvent)
            {
                return;
            }
            screenErrorEvent(this, new ScreenErrorEventArgs(screen, stateId, error));
        }

        /// <summary>
        /// Uses the same event data type as ScreenError but comes from the page's "error" message,
        /// which supplies all three values.
        /// </summary>
        public event EventHandler<ScreenErrorEventArgs> PlayerError;

        private void NotifyPlayerError(string screen, string stateId, string error)
        {
            var screenErrorEvent = this.PlayerError;
            if (null == screenErrorEvent)
            {
                return;
            }
            screenErrorEvent(this, new ScreenErrorEventArgs(screen, stateId, error));
        }

        /// <summary>
        /// Paints that arrive with no pending request are ignored entirely and do not even update
        /// the cached bitmap.
        /// </summary>
        unsafe private void DoRenderBrowser(int browserWidth, int browserHeight, CefRectangle[] dirtyRects, IntPtr sourceBuffer)
        {
            var request = Interlocked.Exchange(ref _pendingRequest, null);
            if (null != request)
            {
                Exception error = null;
                ImageInfo result = null;

                try
                {
                    var writeableBitmap = GetBitmap(browserWidth, browserHeight);
                    var bytesPerPixel = 4;
                    // CEF supplies a full-frame BGRA buffer. An 800x600 frame gives stride 3200
                    // and a buffer of 1,920,000 bytes.
                    var stride = browserWidth * bytesPerPixel;
                    var bufferSize = stride * browserHeight;
                    if (browserWidth == 0 || browserHeight == 0)
                    {
                        return;
                    }
                    // Each dirty rectangle is copied from its own position in the full-frame
                    // buffer to the same position in the bitmap. Zero-area rectangles are skipped.
                    for (int i = 0; i < dirtyRects.Length; i++)
                    {
                        var r = dirtyRects[i];
                        if (r.Width == 0 || r.Height == 0)
                        {
                            continue;
                        }
                        var w = r.Width;
                        var h = r.Height;
                        var rect = new System.Windows.Int32Rect(r.X, r.Y, w, h);
                        writeableBitmap.WritePixels(rect, sourceBuffer, bufferSize, stride, r.X, r.Y);
                    }
                    writeableBitmap = ResizeToThumbnail(writeableBitmap, request.ThumbWidth, request.ThumbHeight);

                    // Sized from the scaled bitmap. A 200x150 Pbgra32 image is 200*150*32/8 =
                    // 120,000 bytes, copied in one block from the back buffer.
                    byte[] buffer = new byte[writeableBitmap.PixelWidth * writeableBitmap.PixelHeight * writeableBitmap.Format.BitsPerPixel / 8];
                    fixed (byte* dest = buffer)
                    {
                        NativeMethods.CopyMemory((IntPtr)dest, writeableBitmap.BackBuffer, buffer.Length);
                    }
                    result = new ImageInfo(
                        buffer,
                        width: writeableBitmap.PixelWidth,
                        height: writeableBitmap.PixelHeight,
                        stride: writeableBitmap.BackBufferStride,
                        format: writeableBitmap.Format
                    );
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                // Completing the task outside the try means any failure while building the image
                // becomes a faulted task and is not thrown into CEF.
                if (null != error)
                {
                    request.SetException(error);
                }
                else
                {
                    request.SetResult(result);
                }
            }
        }

        /// <summary>
        /// The bitmap is Bgr32 at 96 DPI. A new one is allocated only when the frame size changes,
        /// and earlier content is dropped when that happens.
        /// </summary>
        private WriteableBitmap GetBitmap(int width, int height)
        {
            if ((null == _screenBitmap) || (width != _screenBitmap.PixelWidth) || (height != _screenBitmap.PixelHeight))
            {
                _screenBitmap = new WriteableBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Bgr32, null);
            }
            return _screenBitmap;
        }

        /// <summary>
        /// Pairs the task source with the thumbnail size requested in Render.
        /// </summary>
        class CurrentRenderRequest
        {
            private readonly TaskCompletionSource<ImageInfo> _result;
            private readonly int _thumbWidth;
            private readonly int _thumbHeight;

            public CurrentRenderRequest(TaskCompletionSource<ImageInfo> result, int thumbWidth, int thumbHeight)
            {
                _result = result;
                _thumbWidth = thumbWidth;
                _thumbHeight = thumbHeight;
            }

            public Task<ImageInfo> Task => _result.Task;

            public int ThumbWidth => _thumbWidth;
            
            public int ThumbHeight => _thumbHeight;

            public void SetCanceled()
            {
                _result.SetCanceled();
            }

            public void SetException(Exception error)
            {
                _result.SetException(error);
            }

            public void SetResult(ImageInfo result)
            {
                _result.SetResult(result);
            }
        }

        /// <summary>
        /// Passes every paint to the owning client. The popup, cursor and scroll callbacks do
        /// nothing.
        /// </summary>
        class RenderHandler : CefRenderHandler
        {
            private readonly ScreenThumbnailRenderCefClient _client;

            public RenderHandler(ScreenThumbnailRenderCefClient client)
            {
                _client = client;
            }

            /// <summary>
            /// Reports the view size only while a request is pending.
            /// </summary>
            protected override bool GetViewRect(CefBrowser browser, ref CefRectangle rect)
            {
                if (null != _client._pendingRequest)
                {
                    rect = new CefRectangle(0, 0, _client._width, _client._height);
                    return true;
                }
                return false;
            }

            protected override bool GetScreenInfo(CefBrowser browser, CefScreenInfo screenInfo)
            {
                return false;
            }

            protected override void OnPopupSize(CefBrowser browser, CefRectangle rect)
            {
            }

            /// <summary>
            /// Every paint is forwarded regardless of its element type.
            /// </summary>
            protected override void OnPaint(CefBrowser browser, CefPaintElementType type, CefRectangle[] dirtyRects, IntPtr buffer, int width, int height)
            {
                _client.DoRenderBrowser(width, height, dirtyRects, buffer);
            }

            protected override void OnCursorChange(CefBrowser browser, IntPtr cursorHandle)
            {
            }

            protected override void OnScrollOffsetChanged(CefBrowser browser)
            {
            }
        }
    }
}
