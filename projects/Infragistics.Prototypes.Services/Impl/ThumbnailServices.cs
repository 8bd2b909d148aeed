/*
 * Produces document thumbnails as image sources or encoded bytes, and renders UI elements into
 * bitmaps. A thumbnail request first tries an in-memory cache of weak image references, then a
 * disk cache, and otherwise becomes a RenderRequest. The request waits in a priority-indexed
 * pending list until a flush starts it, either by rendering the document model locally and
 * encoding PNG or JPEG, or by downloading from a server URI. Pending lists, in-flight sets and the
 * flush flag are handled on the UI thread. Identical pending requests are merged, and a timer
 * cancels in-flight work that runs too long.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using FluxJpeg.Core;
using FluxJpeg.Core.Encoder;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.UX.Logging;
using DataObject = Infragistics.Models.Data.DataObject;

namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    /// Provides services for thumbnails.
    /// </summary>
    public class ThumbnailServices : IThumbnailServices, IDisposable
    {
        /// <summary>
        /// In-flight requests are cancelled after four timer intervals (20000 ms), and the timer
        /// checks every 5000 ms, so a stuck request is cancelled between 20 and 25 seconds after it
        /// was flushed.
        /// </summary>
        private const long QueuedRequestTimeoutMillis = TimeoutCheckIntervalMillis * 4L;
        private const long TimeoutCheckIntervalMillis = 5000L;

        /// <summary>
        /// At most one local render and one server download are in flight at a time; further
        /// requests wait in the pending lists until MarkAsFinished frees the slot.
        /// </summary>
        private const int MaxQueuedRequests = 1;
        private const int MaxQueuedServerRequests = 1;

        /// <summary>
        /// Milliseconds from DateTime's zero point to the Unix epoch; subtracting it turns a
        /// DateTime's tick count into Unix milliseconds for the server's modified parameter.
        /// </summary>
        private static readonly long EpochMillis = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks / TimeSpan.TicksPerMillisecond;
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ThumbnailServices));

        private readonly IResourceCache _cache;
        private readonly IDocumentTypeServices _documentTypeServices;
        /// <summary>
        /// Two pending lists per kind, indexed by (int)Options.Priority.
        /// FlushUpdateThumbnailRequests drains index 1 before index 0, and server-bound requests
        /// (those with a ServerUri) never share a list with local renders.
        /// </summary>
        private readonly LinkedList<RenderRequest>[] _pendingRequests;
        private readonly LinkedList<RenderRequest>[] _pendingServerRequests;
        private readonly ImageMemoryCache _memoryCache;
        /// <summary>
        /// Requests that have been started and not yet finished; their counts are compared with the
        /// Max constants to throttle work, and the timer scans them for timeouts.
        /// </summary>
        private readonly HashSet<RenderRequest> _queuedRequests;
        private readonly HashSet<RenderRequest> _queuedServerRequests;
        private readonly IRepositoryServices _repository;
        private readonly DispatcherTimer _dispatcherTimer;
        /// <summary>
        /// Set while a flush is already scheduled on the dispatcher, so many completions in a row
        /// schedule only one flush.
        /// </summary>
        private bool _flushPendingRequestQueued;
        private bool _disposed;
        /// <summary>
        /// Non-null only while GetBytesFromRenderedModel is inside RenderBitmap; GetThumbnail calls
        /// made during that render copy its UseCache value.
        /// </summary>
        private ThumbnailRenderOptions _originalOptions;

        public ThumbnailServices(IDocumentTypeServices documentTypeServices, IRepositoryServices repository, IResourceCache cache)
        {
            _documentTypeServices = documentTypeServices;
            _repository = repository;
            _pendingRequests = new LinkedList<RenderRequest>[2];
            _pendingServerRequests = new LinkedList<RenderRequest>[2];

            // One list per priority value; the arrays are sized for exactly two priorities, so a
            // Priority value cast to an index above 1 would fall outside them.
            for (int i = 0; i < 2; i++)
            {
                _pendingRequests[i] = new LinkedList<RenderRequest>();
                _pendingServerRequests[i] = new LinkedList<RenderRequest>();
            }

            _memoryCache = new ImageMemoryCache();
            _cache = cache;
            _queuedRequests = new HashSet<RenderRequest>();
            _queuedServerRequests = new HashSet<RenderRequest>();
            this.IsEnabled = true;

            // The timer starts at construction and runs until Dispose stops it; each tick cancels
            // timed-out requests in both in-flight sets.
            _dispatcherTimer = new DispatcherTimer();
            _dispatcherTimer.Tick += this.OnDispatcherTimerTick;
            _dispatcherTimer.Interval = TimeSpan.FromMilliseconds(TimeoutCheckIntervalMillis);
            _dispatcherTimer.Start();
        }

        public Uri ServerUri { get; set; }

        /// <summary>
        /// IsEnabled starts true; the other flags keep their default false until set, so the disk
        /// cache, memory cache and server thumbnails are off for a new instance.
        /// </summary>
        public bool IsEnabled { get; set; }

        public bool IsServerSideThumbnailsEnabled { get; set; }

        public bool IsCacheEnabled { get; set; }

        public bool IsMemoryCacheEnabled { get; set; }

        /// <summary>
        /// After Dispose, pending flushes return without starting work and EncodeBitmap refuses to
        /// encode; requests already queued are not cancelled here.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
            _dispatcherTimer.Stop();
        }

        public void RenderElement(UIElement element, WriteableBitmap bitmap)
        {
            DataContract.NotNull(element, "element");
            DataContract.NotNull(bitmap, "bitmap");

            this.RenderElement(Rect.Empty, element, bitmap);
        }

        public void RenderElement(Rect bounds, UIElement element, WriteableBitmap bitmap)
        {
            DataContract.NotNull(element, "element");
            DataContract.NotNull(bitmap, "bitmap");

            this.RenderElement(bounds, element, bitmap, null);
        }

        /// <summary>
        /// With a callback, the element may contain images still loading, so rendering is handed to
        /// PendingImageMonitor, which renders once they settle. Without one, the element is
        /// rendered at once, whatever has loaded so far.
        /// </summary>
        public void RenderElement(Rect bounds, UIElement element, WriteableBitmap bitmap, AsyncCallback<WriteableBitmap> callback)
        {
            DataContract.NotNull(element, "element");
            DataContract.NotNull(bitmap, "bitmap");
            DataContract.Requires(!UIElementExtensions.IsUiThreadAvailable || UIElementExtensions.Dispatcher.CheckAccess(), "Method must be called in the UI thread.");

            // An empty rectangle means render the whole element: it is measured without limits and
            // its desired size, placed at the origin, becomes the region to capture.
            if (bounds.IsEmpty)
            {
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                bounds = new Rect(new Point(0, 0), element.DesiredSize);
            }

            // The scale is the smaller of the two axis ratios, so the whole region fits inside the
            // bitmap. Example: a 400x300 region into a 200x200 bitmap gives ratioX 0.5 and ratioY
            // about 0.667, so the scale is 0.5 and the scaled size is 200x150.
            Size bitmapSize = new Size(bitmap.PixelWidth, bitmap.PixelHeight);
            double scaleFactor = GetAspectRatio(new Size(bounds.Width, bounds.Height), bitmapSize);
            Size rect = new Size(bounds.Width * scaleFactor, bounds.Height * scaleFactor);

            // Offsets are in element units because the translation is applied before the scale. In
            // the 400x300 to 200x200 example, the 50 spare pixel rows give a vertical offset of
            // (200 - 150) / 2 / 0.5 = 50 units, which becomes 25 pixels after scaling, centring
            // the image.
            double offsetX = -bounds.X;
            double offsetY = -bounds.Y;
            if (bitmapSize.Width > rect.Width)
            {
                offsetX += (bitmapSize.Width - rect.Width) / 2.0 / scaleFactor;
            }

            if (bitmapSize.Height > rect.Height)
            {
                offsetY += (bitmapSize.Height - rect.Height) / 2.0 / scaleFactor;
            }

            // Order matters: children of a TransformGroup apply in sequence, so the translation
            // moves the region to the origin and the scale then shrinks it into the bitmap.
            TransformGroup transform = new TransformGroup();
            transform.Children.Add(new TranslateTransform { X = offsetX, Y = offsetY });
            transform.Children.Add(new ScaleTransform { ScaleX = scaleFactor, ScaleY = scaleFactor });

            // The monitor takes ownership of the element and calls the callback itself on success
            // or failure, so this method returns without rendering.
            if (callback != null)
            {
                PendingImageMonitor.WaitForDeferredRenderingElements(bounds, element, transform, bitmap, callback);
                return;
            }

            // A popup gives the element a live visual tree so layout runs and Render captures its
            // arranged content; Invalidate then pushes the new pixels to the display.
            Popup popup = new Popup();
            popup.Width = bounds.Width;
            popup.Height = bounds.Height;
            popup.Child = element;

            try
            {
                popup.IsOpen = true;
                popup.UpdateLayout();
                bitmap.Render(element, transform);
                bitmap.Invalidate();
            }
            finally
            {
                // Closing the popup and clearing Child always runs, even when Render throws, so
                // the element is detached and can be given another parent.
                popup.IsOpen = false;
                popup.Child = null;
            }
        }

        /// <summary>
        /// Removes the memory entries for every option variant recorded under this reference, and
        /// the disk cache entry for its full name.
        /// </summary>
        public void ClearThumbnails(DocRef reference)
        {
            _memoryCache.Remove(reference);
            _cache.Remove(reference.FullName, null);
        }

        public void UpdateThumbnails(DocRef reference)
        {
            DataContract.NotNull(reference, "reference");
            this.UpdateThumbnails(reference, new ThumbnailRenderOptions());
        }

        /// <summary>
        /// Picks the smallest height step that strictly exceeds the content in both dimensions.
        /// Example with defaults and 300x200 content: step 0 gives 128 (min), width 170, too
        /// narrow; step 1 gives 256 and width 341, and 300 &lt; 341 and 200 &lt; 256, so 341x256 is
        /// returned.
        /// </summary>
        public Size GetThumbnailSize(int contentWidth, int contentHeight, double ratio = 4 / 3.0, int minHeight = 128, int heightIncrement = 256, int maxHeight = 768)
        {
            DataContract.Requires(contentWidth >= 0, "contentWidth >= 0");
            DataContract.Requires(contentHeight >= 0, "contentHeight >= 0");
            DataContract.Requires(ratio >= 0.0f, "ratio >= 0.0");
            DataContract.Requires(minHeight >= 0, "minHeight >= 0");
            DataContract.Requires(heightIncrement > 0, "heightIncrement > 0");
            DataContract.Requires(maxHeight >= 0, "maxHeight >= 0");

            // The loop only ends through a return: heights grow by heightIncrement (which must be
            // positive) until one fits or maxHeight is reached. Example: 2000x2000 content reaches
            // 768 at step 3 and returns 1024x768, the width there being maxHeight * ratio without
            // truncation.
            for (int i = 0;; ++i)
            {
                int imageHeight = heightIncrement * i;
                if (imageHeight < minHeight)
                {
                    imageHeight = minHeight;
                }

                int imageWidth = (int)(imageHeight * ratio);

                if (imageHeight >= maxHeight)
                {
                    return new Size(maxHeight * ratio, maxHeight);
                }

                if (contentWidth < imageWidth && contentHeight < imageHeight)
                {
                    return new Size(imageWidth, imageHeight);
                }
            }
        }

        /// <summary>
        /// Adapts the callback-based UpdateThumbnail to a Task. No target bitmap is passed, so the
        /// result comes from the request's output stream: bytes read from the disk cache or server,
        /// or bytes encoded after a local render.
        /// </summary>
        public Task<byte[]> GetThumbnailBytes(DocRef reference, ThumbnailRenderOptions options)
        {
            TaskCompletionSource<byte[]> completionSource = new TaskCompletionSource<byte[]>();
            this.UpdateThumbnail(
                reference, 
                options, 
                null, 
                result =>
                {
                    if (result.Succeeded)
                    {
                        completionSource.SetResult(result.Data.GetBytes());
                    }
                    else
                    {
                        completionSource.SetException(result.GetException());
                    }
                });

            return completionSource.Task;
        }

        public void AddThumbnail(DocRef reference, ThumbnailRenderOptions options, ImageSource source, DateTime lastModificationTime)
        {
            this.AddToMemoryCache(reference, options, source, lastModificationTime);
        }

        /// <summary>
        /// Renders straight from an already loaded document, bypassing caches and queues.
        /// Unsupported document types get a result with no pixels at once; otherwise rendering runs
        /// on the UI thread.
        /// </summary>
        public void GetThumbnailAsync(IDocument document, ThumbnailRenderOptions options, Action<ThumbnailRenderResult> renderCallback)
        {
            DataContract.NotNull(document, "document");
            DataContract.NotNull(options, "options");
            DataContract.NotNull(renderCallback, "renderCallback");

            IDocumentServices documentServices = _documentTypeServices.GetDocumentServices(document.DocumentType);
            if (!documentServices.IsThumbnailSupported)
            {
                renderCallback(new ThumbnailRenderResult(options, null, true));
                return;
            }

            UIElementExtensions.RunOnUi(
                () => documentServices.RenderBitmap(
                    document,
                    options,
                    null,
                    result =>
                    {
                        // The options given back carry the size the document was rendered at.
                        if (result.Succeeded && result.Data != null)
                        {
                            // RenderBitmap may pick its own size, so the options reported back are
                            // resized to the bitmap's real pixel dimensions and carry a reference
                            // to its pixel array.
                            renderCallback(new ThumbnailRenderResult(options.Resize(result.Data.PixelWidth, result.Data.PixelHeight), GetPixels(result.Data), false));
                        }
                        else
                        {
                            renderCallback(new ThumbnailRenderResult(options, null, true));
                        }
                    }),
                false);
        }

        /// <summary>
        /// Returns a URI only when server thumbnails are globally enabled, the options request
        /// server rendering, and they are ViewThumbnailRenderOptions; TryGetThumbnailSource may
        /// still yield null when the reference lacks a root path or source.
        /// </summary>
        public Uri GetServerThumbnailUri(DocRef reference, ThumbnailRenderOptions options)
        {
            Uri uriToCreate;
            ViewThumbnailRenderOptions viewOptions = options as ViewThumbnailRenderOptions;
            if (this.IsServerSideThumbnailsEnabled && options.UseServerSideRendering && viewOptions != null)
            {
                this.TryGetThumbnailSource(reference, viewOptions, out uriToCreate);
            }
            else
            {
                uriToCreate = null;
            }

            return uriToCreate;
        }

        /// <summary>
        /// Returns an image at once and fills it in asynchronously: a cached available image, or a
        /// new placeholder that LoadThumbnail loads and marks available when its data arrives.
        /// </summary>
        public ImageSource GetThumbnail(DocRef reference, ThumbnailRenderOptions options)
        {
            DataContract.NotNull(reference, "reference");
            // While a model render is in progress, UseCache is copied from that render's options
            // onto the caller's options object, which is changed in place.
            if (_originalOptions != null)
            {
                options.UseCache = _originalOptions.UseCache;
            }

            // Width and Height of -1 mean no size was given. Otherwise the size is rounded up to a
            // thumbnail step, with maxHeight at least 1024. Example: 800x600 passes 128, 256 and
            // 512 without fitting and stops at 768, giving 1024x768.
            if (options.Width != -1 && options.Height != -1)
            {
                var imageSize = this.GetThumbnailSize(options.Width, options.Height, maxHeight: Math.Max(1024, options.Height));
                options = options.Resize((int)imageSize.Width, (int)imageSize.Height);
            }

            Uri uri = this.GetServerThumbnailUri(reference, options);
            // For local renders where the disk cache isn't both updated and used, the result is
            // kept as raw pixels: Bmp selects a WriteableBitmap target, and the request then skips
            // encoding and disk writes.
            if (uri == null && options.Width != -1 && options.Height != -1)
            {
                if (!options.UpdateDiskCache || !options.UseCache)
                {
                    options.ImageFormat = ImageFormat.Bmp;
                    options.UpdateDiskCache = false;
                    options.UseCache = options.UseCache;
                }
            }

            // Cleanup only drops entries whose images were collected; it runs when the cache holds
            // over 200 entries and at least a minute has passed since the last run.
            if (_memoryCache.MustCleanup())
            {
                _memoryCache.Cleanup();
            }

            BitmapSource bitmap = null;
            DateTime modificationDate = _repository.GetLocalModificationTime(reference);
            // A cached image is reused only when the repository knows the document's modification
            // time, the entry was stored with that same time, caching is allowed, and the image
            // has finished loading.
            if (modificationDate != DateTime.MinValue && this.IsMemoryCacheEnabled)
            {
                bool wasModified;
                var image = _memoryCache.Get(reference, options, modificationDate, out wasModified);
                if (image != null)
                {
                    if (options.UseCache && !wasModified && image.IsAvailable())
                    {
                        return image;
                    }
                }
            }
            else
            {
                modificationDate = DateTime.UtcNow;
            }

            // A Bmp request gets a WriteableBitmap of the requested size that a local render fills
            // directly; other formats get a BitmapImage that OnThumbnailBytesLoaded later fills
            // from encoded bytes.
            if (bitmap == null || !bitmap.IsAvailable())
            {
                if (options.ImageFormat == ImageFormat.Bmp)
                {
                    bitmap = new WriteableBitmap(options.Width, options.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null);
                }
                else
                {
                    bitmap = new BitmapImage();
                }
            }

            // The placeholder is cached before loading starts, under the current modification
            // time, or UtcNow when the repository reports none.
            if (this.IsMemoryCacheEnabled)
            {
                this.AddToMemoryCache(reference, options, bitmap, modificationDate);
            }

            this.LoadThumbnail(reference, options, bitmap);

            return bitmap;
        }

        /// <summary>
        /// Returns the uniform scale that fits source inside target; a source with zero width or
        /// height yields 0 instead of dividing by zero.
        /// </summary>
        private static double GetAspectRatio(Size source, Size target)
        {
            if (source.Width == 0 || source.Height == 0)
            {
                return 0;
            }

            double ratioX = target.Width / source.Width;
            double ratioY = target.Height / source.Height;

            return ratioX < ratioY ? ratioX : ratioY;
        }

        private static int[] GetPixels(WriteableBitmap bitmap)
        {
            return bitmap.Pixels;
        }

        private static int GetPixelCount(WriteableBitmap bitmap)
        {
            return bitmap.Pixels.Length;
        }

        /// <summary>
        /// The thumbnail key combines the document reference with the options' extension, so
        /// different options for one document get separate memory-cache entries and separate
        /// merging in TryQueueOnExisting.
        /// </summary>
        private static DocRef GetThumbnailReference(DocRef reference, ThumbnailRenderOptions options)
        {
            return reference.Combine(options.GetExtension());
        }

        /// <summary>
        /// Holds values only through weak references, so cached images never keep themselves alive;
        /// an entry whose value was collected reads as empty and is later removed by Cleanup.
        /// </summary>
        private abstract class Cache<T>
            where T : class
        {
            private readonly Dictionary<DocRef, CacheEntry<T>> _cache;
            private DateTime _lastCleanup;

            protected Cache()
            {
                _cache = new Dictionary<DocRef, CacheEntry<T>>();
                _lastCleanup = DateTime.MinValue;
            }

            /// <summary>
            /// Cleanup is throttled: it is due only with more than 200 entries and more than 60
            /// seconds since the last run, and a fresh cache starts at DateTime.MinValue so its
            /// first cleanup is due as soon as it grows past 200.
            /// </summary>
            public bool MustCleanup()
            {
                if (_cache.Count > 200)
                {
                    return (DateTime.UtcNow - _lastCleanup).TotalMilliseconds > 60 * 1000;
                }

                return false;
            }

            /// <summary>
            /// Keys are collected first and removed afterwards, because a Dictionary must not be
            /// changed while it is being enumerated.
            /// </summary>
            public void Cleanup()
            {
                _lastCleanup = DateTime.UtcNow;
                List<DocRef> toRemove = null;
                foreach (KeyValuePair<DocRef, CacheEntry<T>> pair in _cache)
                {
                    if (pair.Value.Data == null)
                    {
                        if (toRemove == null)
                        {
                            toRemove = new List<DocRef>();
                        }

                        toRemove.Add(pair.Key);
                    }
                }

                if (toRemove != null)
                {
                    foreach (DocRef docRef in toRemove)
                    {
                        _cache.Remove(docRef);
                    }
                }
            }

            protected void RemoveEntry(DocRef reference)
            {
                _cache.Remove(reference);
            }

            /// <summary>
            /// A collected entry counts as a miss. Otherwise wasModified reports whether the stored
            /// modification time differs from the one given, so an image cached under time T1 is
            /// treated as stale once the repository reports T2.
            /// </summary>
            protected T Get(DocRef reference, DateTime modificationDate, out bool wasModified)
            {
                CacheEntry<T> entry;
                if (_cache.TryGetValue(reference, out entry) && entry.Data != null)
                {
                    wasModified = modificationDate != entry.Creation;
                    return entry.Data;
                }

                wasModified = false;
                return default(T);
            }

            protected void Put(DocRef reference, T source, DateTime lastModificationTime)
            {
                _cache[reference] = new CacheEntry<T>(source, lastModificationTime);
            }

            /// <summary>
            /// The weak reference doesn't track resurrection; Data yields null as soon as the
            /// target is no longer alive.
            /// </summary>
            private struct CacheEntry<TData>
                where TData : class
            {
                private readonly WeakReference _source;
                private readonly DateTime _creationDate;

                public CacheEntry(TData source, DateTime lastModificationTime)
                {
                    _source = new WeakReference(source, false);
                    _creationDate = lastModificationTime;
                }

                public TData Data
                {
                    get { return _source.IsAlive ? (TData)_source.Target : null; }
                }

                public DateTime Creation
                {
                    get { return _creationDate; }
                }
            }
        }

        /// <summary>
        /// Adds a map from each document reference to every thumbnail key stored for it, so
        /// clearing a document removes all its option variants at once.
        /// </summary>
        private class ImageMemoryCache : Cache<ImageSource>
        {
            private readonly Dictionary<DocRef, HashSet<DocRef>> _referenceMappings;

            public ImageMemoryCache()
            {
                _referenceMappings = new Dictionary<DocRef, HashSet<DocRef>>();
            }

            /// <summary>
            /// Only keys recorded by AddToCache are removed; a reference never added is ignored.
            /// </summary>
            public void Remove(DocRef reference)
            {
                HashSet<DocRef> docRefs;
                if (_referenceMappings.TryGetValue(reference, out docRefs))
                {
                    foreach (DocRef docReference in docRefs)
                    {
                        this.RemoveEntry(docReference);
                    }

                    _referenceMappings.Remove(reference);
                }
            }

            public ImageSource Get(DocRef reference, ThumbnailRenderOptions options, DateTime modificationDate, out bool wasModified)
            {
                DocRef thumbnailRef = GetThumbnailReference(reference, options);
                return this.Get(thumbnailRef, modificationDate, out wasModified);
            }

            /// <summary>
            /// The same image can be recorded under several option variants; the map entry for the
            /// document is created on first use and collects every thumbnail key.
            /// </summary>
            public void AddToCache(DocRef reference, ThumbnailRenderOptions options, ImageSource source, DateTime lastModificationTime)
            {
                DocRef thumbnailRef = GetThumbnailReference(reference, options);
                HashSet<DocRef> set;
                if (!_referenceMappings.TryGetValue(reference, out set))
                {
                    set = new HashSet<DocRef>();
                    _referenceMappings.Add(reference, set);
                }

                set.Add(thumbnailRef);
                this.Put(thumbnailRef, source, lastModificationTime);
            }
        }

        private void AddToMemoryCache(DocRef reference, ThumbnailRenderOptions options, ImageSource source, DateTime lastModificationTime)
        {
            if (this.IsMemoryCacheEnabled)
            {
                _memoryCache.AddToCache(reference, options, source, lastModificationTime);
            }
        }

        /// <summary>
        /// Queues disk-cache refresh renders for every ThumbnailSize value, with UpdateDiskCache
        /// forced on a clone so the caller's options are left as they were.
        /// </summary>
        private void UpdateThumbnails(DocRef reference, ThumbnailRenderOptions options, double ratio = 4 / 3.0, int minHeight = 128, int heightIncrement = 256, int maxHeight = 768)
        {
            DataContract.NotNull(reference, "reference");
            DataContract.Requires(ratio >= 0.0f, "ratio >= 0.0");
            DataContract.Requires(minHeight >= 0, "minHeight >= 0");
            DataContract.Requires(heightIncrement > 0, "heightIncrement > 0");
            DataContract.Requires(maxHeight >= 0, "maxHeight >= 0");

            options = options.Clone();
            options.UpdateDiskCache = true;
            // Natural keeps its own size; every other value is rounded to a thumbnail step by
            // GetThumbnailSize, so the disk cache holds the same sizes that GetThumbnail asks for.
            foreach (ThumbnailSize thumbnailSizeValue in Enum.GetValues(typeof(ThumbnailSize)))
            {
                if (thumbnailSizeValue == ThumbnailSize.Natural)
                {
                    this.UpdateCacheThumbnails(reference, options.Resize(ThumbnailSize.Natural));
                }
                else
                {
                    // Only natural sizes for updating the disk cache
                    var natural = GetThumbnailSize(ThumbnailRenderOptions.GetWidth(thumbnailSizeValue), ThumbnailRenderOptions.GetHeight(thumbnailSizeValue));
                    this.UpdateCacheThumbnails(reference, options.Resize((int)natural.Width, (int)natural.Height));
                }
            }
        }

        /// <summary>
        /// Marks the bitmap as waiting on its first load, or as updating when it already carries a
        /// state, and stores a reload action that repeats this same load. The result is moved to
        /// the UI thread before OnThumbnailBytesLoaded touches the bitmap.
        /// </summary>
        public void LoadThumbnail(DocRef reference, ThumbnailRenderOptions options, BitmapSource bitmap)
        {
            DataContract.NotNull(reference, "reference");
            DataContract.NotNull(bitmap, "bitmap");

            if (!bitmap.IsMarked())
            {
                bitmap.MarkAsWaitForRender();
            }
            else
            {
                bitmap.MarkAsUpdating();
            }

            // The reload action captures the reference, options and bitmap, so a later reload
            // repeats exactly this request.
            bitmap.SetReloadAction(() => this.LoadThumbnail(reference, options, bitmap));
            this.UpdateThumbnail(
                reference,
                options,
                bitmap,
                result => UIElementExtensions.RunOnUi<AsyncResult<RenderRequest, RenderRequest>>(this.OnThumbnailBytesLoaded, result, false));
        }

        /// <summary>
        /// Runs on the UI thread after a request completes. It turns the result into bitmap state:
        /// available on success, cancelled on failure, empty data or a decode exception.
        /// </summary>
        private void OnThumbnailBytesLoaded(AsyncResult<RenderRequest, RenderRequest> result)
        {
            RenderRequest request = result.State;
            DataContract.Assert(request.Bitmap != null);
            if (result.Succeeded)
            {
                // A BitmapImage target has to decode the bytes. A WriteableBitmap target was
                // already drawn into by the local render, so it only needs to be marked available.
                if (!request.IsWriteableBitmap)
                {
                    try
                    {
                        byte[] bytes = request.GetBytes();
                        int byteCount = bytes.Length;
                        if (byteCount > 0)
                        {
                            request.Bitmap.SetSource(new MemoryStream(bytes, false));
                            request.Bitmap.MarkAsAvailable();
                        }
                        else
                        {
                            request.Cancel();
                        }
                    }
                    catch (Exception ex)
                    {
                        _Log.Error(ex, "Set bitmap source for thumbnail '{0}' failed. Marking as canceled.", request);
                        request.Cancel();
                    }
                }
                else
                {
                    request.Bitmap.MarkAsAvailable();
                }
            }
            else if (!result.Is(ServiceError.RequestCanceled))
            {
                // Results that are already a cancellation are left alone; any other failure
                // cancels the request, which marks its bitmap cancelled.
                request.Cancel();
            }
        }

        /// <summary>
        /// Builds the request for one thumbnail. Disk writes are requested only when the options
        /// ask for them and the format isn't Bmp, whose raw pixels are never encoded.
        /// </summary>
        private void UpdateThumbnail(DocRef reference, ThumbnailRenderOptions options, BitmapSource targetBitmap, AsyncCallback<RenderRequest, RenderRequest> callback)
        {
            DataContract.NotNull(reference, "reference");
            DataContract.NotNull(callback, "callback");

            RenderRequest request = new RenderRequest(
                this,
                reference,
                this.GetServerThumbnailUri(reference, options),
                options,
                _repository.GetLocalModificationTime(reference),
                this.GetCacheFileTag(reference),
                options.UpdateDiskCache && options.ImageFormat != ImageFormat.Bmp,
                callback,
                targetBitmap);

            // The bitmap is tagged with the request's description: the server URI when there is
            // one, otherwise the document reference.
            if (request.Bitmap != null)
            {
                request.Bitmap.SetSourceReference(request.ToString());
            }

            // When the service is disabled the callback fails with NotSupported at once and
            // nothing is queued.
            if (!this.IsEnabled)
            {
                callback.Error(
                    ServiceError.NotSupported,
                    request);
                return;
            }

            // A disk-cache hit completes the request without queueing it. A miss sends it to the
            // pending lists, where it waits for a render or download slot.
            if (!this.TryRenderFromCache(request))
            {
                this.QueueUpdateThumbnailRequest(request);
            }
        }

        /// <summary>
        /// A cache read needs a known modification time, UseCache on the options and
        /// IsCacheEnabled. The entry is looked up by full name, extension, content-size tag and
        /// modification time.
        /// </summary>
        private bool TryRenderFromCache(RenderRequest request)
        {
            DateTime lastModificationDate = _repository.GetLocalModificationTime(request.SourceReference);
            if (lastModificationDate != DateTime.MinValue && request.Options.UseCache && this.IsCacheEnabled)
            {
                Stream stream = _cache.OpenRead(request.SourceReference.FullName, request.Options.GetExtension(), request.CacheTag, lastModificationDate);
                if (stream != null)
                {
                    // Data that came from the disk cache isn't written back; the copy runs on a
                    // pool thread and completes through OnRequestRendered like any other request.
                    request.UpdateCache = false;
                    Task.Factory.StartNew(() => this.GetBytesFromStream(request, stream, this.OnRequestRendered));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Throws when server thumbnails are disabled; callers check IsServerSideThumbnailsEnabled
        /// first. A missing root path or source is logged and yields a null URI.
        /// </summary>
        private void TryGetThumbnailSource(DocRef docRef, ViewThumbnailRenderOptions options, out Uri uri)
        {
            if (!this.IsServerSideThumbnailsEnabled)
            {
                throw DataContract.RaiseInvalidOperationException("Server thumbnail is not enabled");
            }

            if (string.IsNullOrEmpty(docRef.RootPath))
            {
                _Log.Error("DocRef '{0}' does not has a configured root path.", docRef);
                uri = null;
                return;
            }

            if (string.IsNullOrEmpty(docRef.Source))
            {
                _Log.Error("DocRef '{0}' does not has a source value.", docRef);
                uri = null;
                return;
            }

            // Builds the query for the server renderer: a width or height of -1 is left out and
            // the state only appears when set, while the paths and state are percent-escaped.
            StringBuilder queryBuilder = new StringBuilder("?");
            queryBuilder.AppendFormat("projectPath={0}", Uri.EscapeDataString(docRef.RootPath));
            queryBuilder.AppendFormat("&screenPath={0}", Uri.EscapeDataString(docRef.Source));

            if (!string.IsNullOrEmpty(options.State))
            {
                queryBuilder.AppendFormat("&stateId={0}", Uri.EscapeDataString(options.State));
            }

            if (options.Width != -1)
            {
                queryBuilder.AppendFormat("&width={0}", options.Width);
            }

            if (options.Height != -1)
            {
                queryBuilder.AppendFormat("&height={0}", options.Height);
            }

            DateTime lastModificationDate = _repository.GetLocalModificationTime(docRef);
            // The modification time is sent as Unix milliseconds: ticks are turned into
            // milliseconds and EpochMillis is subtracted.
            queryBuilder.AppendFormat("&modified={0}", (lastModificationDate.Ticks / TimeSpan.TicksPerMillisecond) - EpochMillis);

            if (options.IncludeAnnotations)
            {
                queryBuilder.AppendFormat("&showAnnotations={0}", 1);
            }

            // The query-only relative URI keeps the ServerUri path and replaces its query.
            uri = new Uri(this.ServerUri, queryBuilder.ToString());
        }

        /// <summary>
        /// Loads the document detached from the repository and passes on its data object, or
        /// forwards the repository's failure unchanged.
        /// </summary>
        private void LoadDocument(DocRef reference, AsyncCallback<DataObject> callback)
        {
            _repository.Load(
                reference,
                RepositoryOptions.Detached,
                result =>
                {
                    if (result.Succeeded)
                    {
                        DataObject documentModel = result.Data.DataObject;
                        callback.Ok(documentModel);
                    }
                    else
                    {
                        callback.Error(result);
                    }
                });
        }

        /// <summary>
        /// Copies a source stream into the request's output stream, which is created on first
        /// access, and always disposes the source. A request already cancelled is reported as
        /// RequestCanceled without reading.
        /// </summary>
        private void GetBytesFromStream(RenderRequest request, Stream stream, AsyncCallback<RenderRequest, RenderRequest> callback)
        {
            if (request.IsCanceled)
            {
                stream.Dispose();
                callback.Error(ServiceError.RequestCanceled, request);
                return;
            }

            try
            {
                // The copy runs asynchronously with a 128 KiB buffer; the continuation reports the
                // outcome, and an exception thrown when starting the copy is reported through the
                // catch below.
                stream.CopyToAsync(request.OutputStream, 128 * 1024).ContinueWith(
                    t =>
                    {
                        stream.Dispose();
                        // Cancellation and an empty output are checked first, so a copy that
                        // faulted before writing any bytes is reported as RequestCanceled, not as
                        // the fault.
                        if (t.IsCanceled || request.OutputStream.Length == 0)
                        {
                            _Log.Debug("Bytes read canceled: '{0}'.", request);
                            callback.Error(ServiceError.RequestCanceled, request);
                        }
                        else if (t.IsFaulted)
                        {
                            _Log.Debug(t.Exception, "Bytes read failed: '{0}'.", request);
                            callback.Error(t.Exception, request);
                        }
                        else
                        {
                            callback.Ok(request, request);
                        }
                    });
            }
            catch (Exception ex)
            {
                stream.Dispose();
                callback.Error(ex, request);
            }
        }

        /// <summary>
        /// Downloads the thumbnail from the server on a pool thread. The bytes then go through
        /// GetBytesFromStream into the request's output stream, and every outcome ends in the
        /// callback.
        /// </summary>
        private void GetBytesFromServer(RenderRequest request, AsyncCallback<RenderRequest, RenderRequest> callback)
        {
            Task.Factory.StartNew(
                () =>
                {
                    if (request.IsCanceled)
                    {
                        _Log.Debug("Open read canceled: '{0}'", request);
                        callback.Error(ServiceError.RequestCanceled, request);
                        return;
                    }

                    WebClient client = new WebClient();
                    try
                    {
                        // Cancelling the request (for example by the timeout check) aborts the
                        // download; a failure to abort is only logged.
                        request.Canceled += delegate
                        {
                            try
                            {
                                client.CancelAsync();
                            }
                            catch (Exception ex)
                            {
                                _Log.Warn(ex, "Cancel image request failed.");
                            }
                        };

                        DataContract.Assert(!UIElementExtensions.IsInUIThread);
                        client.OpenReadCompleted +=
                            (sender, e) =>
                            {
                                if (e.Cancelled)
                                {
                                    _Log.Debug("Open read canceled: '{0}'", request);

                                    callback.Error(ServiceError.RequestCanceled, request);
                                }
                                else if (e.Error != null)
                                {
                                    _Log.Debug("Open read failed: '{0}'", request);

                                    callback.Error(e.Error, request);
                                }
                                else
                                {
                                    try
                                    {
                                        this.GetBytesFromStream(request, e.Result, callback);
                                        _Log.Debug("Open read completed: '{0}'", request);
                                    }
                                    catch (Exception ex)
                                    {
                                        _Log.Debug("Open read failed: '{0}': {1}", request, ex);
                                        callback.Error(ex, request);
                                    }
                                }
                            };

                        _Log.Debug("Opening: '{0}'", request);
                        // The request is passed as the user token; completion arrives through
                        // OpenReadCompleted registered above, not through this call.
                        client.OpenReadAsync(request.ServerUri, request);
                    }
                    catch (Exception ex)
                    {
                        callback.Error(ex, request);
                    }
                });
        }

        /// <summary>
        /// Loads the document model and, when it is an IDocument, continues rendering on the UI
        /// thread. Other model types fail with DocumentTypeIsNotSupported, and load failures are
        /// forwarded.
        /// </summary>
        private void GetBytesFromRenderedModel(RenderRequest request, AsyncCallback<RenderRequest, RenderRequest> callback)
        {
            try
            {
                this.LoadDocument(
                    request.SourceReference,
                    result =>
                    {
                        if (result.Succeeded)
                        {
                            DataObject documentModel = result.Data;
                            IDocument document = documentModel as IDocument;
                            if (document != null)
                            {
                                UIElementExtensions.RunOnUi(() => this.GetBytesFromRenderedModel(request, document, callback), false);
                                return;
                            }

                            callback.Error(ServiceError.DocumentTypeIsNotSupported, request);
                            return;
                        }

                        callback.Error(result, request);
                    });
            }
            catch (Exception ex)
            {
                callback.Error(ex, request);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Renders the document into the request's WriteableBitmap, or into
        /// a new bitmap when there is none, then encodes the result asynchronously through
        /// EncodeBitmap.
        /// </summary>
        private void GetBytesFromRenderedModel(RenderRequest request, IDocument document, AsyncCallback<RenderRequest, RenderRequest> callback)
        {
            try
            {
                IDocumentServices documentServices = _documentTypeServices.GetDocumentServices(document.DocumentType);
                if (!documentServices.IsThumbnailSupported)
                {
                    callback.Error(new NotSupportedException(EX.DocumentServiceDoesNotSupportThumbnailGeneration(document.DocumentType)), request);
                    return;
                }

                // The previous value is saved and restored in finally, so _originalOptions is set
                // only while RenderBitmap runs and nested renders keep the outermost options.
                var originalOptions = _originalOptions;
                if (_originalOptions == null)
                {
                    _originalOptions = request.Options;
                }

                try
                {
                    // RenderBitmap may complete later; its callback either encodes the result or
                    // forwards the render failure.
                    WriteableBitmap bitmap = documentServices.RenderBitmap(
                        document,
                        request.Options,
                        request.Bitmap as WriteableBitmap,
                        renderResult =>
                        {
                            if (renderResult.Succeeded)
                            {
                                this.EncodeBitmap(request, renderResult.Data, callback);
                            }
                            else
                            {
                                callback.Error(renderResult, request);
                            }
                        });

                    // Using deferred rendering the source image may have changed
                    if (bitmap != request.Bitmap)
                    {
                        // Make sure we don't keep additional references after canceling
                        WeakReference bitmapRef = new WeakReference(bitmap);
                        request.Canceled += (sender, args) =>
                        {
                            WriteableBitmap b = bitmapRef.Target as WriteableBitmap;
                            if (b != null)
                            {
                                b.MarkAsCanceled();
                            }
                        };
                    }

                    // The slot is freed as soon as RenderBitmap returns, before encoding finishes,
                    // so the next pending render can start while this one is still completing.
                    this.MarkAsFinished(request);
                }
                finally
                {
                    _originalOptions = originalOptions;
                }
            }
            catch (Exception ex)
            {
                callback.Error(ex, request);
            }
        }

        /// <summary>
        /// Removes the request from both in-flight sets on the UI thread and schedules a flush so a
        /// waiting request can take the freed slot. Calling it again for the same request does no
        /// harm.
        /// </summary>
        private void MarkAsFinished(RenderRequest request)
        {
            UIElementExtensions.RunOnUi(
                () =>
                {
                    _queuedRequests.Remove(request);
                    _queuedServerRequests.Remove(request);
                    this.QueueFlushUpdateThumbnailRequests();
                },
                false);
        }

        /// <summary>
        /// Single completion point for cache reads, downloads and renders. It frees the slot,
        /// writes encoded bytes to the disk cache on a pool thread when requested, and runs the
        /// request's callbacks, which also reach merged duplicates and dispose the request.
        /// </summary>
        private void OnRequestRendered(AsyncResult<RenderRequest, RenderRequest> result)
        {
            UIElementExtensions.RunOnUi(
                () =>
                {
                    this.MarkAsFinished(result.State);
                    RenderRequest request = result.State;

                    if (result.Succeeded)
                    {
                        // Only requests that produced an output stream are written; requests read
                        // from the disk cache had UpdateCache cleared, and Bmp requests never
                        // asked for it.
                        if (request.UpdateCache && request.IsByteDataAvailable && this.IsCacheEnabled)
                        {
                            Task.Factory.StartNew(() =>
                                {
                                    MemoryStream outputStream = new MemoryStream(request.GetBytes(), false);
                                    _cache.Put(request.SourceReference.FullName, request.Options.GetExtension(), outputStream.CopyTo, request.CacheTag);
                                });
                        }

                        request.CallbackOk();
                    }
                    else
                    {
                        request.CallbackError(result);
                    }
                },
                false);
        }

        /// <summary>
        /// Queued on the UI thread, so pending lists need no lock. Cancelled requests are dropped
        /// without a callback.
        /// </summary>
        private void QueueUpdateThumbnailRequest(RenderRequest request)
        {
            UIElementExtensions.RunOnUi(
                () =>
                {
                    if (request.IsCanceled)
                    {
                        return;
                    }

                    // The list is chosen by whether a server URI exists and then by priority, so
                    // an identical request is only merged within the same kind and priority.
                    LinkedList<RenderRequest> pending = (request.ServerUri != null ? _pendingServerRequests : _pendingRequests)[(int)request.Options.Priority];
                    if (!this.TryQueueOnExisting(pending, request))
                    {
                        pending.AddLast(request);
                        this.QueueFlushUpdateThumbnailRequests();
                    }
                },
                false);
        }

        /// <summary>
        /// Merges a request into a pending one that is not cancelled and has the same thumbnail key
        /// and modification time; the existing request then delivers its result to the newcomer as
        /// well.
        /// </summary>
        private bool TryQueueOnExisting(LinkedList<RenderRequest> pendingRequests, RenderRequest request)
        {
            for (LinkedListNode<RenderRequest> node = pendingRequests.First; node != null; node = node.Next)
            {
                RenderRequest existing = node.Value;
                if (existing.ThumbnailReference == request.ThumbnailReference &&
                    existing.Modified == request.Modified &&
                    !existing.IsCanceled)
                {
                    existing.QueueCallback(request);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Must run on the UI thread when one exists. Sets the flag before dispatching and clears
        /// it when the flush runs, so a flush can itself schedule the next.
        /// </summary>
        private void QueueFlushUpdateThumbnailRequests()
        {
            DataContract.Assert(!UIElementExtensions.IsUiThreadAvailable || UIElementExtensions.IsInUIThread, "Not on UI thread, code needs to be synchronized");
            if (_flushPendingRequestQueued)
            {
                return;
            }

            _flushPendingRequestQueued = true;
            UIElementExtensions.RunOnUi(
                () =>
                {
                    _flushPendingRequestQueued = false;
                    this.FlushUpdateThumbnailRequests();
                },
                true);
        }

        /// <summary>
        /// Server downloads are throttled separately from local renders, and for each the list at
        /// index 1 gets its slot before index 0.
        /// </summary>
        private void FlushUpdateThumbnailRequests()
        {
            if (_disposed)
            {
                return;
            }

            // We also want to avoid flooding the server, so we limit the number of async web requests going out at once.
            for (int i = 1; i >= 0; i--)
            {
                this.FlushUpdateThumbnailRequests(_pendingRequests[i], _queuedRequests, MaxQueuedRequests, this.GetBytesFromRenderedModel);
                this.FlushUpdateThumbnailRequests(_pendingServerRequests[i], _queuedServerRequests, MaxQueuedServerRequests, this.GetBytesFromServer);
            }
        }

        /// <summary>
        /// Moves requests from pending to the in-flight set until the list is empty, the set is
        /// full, or maxQueued requests were started in this call. Cancelled entries are answered
        /// with RequestCanceled and don't count toward the limit.
        /// </summary>
        private void FlushUpdateThumbnailRequests(LinkedList<RenderRequest> pending, HashSet<RenderRequest> queued, int maxQueued, Action<RenderRequest, AsyncCallback<RenderRequest, RenderRequest>> renderer)
        {
            int loadedCount = 0;
            // Example with maxQueued 1: if one request is already in flight the loop doesn't run;
            // otherwise it starts at most one request, after answering any cancelled ones found
            // ahead of it.
            while (pending.Count > 0 && queued.Count < maxQueued && loadedCount < maxQueued)
            {
                LinkedListNode<RenderRequest> node = pending.First;
                pending.RemoveFirst();

                RenderRequest request = node.Value;
                // Flushed records when work started; CheckTimeout measures the elapsed time from
                // this value, not from creation.
                if (!request.IsCanceled)
                {
                    try
                    {
                        lock (queued)
                        {
                            queued.Add(request);
                        }

                        request.Flushed = Environment.TickCount;
                        renderer(request, this.OnRequestRendered);
                        loadedCount++;
                    }
                    catch (Exception ex)
                    {
                        lock (queued)
                        {
                            queued.Remove(request);
                        }

                        UIElementExtensions.RunOnUi(() => request.CallbackError(ex), true);
                    }
                }
                else
                {
                    // Callbacks are dispatched, not called inline, so their code runs outside this
                    // loop.
                    UIElementExtensions.RunOnUi(() => request.CallbackError(ServiceError.RequestCanceled), true);
                }
            }

            // Another flush is scheduled when requests remain and a slot is still free, for
            // example when a started request already left the in-flight set.
            if (pending.Count > 0 && queued.Count < maxQueued)
            {
                this.QueueFlushUpdateThumbnailRequests();
            }
        }

        /// <summary>
        /// Runs on the dispatcher every 5000 ms and checks both in-flight sets.
        /// </summary>
        private void OnDispatcherTimerTick(object sender, EventArgs e)
        {
            this.CheckTimeout(_queuedRequests);
            this.CheckTimeout(_queuedServerRequests);
        }

        /// <summary>
        /// Example: a request flushed at tick 1000 and checked at tick 21500 has waited 20500 ms,
        /// more than the 20000 ms limit, and is cancelled.
        /// </summary>
        private void CheckTimeout(IEnumerable<RenderRequest> requests)
        {
            List<RenderRequest> timedoutRequests = null;
            int now = Environment.TickCount;
            foreach (RenderRequest request in requests)
            {
                if (now - request.Flushed > QueuedRequestTimeoutMillis)
                {
                    if (timedoutRequests == null)
                    {
                        timedoutRequests = new List<RenderRequest>();
                    }

                    timedoutRequests.Add(request);
                }
            }

            // Requests are gathered before any is cancelled, so nothing that cancellation triggers
            // runs while the set is being enumerated.
            if (timedoutRequests != null)
            {
                foreach (RenderRequest timedoutRequest in timedoutRequests)
                {
                    timedoutRequest.Cancel();
                }
            }
        }

        /// <summary>
        /// Queues a local render only to refresh the disk cache. It has no server URI, so it never
        /// downloads, and its callback ignores the result.
        /// </summary>
        private void UpdateCacheThumbnails(DocRef reference, ThumbnailRenderOptions options)
        {
            // Don't pass the target bitmap, because this call is not meant for the bitmap output at all...
            // it is meant to update the disk cache. If we pass this, it could actually corrupt the memory cache bitmap, and cause
            // all sorts of chaos later on.
            BitmapSource targetBitmap = null;
            this.QueueUpdateThumbnailRequest(
                new RenderRequest(
                    this,
                    reference,
                    null,
                    options,
                    _repository.GetLocalModificationTime(reference),
                    this.GetCacheFileTag(reference),
                    true,
                    result => { },
                    targetBitmap));
        }

        /// <summary>
        /// The content size in invariant digits (20480 gives "20480") becomes the tag passed with
        /// disk-cache reads and writes; an unknown or zero size gives null.
        /// </summary>
        private string GetCacheFileTag(DocRef reference)
        {
            long contentSize = _repository.GetContentSize(reference);
            if (contentSize > 0)
            {
                return contentSize.ToString(CultureInfo.InvariantCulture);
            }

            return null;
        }

        /// <summary>
        /// Turns a rendered bitmap into the request's bytes. WriteableBitmap targets need no bytes
        /// because the render already drew into them.
        /// </summary>
        private void EncodeBitmap(RenderRequest request, WriteableBitmap bitmap, AsyncCallback<RenderRequest, RenderRequest> callback)
        {
            if (_disposed)
            {
                throw DataContract.RaiseInvalidOperationException("Service is disposed");
            }

            if (request.IsWriteableBitmap)
            {
                callback.Ok(request, request);
                return;
            }

            try
            {
                // The bitmap belongs to the UI thread; the encoders read a frozen copy of it on the pool.
                bitmap = (WriteableBitmap)bitmap.GetAsFrozen();
                // Encoding runs on a pool thread and checks again for disposal, reporting
                // ServiceDisposed if the service was disposed meanwhile.
                Task.Factory.StartNew(
                    () =>
                    {
                        try
                        {
                            if (!_disposed)
                            {
                                // Only Png and Jpg write bytes; any other format reports success
                                // with no output stream, so nothing is written to the disk cache.
                                switch (request.Options.ImageFormat)
                                {
                                    case ImageFormat.Png:
                                        this.EncodePng(bitmap, request.OutputStream);
                                        break;
                                    case ImageFormat.Jpg:
                                        this.EncodeJpeg(bitmap, request.OutputStream);
                                        break;
                                }

                                callback.Ok(request, request);
                            }
                            else
                            {
                                callback.Error(ServiceError.ServiceDisposed, request);
                            }
                        }
                        catch (Exception ex)
                        {
                            callback.Error(ex, request);
                        }
                    });
            }
            catch (Exception ex)
            {
                callback.Error(ex, request);
            }
        }

        /// <summary>
        /// Hands the bitmap's packed pixel array and dimensions to the PNG encoder, which writes
        /// into the destination stream.
        /// </summary>
        private void EncodePng(WriteableBitmap bitmap, Stream destination)
        {
            PngEncoder.Encode(GetPixels(bitmap), bitmap.PixelWidth, bitmap.PixelHeight, destination);
        }

        /// <summary>
        /// Splits each packed pixel into three 8-bit planes (Y, Cb, Cr), indexed [x, y] as the
        /// FluxJpeg image expects, and encodes at quality 90. Alpha in the top byte is dropped.
        /// </summary>
        private void EncodeJpeg(WriteableBitmap bitmap, Stream destination)
        {
            int numberComponents = 3;    // Red, Green, Blue

            int width = bitmap.PixelWidth;
            int height = bitmap.PixelHeight;

            byte[][,] pixels = new byte[numberComponents][,];

            for (int i = 0; i < numberComponents; i++)
            {
                pixels[i] = new byte[width, height];
            }

            int[] bitmapPixels = GetPixels(bitmap);
            for (int yCoordinate = 0; yCoordinate < height; yCoordinate++)
            {
                for (int xCoordinate = 0; xCoordinate < width; xCoordinate++)
                {
                    // Pixels are stored row by row, so (x, y) sits at width * y + x; bits 16-23,
                    // 8-15 and 0-7 hold red, green and blue.
                    int buffer = bitmapPixels[width * yCoordinate + xCoordinate];

                    // Source: http://en.wikipedia.org/wiki/YCbCr#JPEG_conversion
                    double red = (buffer >> 16) & 0xff;
                    double green = (buffer >> 8) & 0xff;
                    double blue = (buffer >> 0) & 0xff;
                    pixels[0][xCoordinate, yCoordinate] = (byte)((0.299 * red) + (0.5870 * green) + (0.114 * blue));
                    pixels[1][xCoordinate, yCoordinate] = (byte)((-0.16874 * red) - (0.33126 * green) + (0.5 * blue) + 128);
                    pixels[2][xCoordinate, yCoordinate] = (byte)((0.5 * red) - (0.41869 * green) - (0.08131 * blue) + 128);
                }
            }

            // Example: a black pixel gives Y 0 and Cb and Cr 128, since both chroma planes are
            // offset by 128 to fit a byte.
            ColorModel colorModel = new ColorModel { colorspace = ColorSpace.YCbCr };
            FluxJpeg.Core.Image image = new FluxJpeg.Core.Image(colorModel, pixels);

            const int Quality = 90;

            var enc = new JpegEncoder(image, Quality, destination);
            enc.Encode();
        }

        /// <summary>
        /// Designates callbacks that are executed at the end of a render request.
        /// </summary>
        private class RenderRequest
        {
            /// <summary>
            /// One unit of queued thumbnail work. It carries the identity used for merging, the
            /// output bytes or target bitmap, the cancel state, and the requests merged into it,
            /// which share its result.
            /// </summary>
            private readonly ThumbnailServices _services;
            private readonly DocRef _sourceReference;
            private readonly DocRef _thumbnailReference;
            private readonly Uri _serverUri;
            private readonly ThumbnailRenderOptions _options;
            private readonly DateTime _modified;
            private readonly AsyncCallback<RenderRequest, RenderRequest> _callback;
            private readonly string _cacheTag;
            private bool _isCanceled;
            private byte[] _bytes;
            /// <summary>
            /// Requests merged by TryQueueOnExisting. They get this request's result, are cancelled
            /// along with it, and are queued again when its bitmap is cancelled and theirs is not.
            /// </summary>
            private List<RenderRequest> _duplicateRequests;
            /// <summary>
            /// Created lazily by OutputStream; whether it exists decides IsByteDataAvailable, and
            /// it is disposed with the request.
            /// </summary>
            private MemoryStream _outputStream;

            public event EventHandler<EventArgs> Canceled;

            public RenderRequest(ThumbnailServices services, DocRef sourceReference, Uri serverUri, ThumbnailRenderOptions options, DateTime modified, string cacheTag, bool updateCache, AsyncCallback<RenderRequest, RenderRequest> callback, BitmapSource targetBitmap)
            {
                _services = services;
                _sourceReference = sourceReference;
                _thumbnailReference = GetThumbnailReference(sourceReference, options);
                _serverUri = serverUri;
                _options = options;
                _modified = modified;
                _callback = callback;
                _cacheTag = cacheTag;
                this.UpdateCache = updateCache;
                this.Created = Environment.TickCount;

                // The bitmap's cancel notification drives OnCanceled, which is what sets
                // IsCanceled. Dispose removes this handler again.
                this.Bitmap = targetBitmap;
                if (this.Bitmap != null)
                {
                    this.Bitmap.OnImageCanceled(this.OnCanceled);
                }
            }

            public long Created { get; set; }

            public long Flushed { get; set; }

            public DocRef SourceReference
            {
                get { return _sourceReference; }
            }

            public DocRef ThumbnailReference
            {
                get { return _thumbnailReference; }
            }

            public Uri ServerUri
            {
                get { return _serverUri; }
            }

            public ThumbnailRenderOptions Options
            {
                get { return _options; }
            }

            public string CacheTag
            {
                get { return _cacheTag; }
            }

            public bool UpdateCache { get; set; }

            public DateTime Modified
            {
                get { return _modified; }
            }

            public bool IsByteDataAvailable
            {
                get { return _outputStream != null; }
            }

            /// <summary>
            /// Reading this property creates the stream, so merely touching it makes
            /// IsByteDataAvailable true, even when nothing is written.
            /// </summary>
            public MemoryStream OutputStream
            {
                get { return _outputStream ?? (_outputStream = new MemoryStream()); }
            }

            public BitmapSource Bitmap { get; private set; }

            public bool IsWriteableBitmap
            {
                get { return this.Bitmap is WriteableBitmap; }
            }

            public bool IsCanceled
            {
                get { return _isCanceled; }
            }

            public void Dispose()
            {
                if (this.Bitmap != null)
                {
                    this.Bitmap.RemoveOnImageCanceled(this.OnCanceled);
                }

                if (_outputStream != null)
                {
                    _outputStream.Dispose();
                }
            }

            /// <summary>
            /// The byte array is taken from the stream on the first call and cached; bytes written
            /// after that call are not in the returned array, and without a stream the result is
            /// null.
            /// </summary>
            public byte[] GetBytes()
            {
                if (_bytes == null && _outputStream != null)
                {
                    _bytes = _outputStream.ToArray();
                }

                return _bytes;
            }

            /// <summary>
            /// Cancels merged requests first. With a bitmap, cancellation goes through
            /// MarkAsCanceled and the bitmap's notification; without one, Canceled is raised
            /// directly, for example to abort a download.
            /// </summary>
            public void Cancel()
            {
                if (_duplicateRequests != null)
                {
                    for (int i = 0; i < _duplicateRequests.Count; i++)
                    {
                        _duplicateRequests[i].Cancel();
                    }
                }

                if (this.Bitmap != null)
                {
                    this.Bitmap.MarkAsCanceled();
                }
                else
                {
                    if (this.Canceled != null)
                    {
                        this.Canceled(this, EventArgs.Empty);
                    }
                }
            }

            /// <summary>
            /// A merged request must produce exactly the same output: same thumbnail key, format,
            /// width and height, as checked here.
            /// </summary>
            public void QueueCallback(RenderRequest request)
            {
                DataContract.Requires(request.ThumbnailReference == this.ThumbnailReference, "request.ThumbnailReference == ThumbnailReference");
                DataContract.Requires(request.Options.ImageFormat == this.Options.ImageFormat, "request.Options.ImageFormat == Options.ImageFormat");
                DataContract.Requires(request.Options.Height == this.Options.Height, "request.Options.Height == Options.Height");
                DataContract.Requires(request.Options.Width == this.Options.Width, "request.Options.Width == Options.Width");

                if (_duplicateRequests == null)
                {
                    _duplicateRequests = new List<RenderRequest>();
                }

                _duplicateRequests.Add(request);
            }

            /// <summary>
            /// Runs the own callback first, then gives each duplicate the result: a pixel copy for
            /// WriteableBitmap targets, otherwise a stream over the same bytes. A pixel copy needs
            /// this request's bitmap to be a WriteableBitmap with no more pixels than the target.
            /// </summary>
            public void CallbackOk()
            {
                _callback.Ok(this, this);
                if (_duplicateRequests != null)
                {
                    for (int i = 0; i < _duplicateRequests.Count; i++)
                    {
                        RenderRequest request = _duplicateRequests[i];
                        if (request.IsWriteableBitmap)
                        {
                            WriteableBitmap destBitmap = (WriteableBitmap)request.Bitmap;
                            WriteableBitmap sourceBitmap = (WriteableBitmap)this.Bitmap;
                            Array.Copy(GetPixels(sourceBitmap), GetPixels(destBitmap), GetPixelCount(sourceBitmap));
                            destBitmap.Invalidate();
                            _duplicateRequests[i].CallbackOk();
                        }
                        else
                        {
                            // Each duplicate gets its own stream over the shared byte array, so
                            // duplicates don't share stream position.
                            var bytes = this.GetBytes();
                            _duplicateRequests[i]._outputStream = new MemoryStream(bytes, 0, bytes.Length, true, true);
                            _duplicateRequests[i].CallbackOk();
                        }
                    }
                }

                // Disposing detaches the cancel handler and releases the output stream once every
                // callback has run.
                this.Dispose();
            }

            /// <summary>
            /// Each CallbackError overload passes the same failure to the own callback and every
            /// duplicate, then disposes the request.
            /// </summary>
            public void CallbackError(ServiceError e)
            {
                _callback.Error(e, this);
                if (_duplicateRequests != null)
                {
                    for (int i = 0; i < _duplicateRequests.Count; i++)
                    {
                        _duplicateRequests[i].CallbackError(e);
                    }
                }

                this.Dispose();
            }

            public void CallbackError(Exception e)
            {
                _callback.Error(e, this);
                if (_duplicateRequests != null)
                {
                    for (int i = 0; i < _duplicateRequests.Count; i++)
                    {
                        _duplicateRequests[i].CallbackError(e);
                    }
                }

                this.Dispose();
            }

            public void CallbackError(AsyncResult result)
            {
                _callback.Error(result, this);
                if (_duplicateRequests != null)
                {
                    for (int i = 0; i < _duplicateRequests.Count; i++)
                    {
                        _duplicateRequests[i].CallbackError(result);
                    }
                }

                this.Dispose();
            }

            public override string ToString()
            {
                return this.ServerUri != null ? this.ServerUri.ToString() : this.SourceReference.ToString();
            }

            /// <summary>
            /// Reached through the bitmap's cancel notification. Duplicates that still want a
            /// result are queued again as requests of their own, and the list is cleared so they
            /// aren't served twice.
            /// </summary>
            private void OnCanceled(DependencyObject obj)
            {
                _isCanceled = true;
                if (_duplicateRequests != null)
                {
                    for (int i = 0; i < _duplicateRequests.Count; i++)
                    {
                        // Duplicates without a bitmap, such as disk-cache updates, are queued
                        // again as well.
                        if (_duplicateRequests[i].Bitmap == null || !_duplicateRequests[i].Bitmap.IsCanceled())
                        {
                            _services.QueueUpdateThumbnailRequest(_duplicateRequests[i]);
                        }
                    }

                    // Clearing the list also keeps later Cancel or callback calls from reaching
                    // the re-queued duplicates through this request.
                    _duplicateRequests = null;
                }

                if (this.Canceled != null)
                {
                    this.Canceled(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Renders an element only after every image or deferred-rendering descendant has loaded,
        /// been cancelled or failed, then calls the callback exactly once through Done.
        /// </summary>
        private class PendingImageMonitor
        {
            private readonly HashSet<DependencyObject> _pendingElements;
            private Popup _popup;
            private bool _done;

            private Rect Bounds { get; set; }

            private UIElement Element { get; set; }

            private Transform Transform { get; set; }

            private WriteableBitmap Bitmap { get; set; }

            private AsyncCallback<WriteableBitmap> Callback { get; set; }

            private PendingImageMonitor()
            {
                _pendingElements = new HashSet<DependencyObject>();
            }

            /// <summary>
            /// Collects the arguments in a new monitor; the event handlers registered later keep it
            /// alive until its images settle.
            /// </summary>
            public static void WaitForDeferredRenderingElements(Rect bounds, UIElement element, Transform transform, WriteableBitmap bitmap, AsyncCallback<WriteableBitmap> callback)
            {
                PendingImageMonitor monitor = new PendingImageMonitor
                {
                    Bitmap = bitmap,
                    Callback = callback,
                    Bounds = bounds,
                    Element = element,
                    Transform = transform
                };

                monitor.WaitForDeferredRenderingElements();
            }

            /// <summary>
            /// Lays the element out in an open popup, registers completion handlers for every
            /// descendant that isn't ready, and renders at once when none are pending.
            /// </summary>
            private void WaitForDeferredRenderingElements()
            {
                this._popup = new Popup
                {
                    Width = this.Bounds.Width,
                    Height = this.Bounds.Height,
                    Child = this.Element
                };

                try
                {
                    // The popup must be open and laid out before scanning, so image sources have
                    // been assigned and loading has begun.
                    this._popup.IsOpen = true;
                    this._popup.UpdateLayout();
                    foreach (DependencyObject obj in this.Element.GetVisualChildren())
                    {
                        System.Windows.Controls.Image image = obj as System.Windows.Controls.Image;
                        if (image != null)
                        {
                            // An image is tracked only when both handler registrations return
                            // true; either completion removes it from the pending set through
                            // CheckDone.
                            if (image.Source != null && 
                                !image.Source.IsAvailable() && 
                                image.Source.OnImageAvailable(this.CheckDone) &&
                                image.Source.OnImageCanceled(this.CheckDone))
                            {
                                this._pendingElements.Add(image.Source);
                                // A failed image load also counts as available, so one broken
                                // image can't block the thumbnail; its slot is simply rendered as
                                // it is.
                                image.ImageOpened += (sender, e) => ((System.Windows.Controls.Image)sender).Source.MarkAsAvailable();
                                image.ImageFailed += (sender, e) => ((System.Windows.Controls.Image)sender).Source.MarkAsAvailable();
                            }
                        }

                        IDeferredRenderingElement deferred = obj as IDeferredRenderingElement;
                        if (deferred != null && !deferred.IsAvailable() && deferred.OnImageAvailable(this.CheckDone))
                        {
                            this._pendingElements.Add(obj);
                        }
                    }

                    // With nothing pending the element is rendered, detached and reported at once,
                    // in the same way as the synchronous RenderElement path.
                    if (this._pendingElements.Count == 0)
                    {
                        this.Render();
                        this._popup.IsOpen = false;
                        this._popup.Child = null;
                        this.Callback.Ok(this.Bitmap);
                    }
                    else
                    {
                        // The popup stays open but collapsed while images load, so layout
                        // continues without showing the element; cancelling the target bitmap ends
                        // the wait early.
                        this._popup.Visibility = Visibility.Collapsed;

                        this.Bitmap.OnImageCanceled(this.OnCanceled);
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        this._popup.IsOpen = false;
                        this._popup.Child = null;
                    }
                    catch
                    {
                    }

                    this.Callback.Error(ex);
                }
            }

            /// <summary>
            /// Cancels every pending image source, then finishes; Render skips drawing when the
            /// target bitmap is cancelled, but the callback still reports success.
            /// </summary>
            private void OnCanceled(DependencyObject obj)
            {
                // Iterates over a copy because marking a source cancelled runs CheckDone, which
                // removes it from the set.
                foreach (DependencyObject dependency in this._pendingElements.ToList())
                {
                    ImageSource source = dependency as ImageSource;
                    if (source != null)
                    {
                        source.MarkAsCanceled();
                    }
                }

                this.Done();
            }

            /// <summary>
            /// When the last pending element settles, a FrameworkElement is re-measured and Done
            /// waits for the next LayoutUpdated, so the loaded images are part of the layout before
            /// capture.
            /// </summary>
            private void CheckDone(DependencyObject source)
            {
                this._pendingElements.Remove(source);
                if (this._pendingElements.Count == 0)
                {
                    FrameworkElement feElement = this.Element as FrameworkElement;
                    if (feElement != null)
                    {
                        feElement.LayoutUpdated += this.DoneAfterLayoutUpdate;
                        this.Element.InvalidateMeasure();
                    }
                    else
                    {
                        this.Done();
                    }
                }
            }

            private void DoneAfterLayoutUpdate(object sender, EventArgs e)
            {
                ((FrameworkElement)this.Element).LayoutUpdated -= this.DoneAfterLayoutUpdate;
                this.Done();
            }

            /// <summary>
            /// A cancelled bitmap isn't drawn into. Otherwise the element is rendered with the
            /// centring transform computed by RenderElement.
            /// </summary>
            private void Render()
            {
                if (!this.Bitmap.IsCanceled())
                {
                    double originalAspectRatio = (double)this.Bitmap.PixelHeight / (double)this.Bitmap.PixelWidth;
                    double renderAspectRatio = this.Bounds.Height / this.Bounds.Width;
                    // When the region's aspect ratio differs from the bitmap's by more than 0.01,
                    // the render won't cover every pixel, so the bitmap is cleared first. Example:
                    // a 200x150 bitmap (0.75) and a 400x400 region (1.0) are cleared.
                    if (Math.Abs(originalAspectRatio - renderAspectRatio) > 0.01)
                    {
                        Array.Clear(this.Bitmap.Pixels, 0, this.Bitmap.Pixels.Length);
                    }

                    this.Bitmap.Render(this.Element, this.Transform);
                    this.Bitmap.Invalidate();
                }
            }

            /// <summary>
            /// The _done flag makes later calls return at once, so the render and callback happen
            /// once even if cancellation and layout completion both arrive; a failure reports the
            /// exception after the popup is closed.
            /// </summary>
            private void Done()
            {
                if (this._done)
                {
                    return;
                }

                this._done = true;
                try
                {
                    this._popup.Visibility = Visibility.Visible;
                    this.Render();
                    this._popup.IsOpen = false;
                    this._popup.Child = null;
                    this._pendingElements.Clear();
                    this.Callback.Ok(this.Bitmap);
                }
                catch (Exception ex)
                {
                    try
                    {
                        this._popup.IsOpen = false;
                        this._popup.Child = null;
                        this._pendingElements.Clear();
                    }
                    catch
                    {
                    }

                    this.Callback.Error(ex);
                }
            }
        }
    }
}
