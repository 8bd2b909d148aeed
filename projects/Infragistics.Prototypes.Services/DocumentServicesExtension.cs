using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;

using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Static extensions class for doing document processing tasks worked in a natural async pattern rather than through explicit callbacks
    /// </summary>
    public static class DocumentServicesExtension
    {
        /// <summary>
        /// This is a value type, so copies share one TaskCompletionSource. Completing it through
        /// any copy completes the caller's task.
        /// </summary>
        private struct RenderQueueEntry
        {
            private readonly IDocumentServices _services;
            private readonly IDocument _document;
            private readonly ThumbnailRenderOptions _options;
            private readonly WriteableBitmap _bitmap;
            private readonly TaskCompletionSource<WriteableBitmap> _task;

            public RenderQueueEntry(IDocumentServices services, IDocument document, ThumbnailRenderOptions options, WriteableBitmap bitmap)
                : this()
            {
                _services = services;
                _document = document;
                _options = options;
                _bitmap = bitmap;
                _task = new TaskCompletionSource<WriteableBitmap>();
            }

            public TaskCompletionSource<WriteableBitmap> PendingTask { get { return _task; } }
            public IDocumentServices Services { get { return _services; } }
            public IDocument Document { get { return _document; } }
            public ThumbnailRenderOptions Options { get { return _options; } }
            public WriteableBitmap Bitmap { get { return _bitmap; } }
        }

        /// <summary>
        /// One queue is shared by every service and document, so renders from all callers run
        /// strictly one at a time.
        /// </summary>
        private static readonly Queue<RenderQueueEntry> _RenderQueue = new Queue<RenderQueueEntry>();

        /// <summary>
        /// When clients pull on EG, BW, etc to get renders, we need to asynchronously expose the drawing
        /// necessary for this thread.  A synchronous call will not work since we cannot invoke from another thread
        /// back into the UI thread without covering the frames over it.  It's possible to call the operations,
        /// but we need a way to force return the thread allowing the dispatcher to clear out another operation that
        /// runs async in this case.
        /// 
        /// Also, the background threads will dos the system if you call it multiple times in quick sucessession.
        /// We need a queue that is shared between all calls, and causes us to not process a future task until the
        /// current one completes.
        /// </summary>
        /// <param name="documentServices"></param>
        /// <param name="document"></param>
        /// <param name="options"></param>
        /// <param name="targetBitmap"></param>
        /// <returns></returns>
        public static Func<WriteableBitmap> RenderBitmapFunc(this IDocumentServices documentServices, IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap)
        {
            return () =>
            {
                // The function blocks on Wait while the render runs on the UI thread, so it
                // refuses to run on that thread.
                if (UIElementExtensions.IsUiThreadAvailable && UIElementExtensions.Dispatcher.CheckAccess())
                    throw new NotSupportedException("Method must be called from outside the UI thread");

                Task<WriteableBitmap> task = DocumentServicesExtension.QueueNext(documentServices, document, options, targetBitmap);

                // Wait rethrows a faulted render wrapped in an AggregateException.
                task.Wait();

                if (task.IsCompleted)
                    return task.Result;

                if (task.IsFaulted)
                    throw task.Exception;

                return null;
            };
        }

        private static void ProcessNext()
        {
            RenderQueueEntry entry;

            lock (_RenderQueue)
            {
                if (_RenderQueue.Count == 0)
                    return;

                // Peek, not Dequeue: the entry stays at the front while it renders, so QueueNext
                // sees a non-empty queue and does not start a second render.
                entry = _RenderQueue.Peek();
            }

            // The entry is copied under the lock, but the render itself is started outside it.
            UIElementExtensions.RunOnUi(() =>
            {
                entry.Services.RenderBitmap(entry.Document, entry.Options, entry.Bitmap, result =>
                {
                    try
                    {
                        // SetException needs a non-null exception, so a failure that reports none
                        // becomes a plain Exception.
                        if (result.Succeeded)
                            entry.PendingTask.SetResult(result.Data);
                        else
                            entry.PendingTask.SetException((result.Exception ?? new Exception()));
                    }
                    finally
                    {
                        // This runs in finally so the queue advances even if completing the task
                        // throws. The nested ProcessNext re-enters this lock on the same thread,
                        // which Monitor allows.
                        lock (_RenderQueue)
                        {
                            // we will dequeue the front, since all calls co this must be serialized
                            // as opposed to being invoked at random
                            _RenderQueue.Dequeue();

                            if (_RenderQueue.Count > 0)
                                ProcessNext();
                        }
                    }
                });
            }, true);
        }

        private static Task<WriteableBitmap> QueueNext(IDocumentServices documentServices, IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap)
        {
            RenderQueueEntry entry = new RenderQueueEntry(documentServices, document, options, targetBitmap);

            lock (_RenderQueue)
            {
                _RenderQueue.Enqueue(entry);

                // A count of one means nothing was rendering, so this call starts it. Otherwise
                // the running entry's callback starts the next one.
                if (_RenderQueue.Count == 1)
                    ProcessNext();

                return entry.PendingTask.Task;
            }
        }

        public static Task<Size> GetRenderedElementSizeAsync(this IDocumentServices documentServices, IDocument document, ThumbnailRenderOptions options)
        {
            TaskCompletionSource<Size> tcs = new TaskCompletionSource<Size>();

            // Exceptions from the size query go into the task instead of escaping on the UI
            // thread.
            UIElementExtensions.RunOnUi(() =>
            {
                try
                {
                    Size result = documentServices.GetRenderedElementSize(document, options);
                    tcs.SetResult(result);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            }, true);

            return tcs.Task;
        }

        /// <summary>
        /// This calls RenderBitmap directly and does not use the shared queue.
        /// </summary>
        public static async Task<WriteableBitmap> RenderBitmapAsync(this IDocumentServices documentServices, IDocument document, ThumbnailRenderOptions options, WriteableBitmap targetBitmap)
        {
            return await AsyncCallbackExtensions.Adapt<WriteableBitmap>(callback => documentServices.RenderBitmap(document, options, targetBitmap, callback));
        }
    }
}
