/*
 * Uploads, replaces and deletes shared prototype projects on a remote share service, and attaches
 * asset and thumbnail files to an existing share. Each public operation checks its arguments and
 * the 6 MB payload limit, builds a target URI under the shares base address, and sends the body
 * through either DoFormPost (URL-encoded pairs) or DoMultiPartPost (multipart/form-data with file
 * parts). Both senders return the raw response stream, which callers read as text to get a new
 * share id or a true/false result. Failures are logged at debug level and rethrown unchanged.
 * Streams handed to the multipart sender are disposed after being copied into the request.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views.Editors;
using Infragistics.Models.Data;
using Infragistics.UX.Logging;


namespace Infragistics.Prototypes.Services.Share.LegacyVersion
{
    public class LegacyShareClient : ILegacyShareClient
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(LegacyShareClient));
        /// <summary>
        /// Equals 6 × 1024 × 1024 bytes and is checked against the project zip, asset and thumbnail
        /// payloads before any request is made.
        /// </summary>
        private const int MaxRequestLength = 6291456;       // 6291456 ~= 6 MB

        private readonly Uri _shareUrl;
        private readonly Uri _sharesUrl;
        private readonly Uri _sharesSecureUrl;
        private readonly bool _useHttps;

        public LegacyShareClient(Uri sharesUrl, Uri shareUrl, bool useHttps)
        {
            _useHttps = useHttps;
            _sharesUrl = sharesUrl;
            // Swaps the scheme by plain text replacement, so an address that already starts with
            // "https:" stays unchanged because it holds no "http:" substring; a null sharesUrl
            // throws here.
            _sharesSecureUrl = new Uri(sharesUrl.AbsoluteUri.Replace("http:", "https:"));
            _shareUrl = shareUrl;
        }

        /// <summary>
        /// Relative paths are resolved against this base with standard URI rules, so it must end in
        /// "/" for a share id to be appended rather than replace the last path segment.
        /// </summary>
        private Uri SecureBaseUri
        {
            get { return _useHttps ? _sharesSecureUrl : _sharesUrl; }
        }

        public async Task<ShareResult> ReplaceShare(string shareId, ILegacyShareProjectContent projectContent, string shareKey, string password, ShareOptions options)
        {
            DataContract.NotNullOrEmpty(shareId, "shareId");
            DataContract.NotNull(projectContent, "projectContent");

            // The share id is used as given here, without the per-segment escaping that AddAsset
            // and AddThumbnail apply.
            Uri uri = new Uri(this.SecureBaseUri, shareId);

            Stream stream = null;

            try
            {
                stream = projectContent.GetProjectZipStream();
                // Reading Length requires the returned stream to be seekable; the limit is
                // enforced locally so oversized projects fail before any network traffic.
                if (stream.Length > MaxRequestLength)
                {
                    throw ShareOperationException<ShareError>.Share("Project max request length exceeded.", ShareError.ProjectMaxRequestLengthExceeded);
                }

                Dictionary<string, object> data = new Dictionary<string, object>
                {
                    { "shareKey", shareKey },
                    { "password", password },
                    { "project", new FileEntry { FileName = "project", Stream = stream } }
                };

                var response = await this.DoMultiPartPost(data, uri, "PUT");
                string responseText = await response.ReadAllText();

                // The service's trimmed response body is taken as the share id, so the returned
                // result reflects what the server reports rather than the id passed in.
                shareId = responseText.Trim();
                Uri publicUri = this.GetPublicShareUri(shareId, options);

                return new ShareResult(shareId, publicUri);
            }
            catch (Exception ex)
            {
                _Log.Debug(ex, "Replace share failed.");
                // Bare throw keeps the original stack trace after logging.
                throw;
            }
            finally
            {
                // The stream is disposed here as well as inside DoMultiPartPost, so it is released
                // even when the size check or the request throws before the copy.
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        public async Task<bool> DeleteShare(string shareId, string shareKey)
        {
            DataContract.NotNullOrEmpty(shareId, "shareId");

            Uri uri = new Uri(this.SecureBaseUri, shareId);

            try
            {
                var data = new Dictionary<string, string>
                {
                    { "shareKey", shareKey }
                };

                var response = await this.DoFormPost(data, uri, "DELETE");
                string responseText = await response.ReadAllText();

                // Matching is exact and case-sensitive with no trimming, so a body such as
                // "true\n" falls through to the bad response exception.
                if (responseText == "true")
                {
                    return true;
                }

                if (responseText == "false")
                {
                    return false;
                }

                // This exception is thrown inside the try, so it is also logged by the catch below
                // before propagating.
                throw new ShareServiceException("Bad response", ShareServiceResult.BadResponse);
            }
            catch (Exception ex)
            {
                _Log.Debug(ex, "Delete share failed.");
                throw;
            }

        }

        public async Task AddAsset(string shareId, string assetName, byte[] data)
        {
            DataContract.NotNullOrEmpty(shareId, "shareId");
            DataContract.NotNullOrEmpty(assetName, "assetName");
            DataContract.NotNull(data, "data");

            // The size check runs before the MemoryStream is created, so an oversized asset
            // allocates nothing and reports the asset name in the exception.
            if (data.Length > MaxRequestLength)
            {
                throw new ShareAssetException(assetName);
            }

            // Each path segment is escaped separately, so "img/a b.png" becomes "img/a%20b.png"
            // and keeps its folder structure on the server.
            var escapedPath = string.Format("{0}/assets/{1}", this.EncodeUriPath(shareId), this.EncodeUriPath(assetName));
            Uri uri = new Uri(this.SecureBaseUri, escapedPath);
            MemoryStream stream = new MemoryStream(data);

            try
            {
                Dictionary<string, object> uploadData = new Dictionary<string, object>
                {
                    { "file", new FileEntry { FileName = assetName, Stream = stream }}
                };

                var response = await this.DoMultiPartPost(uploadData, uri, "PUT");
                await response.ReadAllText();
            }
            catch (Exception ex)
            {
                _Log.Debug(ex, "Add asset failed.");
                throw;
            }
            finally
            {
                stream.Dispose();
            }
        }

        public async Task AddThumbnail(string shareId, string screenPath, string fileName, byte[] data)
        {
            DataContract.NotNullOrEmpty(shareId, "shareId");
            // Only null is rejected, so an empty screen path is allowed; with id "abc" and file
            // "x.png" it yields "abc/thumbs//x.png".
            DataContract.NotNull(screenPath, "screenPath");
            DataContract.NotNullOrEmpty(fileName, "fileName");
            DataContract.NotNull(data, "data");

            if (data == null || data.Length > MaxRequestLength)
            {
                throw ShareOperationException<ShareError>.Share("Project max request length exceeded.", ShareError.ProjectMaxRequestLengthExceeded);
            }

            var escapedPath = string.Format("{0}/thumbs/{1}/{2}", this.EncodeUriPath(shareId), this.EncodeUriPath(screenPath), this.EncodeUriPath(fileName));
            Uri uri = new Uri(this.SecureBaseUri, escapedPath);
            MemoryStream stream = new MemoryStream(data);

            try
            {
                Dictionary<string, object> uploadData = new Dictionary<string, object>
                {
                    { "file", new FileEntry { FileName = fileName, Stream = stream }}
                };

                var response = await this.DoMultiPartPost(uploadData, uri, "PUT");
                await response.ReadAllText();
            }
            catch (Exception ex)
            {
                _Log.Debug(ex, "Add thumbnail failed.");
                throw;
            }
            finally
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Appends the escaped share id plus the query string from BuildOptions to the public share
        /// address.
        /// </summary>
        private Uri GetPublicShareUri(string shareId, ShareOptions options)
        {
            return _shareUrl.Combine(Uri.EscapeDataString(shareId) + this.BuildOptions(options));
        }

        /// <summary>
        /// Splitting on '/' and rejoining keeps slashes as path separators while every other
        /// reserved character inside a segment is percent-encoded.
        /// </summary>
        private string EncodeUriPath(string path)
        {
            string separator = "/";

            string[] segments = path.Split(new[] { '/' });
            return string.Join(separator, segments.Select(s => Uri.EscapeDataString(s)));
        }

        /// <summary>
        /// Builds "?a&amp;b&amp;" and then drops the last character, so ShowAnnotations false with
        /// EnableCodeGen true gives "?notes=0&amp;code=1", and options with annotations shown and
        /// no flags set reduce "?" to an empty string; null options also give an empty string.
        /// </summary>
        private string BuildOptions(ShareOptions options)
        {
            StringBuilder builder = new StringBuilder();

            if (options != null)
            {
                builder.Append('?');

                if (!options.ShowAnnotations)
                {
                    builder.Append("notes=0&");
                }

                if (options.HighlightInteractions)
                {
                    builder.Append("highlight=1&");
                }

                if (options.EnableCodeGen)
                {
                    builder.Append("code=1&");
                }

                builder.Length -= 1;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Writes each pair as escaped key=value joined by '&amp;'; a null value is sent as "key="
        /// with nothing after the equals sign.
        /// </summary>
        private async Task<Stream> DoFormPost(Dictionary<string, string> data, Uri uri, string method = "POST")
        {
            var request = this.CreateRequest(uri);
            request.Method = method;
            request.ContentType = "application/x-www-form-urlencoded";
            request.AllowWriteStreamBuffering = true;

            using (var stream = await request.GetRequestStreamAsync())
            {
                // UTF8Encoding(false) omits the byte order mark, which would otherwise corrupt the
                // first key of the body.
                StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));

                bool first = true;
                foreach (var kvp in data)
                {
                    if (!first)
                    {
                        writer.Write('&');
                    }

                    first = false;

                    writer.Write(Uri.EscapeDataString(kvp.Key));
                    writer.Write('=');
                    writer.Write(kvp.Value == null ? string.Empty : Uri.EscapeDataString(kvp.Value));
                }

                // The writer is never disposed, so this flush is what pushes the buffered text
                // into the request stream before the using block closes it.
                writer.Flush();
            }

            var response = await request.GetReponseAsync();
            return response.GetResponseStream();
        }

        private async Task<Stream> DoMultiPartPost(Dictionary<string, object> data, Uri uri, string method = "POST")
        {
            var request = this.CreateRequest(uri);
            request.Method = method;

            // The "N" format yields 32 hex digits with no dashes, making it unlikely to collide
            // with any bytes in the parts.
            string boundary = Guid.NewGuid().ToString("N");
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.AllowWriteStreamBuffering = true;

            using (var stream = await request.GetRequestStreamAsync())
            {
                StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
                foreach (var pair in data)
                {
                    string key = pair.Key;
                    object value = pair.Value;

                    // Null values are left out of the body entirely instead of being sent as empty
                    // parts.
                    if (value == null)
                    {
                        continue;
                    }

                    writer.Write("--");
                    writer.Write(boundary);
                    writer.Write("\r\n");

                    var file = value as FileEntry;
                    if (file != null)
                    {
                        writer.Write("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n", Uri.EscapeDataString(key), Uri.EscapeDataString(file.FileName));
                        writer.Write("Content-Type: application/octet-stream\r\n");
                        writer.Write("Content-Transfer-Encoding: binary\r\n");
                        // The header reports the stream's full length, while the copy below starts
                        // at the stream's current position.
                        writer.Write("Content-Length: {0}\r\n", file.Stream.Length);
                        writer.Write("\r\n");
                        // Headers sit in the writer's buffer until flushed; without this flush
                        // they would reach the request after the raw file bytes written directly
                        // to BaseStream.
                        writer.Flush();

                        // Disposes the caller's stream once its bytes are copied, so a FileEntry
                        // stream cannot be reused after the request.
                        using (var fileStream = file.Stream)
                        {
                            await fileStream.CopyToAsync(writer.BaseStream);
                        }

                        writer.Write("\r\n");
                    }
                    else
                    {
                        writer.Write("Content-Disposition: form-data; name=\"{0}\"\r\n", Uri.EscapeDataString(key));
                        writer.Write("Content-Type: text/plain;charset=UTF-8\r\n");
                        writer.Write("\r\n");
                        // Non-file values are written with their ToString formatting, followed by
                        // the part terminator.
                        writer.Write("{0}\r\n", value);
                    }
                }

                // The closing delimiter "--boundary--" tells the server that no more parts follow.
                writer.Write("--");
                writer.Write(boundary);
                writer.Write("--\r\n");

                writer.Flush();
                stream.Close();
            }

            var response = await request.GetReponseAsync();
            return response.GetResponseStream();
        }

        private HttpWebRequest CreateRequest(Uri uri)
        {
            // Uses the client HTTP stack rather than the browser stack, which is what allows the
            // PUT and DELETE methods used by the public operations.
            return (HttpWebRequest)System.Net.Browser.WebRequestCreator.ClientHttp.Create(uri);
        }

        /// <summary>
        /// Marks a dictionary value as a file part so DoMultiPartPost writes filename and binary
        /// headers and streams its content instead of formatting it as text.
        /// </summary>
        private class FileEntry
        {
            public Stream Stream { get; set; }
            public string FileName { get; set; }
        }
    }
}
