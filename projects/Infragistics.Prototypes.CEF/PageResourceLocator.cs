/*
 * Serves page resources for requests to one local host name, picking a source from the URL.
 * Registered document extensions go to the document locator, and paths containing assets are read
 * from disk under the root path. /loose?f= reads a file path given in the query, and everything
 * else comes from embedded assembly resources. Each result is wrapped with its stream, length and
 * content type. Missing or failing resources complete with null, and document resolution is posted
 * to the synchronization context when one is given.
 */
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.CEF
{
    /// <summary>
    /// Owns the wrapped stream: disposing the resource disposes the stream. Size is the length read
    /// when the resource was opened.
    /// </summary>
    public sealed class PageResource : IDisposable
    {
        #region Constructors
        public PageResource(Stream stream, long size, string mimeType)
        {
            this.MimeType = mimeType;
            this.Size = size;
            this.Stream = stream;
        }
        #endregion // Constructors

        #region Accessors
        public Stream Stream { get; private set; }
        public long Size { get; private set; }
        public string MimeType { get; private set; }
        #endregion // Accessors

        #region IDisposable Members

        public void Dispose()
        {
            // The null check lets a resource built without a stream still be disposed.
            if (this.Stream != null)
                this.Stream.Dispose();
        }

        #endregion
    }

    public class PageResourceLocator : IPageResourceLocator
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(PageResourceLocator));
        #region Data Members

        /// <summary>
        /// SupportsResource accepts only requests to this exact host name.
        /// </summary>
        public const string AssemblyLocalHostName = "indigo.local";
        public const string RootUrl = "http://indigo.local/";

        private readonly IDocumentLocator _documentLocator;
        private readonly IResourceLocator _resourceLocator;
        private readonly SynchronizationContext _context;
        /// <summary>
        /// Kept in registration order, duplicates allowed; tested by suffix match in
        /// IsIndigoDocument.
        /// </summary>
        private readonly List<string> _indigoDocumentExtensions;

        #endregion // Data Members

        #region Constructors
        /// <summary>
        /// context may be null, in which case document resolution runs on the calling thread.
        /// </summary>
        public PageResourceLocator(IDocumentLocator documentLocator, IResourceLocator resourceLocator, SynchronizationContext context)
        {
            _documentLocator = documentLocator;
            _resourceLocator = resourceLocator;
            _context = context;
            _indigoDocumentExtensions = new List<string>();
        }
        #endregion // Constructors

        #region Functions
        /// <summary>
        /// All entries are checked before any is added, so one bad entry leaves the list unchanged.
        /// For example, (".xml", "doc") throws on "doc" without adding ".xml".
        /// </summary>
        public void RegisterIndigoDocumentExtension(params string[] extensions)
        {
            foreach (var extension in extensions)
            {
                if (string.IsNullOrEmpty(extension) || !extension.StartsWith("."))
                {
                    throw new ArgumentException("extension cannot be null or empty and must start with '.'", "extension");
                }
            }

            foreach (var extension in extensions)
            {
                _indigoDocumentExtensions.Add(extension);
            }
        }

        /// <summary>
        /// rootPath is not consulted. The URL must be http on the local host name with a path
        /// longer than the root slash, so a request for "/" alone is rejected.
        /// </summary>
        public bool SupportsResource(string rootPath, Uri url)
        {
            return url.Scheme == "http" && url.Host == AssemblyLocalHostName && url.AbsolutePath.Length > 1;
        }

        /// <summary>
        /// Unsupported URLs return null itself, not a task. A registered extension wins even inside
        /// an assets folder. The assets test is a plain substring, so /myassets.js is also read
        /// from disk.
        /// </summary>
        public Task<PageResource> OpenResource(string rootPath, Uri url)
        {
            if (!this.SupportsResource(rootPath, url))
                return null;

            if (this.IsIndigoDocument(url))
                return this.GetIndigoDocument(rootPath, NormalizeIndigoDocumentPath(url));
            else if (url.AbsolutePath.Contains("assets"))
            {
                return this.GetLocalImage(rootPath, url);
            }
            else
            {
                // Only the exact path /loose with a query takes the file branch, and without an f
                // parameter control falls to the final null. /loose without a query is looked up
                // as an assembly resource.
                if (url.AbsolutePath.Equals("/loose") && !string.IsNullOrEmpty(url.Query))
                {
                    var parameters = GetParameters(url);
                    var filePath = "";
                    if (parameters.TryGetValue("f", out filePath))
                    {
                        // GetParameters already unescaped the value, so it is unescaped twice:
                        // %2541 becomes %41, then A.
                        return GetFileSystemFile(Uri.UnescapeDataString(filePath));
                    }
                }
                else
                {
                    return this.GetAssemblyResource(url);
                }
            }
            return null;
        }
        #endregion // Functions

        #region Implementation
        /// <summary>
        /// For /docs/a%20b.xml this yields docs\a b.xml, a relative path passed with the root path
        /// to the document locator.
        /// </summary>
        private static string NormalizeIndigoDocumentPath(Uri url)
        {
            // change to windows \\ style for relative to be correct
            var path = Uri.UnescapeDataString(url.AbsolutePath).Replace('/', '\\');

            //strip leading \\
            if (path.StartsWith(@"\"))
                path = path.Substring(1);

            return path;
        }

        /// <summary>
        /// The leading separator is kept, so GetLocalImage can append the result straight to a root
        /// path.
        /// </summary>
        private static string NormalizeLocalFolderPath(Uri url)
        {
            return Uri.UnescapeDataString(url.AbsolutePath).Replace('/', Path.DirectorySeparatorChar);
        }

        private static string GetMimeType(Uri url)
        {
            return GetMimeType(url.AbsolutePath);
        }

        /// <summary>
        /// Path.GetExtension returns the dot-prefixed form Mime expects. A path without an
        /// extension maps to text/plain.
        /// </summary>
        private static string GetMimeType(string path)
        {
            var extension = Path.GetExtension(path);

            return Mime.GetMimeTypeByExtension(extension);
        }

        /// <summary>
        /// Pairs split on &amp; and =. Later duplicates overwrite earlier ones, pairs without = are
        /// skipped, and text after a second = is lost. Keys stay escaped. For ?f=x&amp;f=y the
        /// result maps f to y.
        /// </summary>
        private static Dictionary<string, string> GetParameters(Uri uri)
        {
            var results = new Dictionary<string, string>();
            string query = uri.Query;
            if (!string.IsNullOrEmpty(query) && query.Length > 1)
            {
                var kvpStr = query.Substring(1).Split('&');
                foreach (var kvp in kvpStr)
                {
                    var data = kvp.Split('=');

                    if (data.Length > 1)
                    {
                        results[data[0]] = Uri.UnescapeDataString(data[1]);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Case-sensitive suffix match against the still-escaped path.
        /// </summary>
        private bool IsIndigoDocument(Uri url)
        {
            var path = url.AbsolutePath;
            foreach (var extension in _indigoDocumentExtensions)
            {
                if (path.EndsWith(extension))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Without a root path the leading backslash is removed, so the file resolves against the
        /// current directory. Otherwise the root is concatenated directly: root C:\site and
        /// /assets/a.png give C:\site\assets\a.png.
        /// </summary>
        private Task<PageResource> GetLocalImage(string rootPath, Uri url)
        {
            // change to windows \\ style for relative to be correct
            var path = NormalizeLocalFolderPath(url);

            if (string.IsNullOrEmpty(rootPath))
            {
                // strip leading \\
                if (path.StartsWith(@"\"))
                    path = path.Substring(1);

                return GetFileSystemFile(path);
            }

            return GetFileSystemFile(rootPath + path);
        }

        /// <summary>
        /// Completes synchronously. The file opens read-only with ReadWrite sharing so other
        /// writers are not blocked. A missing file or any exception completes with null instead of
        /// faulting.
        /// </summary>
        private Task<PageResource> GetFileSystemFile(string absolutePath)
        {
            var tcs = new TaskCompletionSource<PageResource>();
            try
            {
                var fileInfo = new FileInfo(absolutePath);
                if (fileInfo.Exists)
                {
                    tcs.SetResult(new PageResource(
                        new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), 
                        fileInfo.Length, 
                        GetMimeType(absolutePath)));
                }
                else
                {
                    tcs.SetResult(null);
                }
            }
            catch (Exception)
            {
                tcs.SetResult(null);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Length is read at once, so a non-seekable stream throws here and is turned into a null
        /// result like any other exception.
        /// </summary>
        private Task<PageResource> GetAssemblyResource(Uri url)
        {
            var tcs = new TaskCompletionSource<PageResource>();

            try
            {
                var stream = _resourceLocator.OpenStream(url);
                if (stream != null)
                    tcs.SetResult(new PageResource(stream, stream.Length, GetMimeType(url)));
                else
                    tcs.SetResult(null);
            }
            catch (Exception)
            {
                tcs.SetResult(null);
            }

            return tcs.Task;
        }

        /// <summary>
        /// With a context, Resolve starts only when the posted callback runs, so the returned task
        /// may still be pending for a while after this method returns.
        /// </summary>
        private Task<PageResource> GetIndigoDocument(string rootPath, string source)
        {
            var task = new TaskCompletionSource<PageResource>();
            var loadDoc = new SendOrPostCallback(delegate(object state)
            {
                try
                {
                    _documentLocator.Resolve(rootPath, source).
                        ContinueWith(r =>
                        {
                            // Faulted and canceled states are checked before reading Result, which
                            // would throw for them. Resolved documents are always typed text/xml.
                            if (r.IsCanceled || r.IsFaulted || r.Result == null)
                            {
                                task.SetResult(null);
                                return;
                            }

                            task.SetResult(new PageResource(r.Result, r.Result.Length, "text/xml"));
                        });
                }
                catch (Exception)
                {
                    // Catches only exceptions thrown synchronously by Resolve; failures of its
                    // task are handled in the continuation above.
                    task.SetResult(null);
                }
            });
            if (_context != null)
                _context.Post(loadDoc, null);
            else
                loadDoc(null);

            return task.Task;
        }

        #endregion // Implementation
    }
}
