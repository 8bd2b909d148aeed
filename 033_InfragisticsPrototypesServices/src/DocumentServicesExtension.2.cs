namespace Infragistics.Prototypes.Services
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Ide;


    /// <summary>
    /// Extension methods for <see cref="IDocumentServices"/>.
    /// </summary>
    public static class DocumentServicesExtension
    {
        #region Methods

        /// <summary>
        /// Renders a document bitmap asynchronously.
        /// </summary>
        /// <param name="documentServices">The source <see cref="IDocumentServices"/>.</param>
        /// <param name="document">The document instance to render.</param>
        /// <param name="options">The thumbnail options.</param>
        /// <param name="targetBitmap">An optional <see cref="WriteableBitmap"/> that should be used as the target (output) bitmap buffer. If not specified a new bitmap instance will be created.</param>
        /// <returns>An awaitable <see cref="Task{WriteableBitmap}"/>.</returns>
        public static async Task<WriteableBitmap> RenderBitmapAsync(this IDocumentServices documentServices, IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap)
        {
            // Wraps the callback-based RenderBitmap in a task; this call is not serialized through
            // the render queue.
            var result = await AsyncCallbackExtensions.Adapt<WriteableBitmap>(callback => documentServices.RenderBitmap(document, options, targetBitmap, callback)).Task;

            return result;
        }
        public static Task<Size> GetRenderedElementSizeAsync(this IDocumentServices documentServices, IDocument document, ThumbnailRenderOptions options)
        {
            var tcs = new TaskCompletionSource<Size>();
            // The size is measured on the UI thread, and any exception moves into the returned
            // task instead of being thrown on the dispatcher.
            UIElementExtensions.RunOnUi(() =>
                    {
                        try
                        {
                            var result = documentServices.GetRenderedElementSize(document, options);
                            tcs.SetResult(result);
                        }
                        catch (Exception e)
                        {
                            tcs.SetException(e);
                        }
                    }, true);
            return tcs.Task;
        }

        /// <summary>
        /// Returns a <see cref="Func{WriteableBitmap}"/> which can be used to render the bitmap synchronously (the calling thread will be blocked until the operation is completed).
        /// </summary>
        /// <param name="documentServices">The source <see cref="IDocumentServices"/>.</param>
        /// <param name="document">The document instance to render.</param>
        /// <param name="options">The thumbnail options.</param>
        /// <param name="targetBitmap">An optional <see cref="WriteableBitmap"/> that should be used as the target (output) bitmap buffer. If not specified a new bitmap instance will be created.</param>
        /// <returns>A <see cref="Func{WriteableBitmap}"/> that should be used to render from.</returns>
        public static Func<WriteableBitmap> RenderBitmapFunc(this IDocumentServices documentServices, IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap)
        {
            return () =>
            {
                // The caller blocks on Wait while the render runs on the UI thread, so calling
                // from the UI thread would deadlock.
                if (UIElementExtensions.IsUiThreadAvailable && UIElementExtensions.Dispatcher.CheckAccess()) // is this the UI thread, we have to be outside of the UI thread for this to work
                    throw new NotSupportedException("Method must be called from outside the UI thread");

                var task = QueueNext(documentServices, document, options, targetBitmap);
                task.Wait();
                // A faulted task also counts as completed, and Wait already throws on fault, so in
                // practice this returns the result.
                if (task.IsCompleted)
                    return task.Result;

                if (task.IsFaulted)
                    throw task.Exception;
                
                return null;
            };
        }

        #endregion

        #region Helpers

        /// <summary>
        /// One pending render request with the task source that completes when its render callback
        /// runs.
        /// </summary>
        private struct RenderQueueEntry
        {
            #region Fields

            private readonly IDocumentServices _services;
            private readonly IDocument _document;
            private readonly ThumbnailRenderOptions _options;
            private readonly WriteableBitmap _bitmap;
            private readonly TaskCompletionSource<WriteableBitmap> _task;

            #endregion // Fields


            #region Constructor

            public RenderQueueEntry(IDocumentServices services, IDocument document, ThumbnailRenderOptions options, WriteableBitmap bitmap)
            {
                this._services = services;
                this._document = document;
                this._options = options;
                this._bitmap = bitmap;
                this._task = new TaskCompletionSource<WriteableBitmap>();
            }

            #endregion // Constructor


            #region Properties

            public TaskCompletionSource<WriteableBitmap> PendingTask { get { return this._task; } }

            public IDocumentServices Services { get { return this._services; } }
            public IDocument Document { get { return this._document; } }
            public ThumbnailRenderOptions Options { get { return this._options; } }
            public WriteableBitmap Bitmap { get { return this._bitmap; } }

            #endregion // Properties
        }

        /// <summary>
        /// Renders run one at a time in request order; the head entry stays queued until its
        /// callback finishes, and that marks a render as in progress.
        /// </summary>
        private static readonly Queue<RenderQueueEntry> _RenderQueue = new Queue<RenderQueueEntry>();

        private static void ProcessNext()
        {
            RenderQueueEntry entry;
            lock (_RenderQueue)
            {
                if (_RenderQueue.Count == 0)
                    return;

                // Peek, not Dequeue: the entry must stay at the head so QueueNext sees a nonzero
                // count and does not start a second render.
                entry = _RenderQueue.Peek();
            }

            UIElementExtensions.RunOnUi((() =>
            {
                // enter from ui thread

                entry.Services.RenderBitmap(entry.Document, entry.Options, entry.Bitmap, result =>
                {
                    // still on the ui thread

                    try
                    {
                        // A failure with no exception still faults the task, so the waiting caller
                        // never hangs on a missing error.
                        if (result.Succeeded)
                            entry.PendingTask.SetResult(result.Data);
                        else
                            entry.PendingTask.SetException(result.Exception ?? new Exception());
                    }
                    finally
                    {
                        lock (_RenderQueue)
                        {
                            // Dequeued in finally so a throw while completing the task cannot
                            // stall the queue for every later request.
                            _RenderQueue.Dequeue();

                            if (_RenderQueue.Count > 0)
                                ProcessNext();
                        }
                    }
                });

            }), true);
        }

        private static Task<WriteableBitmap> QueueNext(IDocumentServices documentServices, IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap)
        {
            var entry = new RenderQueueEntry(documentServices, document, options, targetBitmap);
            lock (_RenderQueue)
            {
                _RenderQueue.Enqueue(entry);

                // Only the request that finds the queue empty starts processing; later ones wait
                // for the running callback to chain to them.
                if (_RenderQueue.Count == 1)
                    ProcessNext();
            }

            return entry.PendingTask.Task;
        }

        #endregion // Helpers
    }
}
