namespace Infragistics.Prototypes.Services.Share
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Class in charge of the comunication to our sharing-remote-services
    /// Use of this class from client applications is discouraged
    /// Can be thought of as an internal implementation detail
    /// </summary> 
    public class ShareClient : IShareRemoteClient, IShareClient
    {
        #region [Constants]

        /// <summary>
        /// Common path of the sharing web service
        /// </summary>
        public const string ShareClientCommonPath = "prototype";

        #endregion

        #region Fields

        private readonly string _serviceBaseUrl;
        private readonly string _serviceBaseSecureUrl;

        private readonly bool _useHttps;

        private readonly ShareOptions _options;

        #endregion
        #region Initialize

        /// <summary>
        /// Initialize a new instance
        /// </summary>
        /// <param name="serviceUrl">The remote service url</param>
        /// <param name="useHttps">Indicates if will use https</param>
        /// <param name="options">Sharing options</param>
        public ShareClient(string serviceUrl, bool useHttps, ShareOptions options)
        {
            this._options = options;
            this._useHttps = useHttps;
            this._serviceBaseUrl = serviceUrl;
            this._serviceBaseSecureUrl = serviceUrl.Replace("http:", "https:");
        }
        #endregion

        #region Non-Public Properties

        #region [Private] SecureBaseUri
        /// <summary>
        /// Gets the secure base uri
        /// </summary>
        private string SecureBaseUri
        {
            // Calls that send a password or target a secured share go through here, so they use
            // the https address only when the client was created with useHttps.
            get
            {
                if (this._useHttps)
                {
                    return this._serviceBaseSecureUrl;
                }

                return this._serviceBaseUrl;
            }
        }

        #endregion
        #endregion

        #region Methods

        #region [Public] CreateShare
        /// <summary>
        /// Creates a new share
        /// </summary>
        /// <param name="projectContent">project content to share</param>
        /// <param name="callback">Callback with the created ID</param> 
        public void CreateShare(IShareProjectContent projectContent, Action<string> callback, Action<ShareServiceResult> errCallback)
        {
            Uri sharingUri = new Uri(this._serviceBaseUrl + "?m=CreateShare");

            this.DoPost(projectContent.GetProjectZipStream(), sharingUri, (s) =>
            { 
                // The body of the response is the id of the new share.
                callback(ReadResponseString(s)); 
            }, errCallback);
        }

        /// <summary>
        /// Creates a new share
        /// </summary>
        /// <param name="password">password</param> 
        public void CreateSecureShare(string password, Action<string> callback, Action<ShareServiceResult> errCallback)
        {
            Uri sharingUri = new Uri(this.SecureBaseUri + "?m=CreateSecureShare");

            this.DoPost(password, sharingUri, (s) =>
            { 
                callback(ReadResponseString(s));

            }, errCallback);
        }
        #endregion

        #region [Public] AddProject
        /// <summary>
        /// Adds a specific project to a share
        /// </summary>
        /// <param name="shareId">Id of the share</param>
        /// <param name="projectContent">project content</param>
        public void AddProject(string shareId, IShareProjectContent projectContent, Action callback, Action<ShareServiceResult> errCallback)
        { 
            Uri sharingUri = new Uri(this.SecureBaseUri + "?m=AddProject&id=" + shareId); 

            this.DoPost(projectContent.GetProjectZipStream(), sharingUri, (s) =>
            {
                s.Close();
                callback();

            }, errCallback);
        }
        #endregion

        #region [Public] AddAsset
        /// <summary>
        /// Adds an asset to a specific share
        /// </summary>
        /// <param name="shareId">Id of the share</param>
        /// <param name="assetName">Name of the asset</param>
        /// <param name="asset">The asset</param>
        public void AddAsset(string shareId, string assetName, byte[] asset, Action callback, Action<ShareServiceResult> errCallback)
        {
            Uri sharingUri = new Uri(this._serviceBaseUrl + "?m=AddAsset&id=" + shareId + "&name=" + assetName);

            this.DoPost(asset, sharingUri, (s) =>
            {
                s.Close();
                callback();
            }, errCallback);
        }
        #endregion

        #region [Public] CloseShare
        /// <summary>
        /// Closes a specific share
        /// </summary>
        /// <param name="shareId"></param>
        public void CloseShare(string shareId)
        {
            //NOT SUPPORTED FOR NOW
        }
        #endregion

        #region [Public] GetProject
        /// <summary>
        /// Gets a shared project
        /// </summary>
        /// <param name="shareId"></param>
        public void GetProject(string shareId, Action<Stream> callback, Action<ShareServiceResult> errCallback)
        {
            Uri sharingUri = new Uri(this._serviceBaseUrl + "?m=Get&id=" + shareId); 

            // The request body is empty; the share id travels only in the query string.
            this.DoPost(string.Empty, sharingUri, (s) =>
            {
                // A null or empty response means the share couldn't be served, and it is reported
                // as Forbidden rather than passed on.
                this.CheckForbiddenAnswer(s, callback, errCallback);
                
            }, errCallback);
        }

        public void GetProject(string shareId, string password, Action<Stream> callback, Action<ShareServiceResult> errCallback)
        {
            Uri sharingUri = new Uri(this.SecureBaseUri + "?m=GetSecure&id=" + shareId);

            this.DoPost(password, sharingUri, (s) =>
            {
                this.CheckForbiddenAnswer(s, callback, errCallback);

            }, errCallback);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1055:UriReturnValuesShouldNotBeStrings")]
        public Uri GetServerShareUri(string shareId)
        {
            return UriExtensions.ServerRoot.Combine("SharedProjects/" + shareId);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1055:UriReturnValuesShouldNotBeStrings")]
        public Uri GetPublicShareUri(string shareId)
        {
            // Unlike the server URI, the public link carries the viewing options as query
            // parameters.
            return UriExtensions.ServerRoot.Combine(ShareClientCommonPath + "/" + shareId + this.BuildOptions());
        }

        private string BuildOptions()
        {
            var builder = new StringBuilder();
            builder.Append('?');

            if (!this._options.ShowAnnotations)
            {
                builder.Append("notes=0&");
            }
            if (this._options.HighlightInteractions)
            {
                builder.Append("highlight=1&");
            }
            if (this._options.EnableCodeGen)
            {
                builder.Append("code=1&");
            }
            // Drops the last character. That is the trailing '&' when options were added, or the
            // lone '?' when none were. Example: annotations hidden and highlighting on gives
            // "?notes=0&highlight=1"; the defaults give "".
            builder.Length -= 1;

            return builder.ToString();
        }

        #endregion

        #region [Private] DoPost - byte array, string and stream
        /// <summary>
        /// Does a HTTP-Post action writing file content to remote server
        /// </summary>
        /// <param name="content">Content to write</param>
        /// <param name="uri">Uri of the web service</param> 
        /// <param name="callback">Callback action to write stream</param>
        private void DoPost(Stream content, Uri uri, Action<Stream> callback, Action<ShareServiceResult> errCallback)
        {
            // The request stream is closed inside writeBody, because HttpWebRequest won't return a
            // response until the request stream is closed.
            Action<Stream> writeBody = (s) =>
                {
                    content.CopyTo(s);

                    s.Flush();
                    s.Close();
                };

            this.DoPost(writeBody, uri, callback, errCallback);
        }

        /// <summary>
        /// Does a HTTP-Post action writing file content to remote server
        /// </summary>
        /// <param name="content">Byte array to write</param>
        /// <param name="uri">Uri of the web service</param> 
        /// <param name="callback">Callback action to write stream</param>
        private void DoPost(byte[] content, Uri uri, Action<Stream> callback, Action<ShareServiceResult> errCallback)
        {
            Action<Stream> writeBody = (s) =>
                {
                    s.Write(content, 0, content.Length);
                    s.Flush();
                    s.Close();
                };

            this.DoPost(writeBody, uri, callback, errCallback);
        }

        /// <summary>
        /// Does a HTTP-Post action writing file content to remote server
        /// </summary>
        /// <param name="content">Content to write in a string</param>
        /// <param name="uri">Uri of the web service</param> 
        /// <param name="callback">Callback action to write stream</param>
        private void DoPost(string content, Uri uri, Action<Stream> callback, Action<ShareServiceResult> errCallback)
        {
            Action<Stream> writeBody = s =>
                {
                    // Disposing the writer also closes the request stream, which the response step
                    // needs.
                    using (var sw = new StreamWriter(s))
                    {
                        sw.Write(content);
                        sw.Flush();
                    }
                };

            this.DoPost(writeBody, uri, callback, errCallback);
        }
        #endregion

        #region [Private] CheckForbiddenAnswer
        /// <summary>
        /// Checks for forbidden answer and resume action
        /// </summary>
        /// <param name="stream">Stream from web service result</param>
        /// <param name="callback">Callback to complete action</param>
        private void CheckForbiddenAnswer(Stream stream, Action<Stream> callback, Action<ShareServiceResult> errCallback)
        {
            // Must be a null stream from web service response
            // Or a Stream with emmpty length data
            if (stream == null || stream.Length == 0)
            {
                errCallback(ShareServiceResult.Forbidden);
            }
            else
            {
                // Only if is all right invoke callback
                callback(stream);
            }
        }
        #endregion

        #region [Private] DoPost
        /// <summary>
        /// Does a post in an asyn manner with callback to write with given stream 
        /// a specific buffer 
        /// </summary>
        /// <param name="writeBody">Action callback to write body</param>
        /// <param name="uri">Uri of the service</param> 
        /// <param name="callback">Callback to execute after the process</param>
        private void DoPost(Action<Stream> writeBody, Uri uri, Action<Stream> callback, Action<ShareServiceResult> errCallback)
        {
            // Every call is a POST with a query string naming the method. The result arrives on a
            // callback that may not run on the UI thread.
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "POST";

            request.ContentType = "application/x-www-form-urlencoded";
            request.AllowWriteStreamBuffering = true;

            request.BeginGetRequestStream(x =>
                {
                    // The body is fully written and the stream closed before the response is
                    // requested. A failure here is reported as ShareServiceResult.Unknown.
                    try
                    {
                        writeBody(request.EndGetRequestStream(x));
                    }
                    catch (Exception)
                    {
                        errCallback(ShareServiceResult.Unknown);
                        return;
                    }

                    request.BeginGetResponse(y =>
                        {
                            // The try also covers the success callback, so an exception thrown
                            // inside callback is reported as ShareServiceResult.Unknown as well.
                            // Each request ends in callback or errCallback, but a callback that
                            // throws leads to both being called.
                            try
                            {
                                var response = request.EndGetResponse(y);
                                callback(response.GetResponseStream());
                            }
                            catch (Exception)
                            {
                                errCallback(ShareServiceResult.Unknown);
                            }
                        },
                        request);
                },
                request);
        }
        #endregion

        #region [Private] ReadResponseString
        /// <summary>
        /// Reads the whole response as a string
        /// </summary>
        /// <param name="response">Stream from request/response process</param>
        /// <returns>String with the content of the response</returns>
        private static string ReadResponseString(Stream response)
        {
            // Disposing the reader also disposes the response stream, so that stream can't be used
            // after this call.
            using (var respStreamReader = new StreamReader(response))
            {
                return respStreamReader.ReadToEnd();
            }
        }
        #endregion

        #endregion
    }
}
