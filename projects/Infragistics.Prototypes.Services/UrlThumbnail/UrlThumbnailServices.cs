/*
 * Looks up embed info and thumbnail images for a URL in three layers: a memory cache, then the
 * file cache under the "urlInfo" or "thumb" category, then the network. Each hit from a slower
 * layer is copied into the faster layers, so a later call for the same URL returns sooner.
 * Thumbnails are kept in memory as raw bytes, and every call builds a new BitmapImage from them
 * with the caller's opened and failed handlers attached. FreeBitmapImage is the counterpart that
 * detaches those handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.UrlThumbnail
{
    /// <summary>
    /// Fetch thumbnails from the web with file system and memory caching.
    /// </summary>
    public class UrlThumbnailServices : IUrlThumbnailServices
    {
        /// <summary>
        /// The info cache has no size limit, while the thumbnail bytes cache holds at most 20
        /// entries.
        /// </summary>
        private readonly MemoryCache<EmbeddedObjectInfo> _urlInfoMemoryCache = new MemoryCache<EmbeddedObjectInfo>();
        private readonly MemoryCache<byte[]> _thumbnailMemoryCache = new MemoryCache<byte[]>(20);

        public const String Thumb = "thumb";
        public const String UrlInfo = "urlInfo";
        private readonly IEnvironmentServices _environmentServices;
        private readonly IResourceCache _fileSystemCache;
        private OEmbedServices _oembedServices = new OEmbedServices();

        public UrlThumbnailServices(IEnvironmentServices environmentServices, IResourceCache resourceCache)
        {
            _environmentServices = environmentServices;
            _fileSystemCache = resourceCache;
        }

        public EmbeddedObjectInfo GetObjectInfo(string url)
        {

            EmbeddedObjectInfo info = _urlInfoMemoryCache.Get(url);
            if (info != null)
            {
                return info;
            }
            // A null or zero-length stream counts as a miss; a zero-length stream is still closed
            // below.
            var stream = _fileSystemCache.OpenRead(UrlInfo, url, String.Empty, DateTime.MinValue);
            if (stream != null && stream.Length != 0)
            {
                info = _environmentServices.RepositoryServices.LoadFromStream(new StreamReader(stream)) as EmbeddedObjectInfo;
                stream.Close();
                _urlInfoMemoryCache.AddToCache(url, info);
                return info;
            }
            if (stream != null)
                stream.Close();
            return null;
        }

        public async Task<EmbeddedObjectInfo> GetObjectInfoAsync(String url)
        {
            var info = GetObjectInfo(url);
            if (info != null)
            {
                return info;
            }
            // The oEmbed service is queried only when both caches miss. A null result is not
            // cached, so the next call for that URL asks the service again.
            info = await _oembedServices.GetObjectInfoAsync(url);

            if (info != null)
            {
                _fileSystemCache.Put(UrlInfo, url, stream =>
                {
                    StreamWriter writer = new StreamWriter(stream);
                    _environmentServices.RepositoryServices.SaveToStream(info, writer, null);
                    writer.Flush();
                }, String.Empty);
                _urlInfoMemoryCache.AddToCache(url, info);
            }
            return info;
        }

        /// <summary>
        /// Detaches the handlers that CreateBitmapImage attached, so callers must pass the same
        /// delegate instances.
        /// </summary>
        public void FreeBitmapImage(
            BitmapImage bitmapImage,
            EventHandler<RoutedEventArgs> bitmapImageOpened,
            EventHandler<ExceptionRoutedEventArgs> bitmapImageFailed)
        {
            bitmapImage.ImageOpened -= bitmapImageOpened;
            bitmapImage.ImageFailed -= bitmapImageFailed;
        }

        /// <summary>
        /// Keys both caches by data.Url but downloads from data.ThumbnailUrl. Any failure during
        /// the download, caching or decoding is swallowed and ends in a null result.
        /// </summary>
        public async Task<BitmapImage> GetThumbAsync(
            EmbeddedObjectInfo data,
            EventHandler<RoutedEventArgs> bitmapImageOpened,
            EventHandler<ExceptionRoutedEventArgs> bitmapImageFailed
            )
        {
            // check for Cached Memory bytes
            byte[] thumbCache = _thumbnailMemoryCache.Get(data.Url);
            if (thumbCache != null)
            {
                return CreateBitmapImage(bitmapImageOpened, bitmapImageFailed, thumbCache);
            }
            // or file cache
            var requestStream = _fileSystemCache.OpenRead(Thumb, data.Url, String.Empty, DateTime.MinValue);
            if ((requestStream != null) && (requestStream.Length != 0))
            {
                thumbCache = GetBytes(requestStream);
                requestStream.Dispose();
                var bitmapImageOriginal = CreateBitmapImage(bitmapImageOpened, bitmapImageFailed, thumbCache);
                _thumbnailMemoryCache.AddToCache(data.Url, thumbCache);
                return bitmapImageOriginal;
            }

            // or fetch from web and cache
            if (requestStream != null)
                requestStream.Dispose();
            try
            {
                requestStream = await WebRequestExtensions.DoGet(new Uri(data.ThumbnailUrl));
                // The stream is first copied into the file cache and then read again by GetBytes,
                // which relies on GetBytes rewinding it.
                _fileSystemCache.Put(Thumb, data.Url, stream => requestStream.CopyTo(stream), String.Empty);
                thumbCache = GetBytes(requestStream);
                var bitmapImage = CreateBitmapImage(bitmapImageOpened, bitmapImageFailed, thumbCache);
                _thumbnailMemoryCache.AddToCache(data.Url, thumbCache);
                return bitmapImage;
            }
            catch
            {
            }
            finally
            {
                // The finally block disposes the downloaded stream on both success and failure.
                if (requestStream != null)
                    requestStream.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Reads the whole stream from its start in 16 KB chunks; for example, a 40 KB stream takes
        /// three reads of 16, 16 and 8 KB.
        /// </summary>
        public static byte[] GetBytes(Stream input)
        {
            // Rewinding requires a seekable stream and makes the result independent of earlier
            // reads.
            input.Position = 0;
            byte[] buffer = new byte[16*1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        private static BitmapImage CreateBitmapImage(
            EventHandler<RoutedEventArgs> bitmapImageOpened,
            EventHandler<ExceptionRoutedEventArgs> bitmapImageFailed,
            byte[] thumbCache)
        {
            var bitmapImageOriginal = new BitmapImage();
            bitmapImageOriginal.ImageOpened += bitmapImageOpened;
            bitmapImageOriginal.ImageFailed += bitmapImageFailed;
            bitmapImageOriginal.SetSource(new MemoryStream(thumbCache));
            return bitmapImageOriginal;
        }

        #region Memory cache

        /// <summary>
        /// A string-keyed cache whose Get returns default(T) on a miss, so a stored null looks the
        /// same as a missing entry.
        /// </summary>
        class MemoryCache<T>
        {
            private Dictionary<String, T> _cache = new Dictionary<string, T>();
            private int _maxSize;

            public MemoryCache(int maxSize = int.MaxValue)
            {
                _maxSize = maxSize;
            }

            public void AddToCache(String key, T t)
            {
                // Replacing an existing key never triggers eviction.
                if (_cache.ContainsKey(key))
                {
                    _cache[key] = t;
                    return;
                }
                // When the cache is full, it removes the key the dictionary enumerates first. With
                // a limit of 20, the 21st distinct URL removes one entry and the count stays at
                // 20.
                if (_cache.Values.Count == _maxSize)
                {
                    _cache.Remove(_cache.Keys.ElementAt(0));
                }
                _cache.Add(key, t);
            }

            public T Get(String key)
            {
                return _cache.ContainsKey(key) ? _cache[key] : default(T);
            }
        }

        #endregion
    }
}
