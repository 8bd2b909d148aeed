/*
 * Keeps cache entries as flat files in one directory of the per-user isolated store, each named by
 * a hash of its source id or of its source and child ids. Every public method opens its own store
 * and disposes it on exit, except OpenRead, which hands the open store to IsolatedStream so it
 * stays alive until the caller disposes the returned stream. Put calls PurgeExcess when usage is
 * over the limit worked out in the constructor, and PurgeExcess first drops old entries, then the
 * oldest remaining ones. Errors are mostly swallowed: Put returns false, Get deletes the entry,
 * and the purge methods stop quietly, while OpenRead rethrows.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Linq = System.Linq;

namespace Infragistics.Prototypes.Services.Cache
{
    /// <summary>
    /// Cache held in per-user isolated storage as flat hashed files. It ignores source tags and
    /// purges by age and by a size limit taken as a share of the quota.
    /// </summary>
    public class IsolatedStorageCache : IResourceCache
    {
        private const string CacheFileExtension = ".cache";

        private const int PurgeOlderThanDays = 5;
        /// <summary>
        /// Fraction of _maxSize that a size purge aims for: with a 50 MB limit, deleting stops once
        /// usage is 40 MB or less.
        /// </summary>
        private const float FreeOnPurge = 0.8f;

        private readonly string _cacheDirectoryName;
        /// <summary>
        /// Stays 0 if the constructor could not open the store, and then any used space counts as
        /// over the limit in Put and PurgeExcess.
        /// </summary>
        private readonly long _maxSize;

        public IsolatedStorageCache(string cacheDirectoryName, float maxUsedSize)
        {
            _cacheDirectoryName = cacheDirectoryName;
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // A quota of 100 MB with maxUsedSize 0.5 gives a 50 MB limit. If the store
                    // cannot be opened, the limit stays 0.
                    _maxSize = (long)(store.Quota * maxUsedSize);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks only at .cache files directly inside the cache directory. Any exception ends the
        /// scan, leaving the remaining files in place.
        /// </summary>
        public void PurgeBefore(DateTime before)
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (!store.DirectoryExists(_cacheDirectoryName))
                    {
                        return;
                    }

                    // GetFileNames returns bare names, so each one is joined to the directory
                    // again before its time is read or it is deleted.
                    foreach (var file in store.GetFileNames(_cacheDirectoryName + FileExtensions.Separator + "*" + CacheFileExtension))
                    {
                        if (store.GetLastWriteTime(Path.Combine(_cacheDirectoryName, file)) < before)
                        {
                            store.DeleteFile(Path.Combine(_cacheDirectoryName, file));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes every .cache file whatever its age, but leaves the directory itself in place.
        /// </summary>
        public void Purge()
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (!store.DirectoryExists(_cacheDirectoryName))
                    {
                        return;
                    }

                    foreach (var file in store.GetFileNames(_cacheDirectoryName + FileExtensions.Separator + "*" + CacheFileExtension))
                    {
                        store.DeleteFile(Path.Combine(_cacheDirectoryName, file));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drops entries older than 5 days. If usage is still over the limit, it deletes the oldest
        /// files until usage falls to 80% of the limit, or until no files are left.
        /// </summary>
        public void PurgeExcess()
        {
            // The age purge opens and disposes its own store before this method opens another one,
            // so the usage checked below already reflects it.
            PurgeBefore(DateTime.UtcNow.AddDays(-PurgeOlderThanDays));

            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (!store.DirectoryExists(_cacheDirectoryName))
                    {
                        return;
                    }

                    // Usage exactly equal to the limit still goes on to the size purge.
                    if (store.UsedSize < _maxSize)
                    {
                        return;
                    }

                    var fileNames = store.GetFileNames(_cacheDirectoryName + FileExtensions.Separator + "*" + CacheFileExtension);
                    var files = new FileEntry[fileNames.Length];
                    for (var i = 0; i < fileNames.Length; i++)
                    {
                        // Each name is replaced in place by its full relative path, so the time
                        // lookup and the later delete use the same string.
                        fileNames[i] = Path.Combine(_cacheDirectoryName, fileNames[i]);
                        files[i] = new FileEntry(fileNames[i], store.GetLastWriteTime(fileNames[i]));
                    }

                    // Ascending order puts the oldest entry at index 0, so the loop below deletes
                    // oldest first.
                    Array.Sort(files, (x, y) => x.LastWriteTime.CompareTo(y.LastWriteTime));

                    // Counts deleted files and also indexes the sorted array. For example, with
                    // three files where usage drops under the target after one delete, the loop
                    // stops with size 1.
                    var size = 0;
                    while (store.UsedSize > _maxSize * FreeOnPurge && size < files.Length)
                    {
                        store.DeleteFile(files[size].FileName);
                        size++;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes exactly one hashed file. Child entries are separate files, so removing a source
        /// leaves its children in place. A missing file or any error is ignored.
        /// </summary>
        public void Remove(string sourceId, string childId)
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    store.DeleteFile(GetFileName(sourceId, childId));
                }
            }
            catch
            {
            }
        }

        public bool Put(string sourceId, string childId, Action<Stream> writer, string sourceTag)
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // PurgeExcess opens a second store while this one is still open, and its
                    // result is not checked before writing.
                    if (store.UsedSize > _maxSize)
                    {
                        PurgeExcess();
                    }

                    if (!store.DirectoryExists(_cacheDirectoryName))
                    {
                        store.CreateDirectory(_cacheDirectoryName);
                    }

                    var filename = GetFileName(sourceId, childId);

                    // CreateNew applies when the file is absent and Create truncates an existing
                    // one. Either way an entry is fully replaced.
                    var mode = store.FileExists(filename) ? FileMode.Create : FileMode.CreateNew;
                    try
                    {
                        using (var stream = new IsolatedStorageFileStream(filename, mode, FileAccess.Write, FileShare.None, store))
                        {
                            writer(stream);
                        }
                    }
                    catch
                    {
                        // A failed write can leave a partial file, so the entry is deleted and the
                        // exception rethrown, which makes the outer catch return false.
                        Remove(sourceId, childId);
                        throw;
                    }
                }

                // By this point the writer has finished and the stream has been disposed.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Calls reader only for an existing file that is not older than modificationDate. If
        /// reader throws, the entry is deleted, so a bad read is not retried against the same file.
        /// </summary>
        public void Get(string sourceId, string childId, Action<Stream> reader, string sourceTag, DateTime modificationDate)
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (!store.DirectoryExists(_cacheDirectoryName))
                    {
                        return;
                    }

                    var filename = GetFileName(sourceId, childId);
                    if (!store.FileExists(filename))
                    {
                        return;
                    }

                    // An entry written before modificationDate counts as stale and is not read.
                    if (modificationDate > store.GetLastWriteTime(filename))
                    {
                        return;
                    }

                    // The stream is nested inside the store's using block, so the file is closed
                    // before the store.
                    using (var stream = new IsolatedStorageFileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, store))
                    {
                        reader(stream);
                    }
                }
            }
            catch
            {
                // something is wrong with this file - remove!!!
                Remove(sourceId, childId);
            }
        }

        /// <summary>
        /// The store must outlive the returned stream, so IsolatedStream disposes both. On a miss
        /// or an error the store is disposed here.
        /// </summary>
        public Stream OpenRead(string sourceId, string childId, string sourceTag, DateTime modificationDate)
        {
            // Created outside the try so the catch can dispose it. On a hit, ownership passes to
            // the returned IsolatedStream.
            var store = IsolatedStorageFile.GetUserStoreForApplication();
            try
            {
                if (store.DirectoryExists(_cacheDirectoryName))
                {
                    var filename = GetFileName(sourceId, childId);
                    // Unlike Get, an entry written at exactly modificationDate counts as a miss
                    // here.
                    if (store.FileExists(filename) && modificationDate < store.GetLastWriteTime(filename))
                    {
                        // If opening the file throws, the catch below disposes the store and
                        // rethrows, unlike Get, which swallows the error.
                        return new IsolatedStream(store, new IsolatedStorageFileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, store));
                    }
                }
                store.Dispose();
                return null;
            }
            catch
            {
                store.Dispose();
                throw;
            }
        }

        #region Projection

        /// <summary>
        /// Depends only on the ids, so Put, Get, Remove and OpenRead called with the same pair all
        /// reach the same file.
        /// </summary>
        private string GetFileName(string sourceId, string childId)
        {
            if (childId == null)
            {
                // Source entries use a 20-character hash of sourceId, the same length
                // FileSystemCache uses.
                return Path.Combine(_cacheDirectoryName, sourceId.GetHash(20) + CacheFileExtension);
            }
            else
            {
                // Child entries share the flat directory, keyed by a hash over both ids.
                return Path.Combine(_cacheDirectoryName, sourceId.GetHash(new string[] { childId }) + CacheFileExtension);
            }
        }

        #endregion

        #region Helper Structures

        /// <summary>
        /// Pairs a path with its last write time, so the array can be sorted by age without asking
        /// the store again for each comparison.
        /// </summary>
        private struct FileEntry
        {
            private readonly string _fileName;
            private readonly DateTimeOffset _lastWriteTime;

            public FileEntry(string fileName, DateTimeOffset lastWriteTime)
            {
                _fileName = fileName;
                _lastWriteTime = lastWriteTime;
            }

            public string FileName
            {
                get { return _fileName; }
            }

            public DateTimeOffset LastWriteTime
            {
                get { return _lastWriteTime; }
            }
        }

        /// <summary>
        /// Forwards every call to the file stream and also owns the store that opened it.
        /// </summary>
        private class IsolatedStream : Stream
        {
            /// <summary>
            /// Held only so it can be disposed together with the stream.
            /// </summary>
            private readonly IsolatedStorageFile _store;
            private readonly IsolatedStorageFileStream _stream;

            public IsolatedStream(IsolatedStorageFile store, IsolatedStorageFileStream stream)
            {
                _store = store;
                _stream = stream;
            }

            public override bool CanRead
            {
                get { return _stream.CanRead; }
            }

            public override bool CanSeek
            {
                get { return _stream.CanSeek; }
            }

            public override bool CanWrite
            {
                get { return _stream.CanWrite; }
            }

            public override long Length
            {
                get { return _stream.Length; }
            }

            public override long Position
            {
                get
                {
                    return _stream.Position;
                }
                set
                {
                    _stream.Position = value;
                }
            }

            public override void Flush()
            {
                _stream.Flush();
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return _stream.Read(buffer, offset, count);
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                return _stream.Seek(offset, origin);
            }

            public override void SetLength(long value)
            {
                _stream.SetLength(value);
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                _stream.Write(buffer, offset, count);
            }

            /// <summary>
            /// The file stream is disposed before the store that opened it, so its handle is
            /// released while the store is still open.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                if(disposing)
                {
                    _stream.Dispose();
                    _store.Dispose();
                }
            }
        }

        #endregion
    }
}
