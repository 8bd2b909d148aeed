/*
 * Loads screen part models by document reference through a supplied asynchronous loader and caches
 * each result under the file's last modification time. LoadFile first asks for that time and
 * returns a cached model only when its stored time matches exactly; otherwise it blocks on the
 * loader and stores a non-null result. A DateTime.MinValue time bypasses the cache, so the file is
 * loaded on every call and nothing is stored. The dictionary is locked only for reads and writes,
 * so loading runs outside the lock and two callers may load the same file together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public class ScreenPartInstancePlatformTemplateLoader
    {
        /// <summary>
        /// Load failures are only logged, at debug level.
        /// </summary>
        private static readonly ILog _Log = Log.GetLogger(typeof(ScreenPartInstancePlatformTemplateLoader));

        /// <summary>
        /// Pairs a loaded model with the modification time it was loaded under.
        /// </summary>
        struct FileCacheEntry
        {
            private readonly ScreenPart _data;
            private readonly DateTime _modified;

            public FileCacheEntry(ScreenPart data, DateTime modified)
            {
                this._data = data;
                this._modified = modified;
            }

            public DateTime Modified
            {
                get { return _modified; }
            }

            public ScreenPart Data
            {
                get { return _data; }
            }
        }

        private readonly Func<DocRef, System.Threading.Tasks.Task<ScreenPart>> _loader;
        private readonly Func<DocRef, DateTime> _getLastModificationTime;
        /// <summary>
        /// Keyed by reference; a reload overwrites the entry, and entries are never removed.
        /// </summary>
        private readonly Dictionary<DocRef, FileCacheEntry> _fileCache;

        public ScreenPartInstancePlatformTemplateLoader(Func<DocRef, System.Threading.Tasks.Task<ScreenPart>> loader, Func<DocRef, DateTime> getLastModificationTime)
        {
            this._loader = loader;
            this._getLastModificationTime = getLastModificationTime;
            this._fileCache = new Dictionary<DocRef, FileCacheEntry>();
        }

        public ScreenPart LoadFile(DocRef reference)
        {
            var lastModified = this._getLastModificationTime(reference);
            // MinValue counts as an unknown time, and the cache is skipped for it.
            if (lastModified != DateTime.MinValue)
            {
                lock (this._fileCache)
                {
                    FileCacheEntry cacheEntry;
                    if (this._fileCache.TryGetValue(reference, out cacheEntry) && cacheEntry.Modified == lastModified)
                    {
                        return cacheEntry.Data;
                    }
                }
            }

            ScreenPart result = null;
            try
            {
                // Blocks until the task finishes; any exception is logged and gives a null result.
                result = this._loader(reference).WaitAndGet();
            }
            catch (Exception ex)
            {
                _Log.Debug(ex, "Screenpart instance loading failed.");
                result = null;
            }

            // Null results are not cached, so a file that failed to load is tried again on the
            // next call.
            if (lastModified != DateTime.MinValue && result != null)
            {
                lock (this._fileCache)
                {
                    this._fileCache[reference] = new FileCacheEntry(result, lastModified);
                }
            }

            return result;
        }
    }
}
