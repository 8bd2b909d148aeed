/*
 * Talks to a sharing server over HTTP for one user: signing in, uploading a project as a new or
 * replacement share, listing, claiming and deleting shares, and reading tags, user info and raw
 * resources. Simple calls go through DoJSONGet or DoJSONRequest, which attach the bearer token and
 * deserialize a StatusReply through GetReply, which also records the server's request id. Uploads
 * build the whole multipart body in memory and stream it to the server on a pool thread while
 * reporting progress. They then read either a single body or a multipart/mixed stream whose
 * progress parts are posted back to the caller's synchronization context. HTTP failures go through
 * TryExctractError, which maps selected status codes to typed errors and signs the user out on
 * 401.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Browser;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Google.WebAnalytics;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Services.Share.Protocol;
using Infragistics.UX.Logging;
using Microsoft.WebAnalytics;

namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Holds one user's credentials for its lifetime. The username, token and version given to the
    /// constructor are read by the requests built here, and the sign-out callback is invoked from
    /// TryExctractError whenever a failed call returns 401.
    /// </summary>
    public class ShareClient : IShareRemoteClient
    {
        /// <summary>
        /// Upper bound, in bytes, on the fully buffered multipart body. DoMultiPartPost compares it
        /// with the in-memory body length and throws ProjectMaxRequestLengthExceeded before any
        /// request is opened.
        /// </summary>
        const int MaxRequestLength = 104857600;
        /// <summary>
        /// Response header copied into StatusReply.RequestId and read in TryExctractError, so
        /// exceptions can carry the server-side id of a failed call.
        /// </summary>
        const string RequestIdHeaderName = "X-Indigo-Req-ID";

        /// <summary>
        /// Static so the nested Uploads and PostRequestInfo classes can log without a reference to
        /// the client.
        /// </summary>
        static ILog _Log = LogFactory.GetLogger(typeof(ShareClient));

        readonly ShareServerConfig _shareServerConfig;
        readonly string _username;
        readonly string _authorizationToken;
        /// <summary>
        /// Invoked from TryExctractError when a call fails with 401, before the Unauthorized
        /// exception is thrown.
        /// </summary>
        readonly Action _signOut;
        
        /// <summary>
        /// Copied into the version field of each create or replace request built by BuildRequest.
        /// </summary>
        readonly string _indigoVersion;

        /// <summary>
        /// No arguments are checked here. A null or empty username makes the user-scoped queries
        /// return empty results and leaves the share Owner unset, and an empty token means no
        /// Authorization header is sent.
        /// </summary>
        public ShareClient(ShareServerConfig shareServerConfig, string authorizationToken, string username, Action signOut, string indigoVersion)
        {
            _shareServerConfig = shareServerConfig;
            _username = username;
            _authorizationToken = authorizationToken;
            _signOut = signOut;
            _indigoVersion = indigoVersion;
        }

        /// <summary>
        /// Fetches a raw resource with the bearer token. A non-empty password travels as a cookie
        /// scoped to the requested location. The caller receives the response stream and must
        /// dispose it; HTTP errors surface as WebException without mapping.
        /// </summary>
        public async Task<Stream> GetResource(Uri location, string password)
        {
            var request = CreateRequest(location);
            request.Method = "GET";
            SetJWTToken(request);
            if(!string.IsNullOrEmpty(password))
            {
                // A fresh container per request, so the password cookie is sent only with this
                // call.
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(location, new Cookie("shareAuth", password));
            }

            var response = await request.GetReponseAsync();
            return response.GetResponseStream();
        }
        /// <summary>
        /// Posts the credentials as JSON. A reply with a non-OK status yields an unsuccessful
        /// result instead of throwing. The catch chain is shared by most calls here: a status
        /// mapped by TryExctractError gives a typed error, an unmapped failure that still carried a
        /// request id gives Unknown with that id, and anything else rethrows the original
        /// WebException.
        /// </summary>
        public async Task<ISignInResult> SignIn(string username, string password)
        {
            DataContract.NotNull(username, "username");
            DataContract.NotNull(password, "password");

            var uri = _shareServerConfig.GetSignIn();
            try
            {
                var reply = await DoJSONRequest<SignInRequest, SignInReply>(
                        new SignInRequest { Username = username, Password = password },
                        uri);

                // On success the username comes from the server's profile rather than the
                // argument, so callers get the name the server reports.
                return reply.Status == ShareStatus.OK
                    ? (ISignInResult)new SignInResult { Success = true, Username = reply.Data.Profile.Username, Token = reply.Data.Token }
                    : new SignInResult { Success = false };
            }
            catch(WebException e)
            {
                ShareGeneralError error;
                string requestId;
                if(TryExctractError(e, out error, out requestId))
                    throw ShareOperationException<ShareGeneralError>.SignIn("Error on sign in.", e, error, requestId);
                else if(requestId != null)
                    throw ShareOperationException<ShareGeneralError>.SignIn("Unkown error on sign.", e, ShareGeneralError.Unknown, requestId);
                else
                    throw;
            }
        }
        /// <summary>
        /// Uploads a new share with POST to the shares collection; upload, progress and error
        /// handling live in SubmitShare.
        /// </summary>
        public Task<ShareResult> CreateShare(IShareProjectContent projectContent, string shareKey, Share share, DiscreteStageProgressTracker<SharingStage> progress, CancellationToken token = default(CancellationToken))
        {
            DataContract.NotNull(projectContent, "projectContent");

            var uri = _shareServerConfig.GetShares();
            return SubmitShare(uri, "POST", projectContent, shareKey, share, progress, token);
        }
        /// <summary>
        /// Same as CreateShare but sends PUT to the existing share's address, so the server
        /// replaces that share.
        /// </summary>
        public Task<ShareResult> ReplaceShare(string shareId, IShareProjectContent projectContent, string shareKey, Share share, DiscreteStageProgressTracker<SharingStage> progress, CancellationToken token = default(CancellationToken))
        {
            DataContract.NotNullOrEmpty(shareId, "shareId");
            DataContract.NotNull(projectContent, "projectContent");

            var uri = _shareServerConfig.GetShare(shareId);
            return SubmitShare(uri, "PUT", projectContent, shareKey, share, progress, token);
        }
        /// <summary>
        /// Without a username there is no user-scoped address, so an empty array is returned
        /// without any request. The filter keeps only screenpart libraries from the combined list
        /// of the user's shares and favorites.
        /// </summary>
        public async Task<IEnumerable<IRemoteShare>> GetUserSharedLibrariesAndFavorites()
        {
            if(string.IsNullOrEmpty(_username))
                return new RemoteShare[0];

            var uri = _shareServerConfig.GetUserSharesAndFavorites(_username);

            return await GetSharesInternal(uri, share => share.Kind == Kind.ScreenpartLibrary);
        }
        /// <summary>
        /// Returns an empty array when no username is set; otherwise the server's list is narrowed
        /// by IsInUserShares.
        /// </summary>
        public async Task<IEnumerable<IRemoteShare>> GetUserShares()
        {
            if(string.IsNullOrEmpty(_username))
                return new RemoteShare[0];

            var uri = _shareServerConfig.GetUserShares(_username);

            return await GetSharesInternal(uri, IsInUserShares);
        }

        /// <summary>
        /// Reads the whole shares collection and keeps only screenpart libraries; it needs no
        /// username.
        /// </summary>
        public async Task<IEnumerable<IRemoteShare>> GetAllScreenpartLibraryCommunityShares()
        {
            var uri = _shareServerConfig.GetShares();
            return await GetSharesInternal(uri, share => share.Kind == Kind.ScreenpartLibrary);
        }

        /// <summary>
        /// Failures of any kind, including unparsable replies, are logged at debug level and turned
        /// into an empty list, and a non-OK status also yields the empty list, so callers get no
        /// exception from the request itself.
        /// </summary>
        public async Task<IEnumerable<string>> GetCommunityTags()
        {
            var uri = _shareServerConfig.GetCommunityTags();
            try
            {
                var reply = await DoJSONGet<TagsCountReply>(uri);

                // Only the tag names are returned; the counts in the reply are dropped. The
                // projection is lazy and runs when the caller enumerates.
                if(reply.Status == ShareStatus.OK)
                    return reply.Data.Tags.Select(x => x.Tag);

            }
            catch(Exception e)
            {
                _Log.Debug("Getting public tags faled", e);
            }
            return new string[0];
        }

        /// <summary>
        /// Same fallback as GetCommunityTags, plus an early empty result when no username is set.
        /// </summary>
        public async Task<IEnumerable<string>> GetUserTags()
        {
            if(string.IsNullOrEmpty(_username))
                return new string[0];

            var uri = _shareServerConfig.GetUserTags(_username);
            try
            {
                var reply = await DoJSONGet<TagsReply>(uri);

                if(reply.Status == ShareStatus.OK)
                    return reply.Data.Tags;

            }
            catch(Exception e)
            {
                _Log.Debug("Getting share tags faled", e);
            }
            return new string[0];
        }

        /// <summary>
        /// Returns null instead of throwing for a non-OK status or any failure, including a reply
        /// without a social profile.
        /// </summary>
        public async Task<IUserInfo> GetUserInfo(string userName)
        {
            var uri = _shareServerConfig.GetUserInfo(userName);
            try
            {
                var reply = await DoJSONGet<Protocol.UserInfo>(uri);

                // AvatarUrl is null when the avatar type is initials or no URL was sent; otherwise
                // the avatar path is joined to ShareServerUrl through Combine.
                if(reply.Status == ShareStatus.OK)
                    return new UserInfo { UserName = reply.Data.Username, AvatarUrl = reply.Data.SocialProfile.AvatarType == "initials" ? null : string.IsNullOrEmpty(reply.Data.SocialProfile.AvatarUrl) ? null : _shareServerConfig.ShareServerUrl.Combine(reply.Data.SocialProfile.AvatarUrl), DisplayName = reply.Data.DisplayName };
            }
            catch(Exception e)
            {
                _Log.Debug("Getting share tags faled", e);
            }
            return null;
        }

        /// <summary>
        /// Shared by the three list queries: fetches the shares reply, filters it with the caller's
        /// condition and maps each protocol share to a RemoteShare. Where and Select are lazy, so
        /// the filter and the mapping, including DateTime.Parse of VersionCreatedAt, run when the
        /// caller enumerates the result, outside this try block.
        /// </summary>
        async Task<IEnumerable<IRemoteShare>> GetSharesInternal(Uri uri, Func<Protocol.Share, bool> condition)
        {
            try
            {
                var reply = await DoJSONGet<SharesReply>(uri);

                // IsPublic is true only for Public visibility; Kind goes through MapKind, so
                // unrecognized kinds become Prototype.
                if(reply.Status == ShareStatus.OK)
                    return reply.Data.Shares
                        .Where(condition)
                        .Select(share => new RemoteShare 
                        {
                            Id = share.ShareId,
                            Title = share.Title,
                            Description = share.Description,
                            Tags = share.Tags,
                            IsPublic = share.Visibility == Visibility.Public,
                            Kind = MapKind(share.Kind),
                            Password = share.Password,
                            OwnerUsername = share.Owner.Username,
                            LastSharedOn = DateTime.Parse(share.VersionCreatedAt),
                            ProjectId = share.ProjectId,
                            DesignCount = share.DesignCount
                        });

                // The server did not responde with an error code, but it returned a non-ok status code.
                _Log.Warn("Response has a non zero status code {0}", reply.Status);
                // Thrown inside the try but not a WebException, so it bypasses the catch below and
                // reaches the caller with the request id recorded by GetReply.
                throw ShareOperationException<ShareGeneralError>.Query("Response has a non zero status code.", ShareGeneralError.Unknown, reply.RequestId);
            }
            catch(WebException e)
            {
                ShareGeneralError error;
                string requestId;
                if(TryExctractError(e, out error, out requestId))
                    throw ShareOperationException<ShareGeneralError>.Query("Error getting shares.", e, error, requestId);
                else if(requestId != null)
                    throw ShareOperationException<ShareGeneralError>.Query("Unkown error when getting shares.", e, ShareGeneralError.Unknown, requestId);
                else
                    throw;
            }
        }
        /// <summary>
        /// Asks the server to attach an existing share to the current user. The share key is
        /// required; the password and project id are sent as given, even when null.
        /// </summary>
        public async Task<string> ClaimShare(string shareId, string shareKey, string sharePassword, string projectId)
        {
            DataContract.NotNullOrEmpty(shareId, "shareId");
            DataContract.NotNullOrEmpty(shareKey, "shareKey");

            var uri = _shareServerConfig.GetClaimShare(shareId);

            try
            {
                var reply = await DoJSONRequest<ClaimShareRequest, ClaimShareReply>(
                        new ClaimShareRequest 
                        {
                            Owner = _username,
                            ShareKey = shareKey,
                            ProjectId = projectId,
                            Password = sharePassword
                        },
                        uri);

                // OK returns the id from the reply. AlreadyExists is treated as success and
                // returns the caller's own shareId. Forbidden means another user holds the share
                // and raises a ClaimError exception. Any other status raises a general Unknown
                // error.
                if(reply.Status == ShareStatus.OK)
                    return reply.Data.ShareId;

                else if(reply.Status == ShareStatus.AlreadyExists)
                    return shareId;

                else if(reply.Status == ShareStatus.Forbidden)
                {
                    _Log.Warn("Share claimed by a differnt user", reply.Status);
                    // Like the other status exceptions, this is not a WebException, so it passes
                    // through the catch unchanged.
                    throw ShareOperationException<ClaimError>.Claim("Share was already claimed by anoter user.", ClaimError.AlreadyClaimedByDifferentUser, reply.RequestId);
                }

                // The server did not responde with an error code, but it returned a non-ok status code.
                _Log.Warn("Response has a non zero status code {0}", reply.Status);
                throw ShareOperationException<ShareGeneralError>.Claim("Response has a non zero status code.", ShareGeneralError.Unknown, reply.RequestId);
            }
            catch(WebException e) 
            {
                ShareGeneralError error;
                string requestId;
                if(TryExctractError(e, out error, out requestId))
                    throw ShareOperationException<ShareGeneralError>.Claim("Error claiming share.", e, error, requestId);
                else if(requestId != null)
                    throw ShareOperationException<ShareGeneralError>.Claim("Unkown error when claiming share.", e, ShareGeneralError.Unknown, requestId);
                else
                    throw;
            }
        }
        /// <summary>
        /// Sends DELETE with a JSON body holding the share key and returns the server's Deleted
        /// flag. A false flag is returned as is, while a non-OK status throws.
        /// </summary>
        public async Task<bool> DeleteShare(string shareId, string shareKey)
        {
            DataContract.NotNullOrEmpty(shareId, "shareId");

            var uri = _shareServerConfig.GetShare(shareId);
            try
            {
                var reply = await DoJSONRequest<DeleteShareRequest, DeleteShareReply>( 
                    new DeleteShareRequest { ShareKey = shareKey },
                    uri, 
                    "DELETE");

                if(reply.Status == ShareStatus.OK)
                    return reply.Data.Deleted;

                // The server did not responde with an error code, but it returned a non-ok status code.
                _Log.Warn("Response has a non zero status code {0}", reply.Status);
                throw ShareOperationException<ShareGeneralError>.Delete("Response has a non zero status code.", ShareGeneralError.Unknown, reply.RequestId);
            }
            catch(WebException e) 
            {
                ShareGeneralError error;
                string requestId;
                if(TryExctractError(e, out error, out requestId))
                    throw ShareOperationException<ShareGeneralError>.Delete("Error deleting share.", e, error, requestId);
                else if(requestId != null)
                    throw ShareOperationException<ShareGeneralError>.Delete("Unkown error when deleting share.", e, ShareGeneralError.Unknown, requestId);
                else
                    throw;
            }
        }
        
        /// <summary>
        /// Common path for create and replace. The Uploads object owns the eagerly opened project
        /// streams and is disposed when this method leaves, whether the post succeeded or threw.
        /// </summary>
        async Task<ShareResult> SubmitShare(Uri uri, string method, IShareProjectContent projectContent, string shareKey, Share share, DiscreteStageProgressTracker<SharingStage> progress, CancellationToken token)
        {
            try
            {
                using(var uploads = GetUploads(projectContent, share))
                {
                    // Thumbnail references are the form keys chosen in GetUploads, so the JSON
                    // metadata and the file parts agree on names such as thumb-0.
                    var request = BuildRequest(share, shareKey);
                    request.HomeThumb = uploads.HomeThumb;
                    request.DesignsThumbs = uploads.DesingThumbs.ToArray();
                    var replies = await DoMultiPartPost(request, uploads.Files, uri, method, progress, token);

                    // A plain reply gives one entry, which is used whatever its type. A multipart
                    // reply may hold several entries, and only the first share-result part is
                    // read. With zero entries resultReply is null and the method throws below.
                    var resultReply = replies.Count == 1 ? replies[0] : replies.FirstOrDefault(e => e.ContentType == "application/vnd+indigodesigned.com.share-result+json");
                    if(resultReply != null)
                    {
                        var reply = GetReply<CreateShareReply>(resultReply.Stream);

                        // ShareRunUrl must be an absolute URI string; new Uri throws
                        // UriFormatException otherwise, and that exception is not caught here.
                        if(reply.Status == ShareStatus.OK)
                            return new ShareResult(reply.Data.ShareId, new Uri(reply.Data.ShareRunUrl));

                        // The server did not responde with an error code, but it returned a non-ok status code.
                        _Log.Warn("Response has a non zero status code {0}", reply.Status);
                        throw ShareOperationException<ShareGeneralError>.Share("Response has a non zero status code.", ShareGeneralError.Unknown, reply.RequestId);
                    }
                    _Log.Warn("No expected response found.");
                    // Reached when no entry had the expected content type; there is no request id
                    // to attach.
                    throw ShareOperationException<ShareGeneralError>.Share("No expected response found.", ShareGeneralError.Unknown, null);
                }
            }
            catch(WebException e) 
            {
                ShareGeneralError error;
                string requestId;
                if(TryExctractError(e, out error, out requestId))
                    throw ShareOperationException<ShareGeneralError>.Share("Error on share though " + method, e, error, requestId);
                else if(requestId != null)
                    throw ShareOperationException<ShareGeneralError>.Share("Unkown error when sharing though " + method, e, ShareGeneralError.Unknown, requestId);
                else
                    throw;
            }
        }

        /// <summary>
        /// Null title, description and password become empty strings, so the JSON always carries
        /// those fields. Viewport is width and height joined by x: 1280 and 800 give 1280x800.
        /// Owner is set only when a username exists, and share.Options must not be null.
        /// </summary>
        private Infragistics.Prototypes.Services.Share.Protocol.CreateShareRequest BuildRequest(Share share, string shareKey)
        {
            return new Infragistics.Prototypes.Services.Share.Protocol.CreateShareRequest
            {
                Title = share.Title ?? string.Empty,
                Description = share.Description ?? String.Empty,
                Password = share.Password ?? string.Empty,
                ShareKey = shareKey,
                Visibility = share.IsPublic ? Visibility.Public : Visibility.Private,
                Kind = share.IsScreenpartLibraryShare ? Kind.ScreenpartLibrary : Kind.Prototype,
                Tags = share.Tags,
                Device = MapDevice(share.TargetDevice),
                ProjectId = share.ProjectId,
                IndigoVersion = _indigoVersion,
                Viewport = string.Concat(share.ViewportSize.Width, "x", share.ViewportSize.Height),
                Options = new CreateShareOptions
                {
                    Code = share.Options.EnableCodeGen,
                    Notes = share.Options.ShowAnnotations,
                    Highlight = share.Options.HighlightInteractions
                },
                Owner = !String.IsNullOrEmpty(_username) ? new Protocol.UserInfo { Username = _username } : null
            };
        }

        /// <summary>
        /// Builds the form parts for the upload. The project zip and the shared project file are
        /// opened at once. Thumbnails get only an opener delegate, so each image stream is created
        /// when DoMultiPartPost reaches it. Keys stay unique because thumbs are numbered in order:
        /// three thumbs give thumb-0, thumb-1 and thumb-2.
        /// </summary>
        Uploads GetUploads(IShareProjectContent projectContent, Share share)
        {
            var uploads = new Uploads();

            uploads.Files.Add("project", new FileEntry { FileName = "project.zip", Stream = projectContent.GetProjectZipStream(true) });
            uploads.Files.Add("share", new FileEntry { FileName = "project.share", Stream = projectContent.GetSharedProjectStream() });

            if(share.Thumbs != null)
            {
                int thumbNo = 0;
                foreach(var thumb in share.Thumbs)
                {
                    // A thumb can be both the home thumb and a design thumb; if several are marked
                    // home, the last one wins.
                    var thumbKey = "thumb-" + thumbNo;
                    if(thumb.IsHomeThumb)
                        uploads.HomeThumb = thumbKey;
                    if(thumb.IsDefaultStateThumb)
                        uploads.DesingThumbs.Add(thumbKey);
                    // The file name sent is the thumb's path and file name joined by
                    // NormalizePath.
                    uploads.Files.Add(thumbKey, new FileEntry { FileName = NormalizePath(thumb.Path, thumb.FileName), OpenStream = thumb.OpenThumb });

                    thumbNo++;
                }
            }

            return uploads;
        }

        /// <summary>
        /// Joins with a forward slash and turns every backslash into one: a\b and c.png give
        /// a/b/c.png. With no file name only the directory is converted.
        /// </summary>
        String NormalizePath(String directory, String fileName = null)
        {
            var combined = fileName != null ? String.Concat(directory, "/", fileName) : directory;
            return combined.Replace('\\', '/');
        }

        /// <summary>
        /// Every protocol kind other than ScreenpartLibrary, including unrecognized values, maps to
        /// Prototype.
        /// </summary>
        ShareKind MapKind(Kind kind)
        {
            switch(kind)
            {
                default:
                    return ShareKind.Prototype;
                case Kind.ScreenpartLibrary:
                    return ShareKind.ScreenpartLibrary;
            }
        }

        /// <summary>
        /// A missing device counts as Desktop. Tablet and Phone map directly; any other kind is
        /// Browser only when it is Desktop in the Browser family, otherwise Desktop.
        /// </summary>
        Device MapDevice(Infragistics.Prototypes.Model.Views.Platforms.Device device)
        {
            if(device == null)
                return Device.Desktop;

            switch(device.Kind)
            {
                default:
                    if(device.Kind == Infragistics.Prototypes.Model.Views.Platforms.DeviceKind.Desktop && device.DeviceFamily == Infragistics.Prototypes.Model.Views.Platforms.DeviceFamily.Browser)
                        return Device.Browser;
                    else
                        return Device.Desktop;
                case Infragistics.Prototypes.Model.Views.Platforms.DeviceKind.Tablet:
                    return Device.Tablet;
                case Infragistics.Prototypes.Model.Views.Platforms.DeviceKind.Phone:
                    return Device.Phone;
            }
        }

        /// <summary>
        /// Adds a bearer Authorization header only when a token is set; anonymous calls go out
        /// without it.
        /// </summary>
        void SetJWTToken(HttpWebRequest request)
        {
            if(!string.IsNullOrEmpty(_authorizationToken))
                request.Headers["Authorization"] = "Bearer " + _authorizationToken;
        }

        /// <summary>
        /// GET that asks for JSON and parses the body as a StatusReply of TReply. HTTP error
        /// statuses surface from GetReponseAsync as WebException for the caller's catch.
        /// </summary>
        async Task<StatusReply<TReply>> DoJSONGet<TReply>(Uri uri)
        {
            var request = CreateRequest(uri);
            request.Method = "GET";
            request.Accept = "application/json";
            SetJWTToken(request);

            var response = await request.GetReponseAsync();
            return GetReply<TReply>(response);
        }
        /// <summary>
        /// Sends the body as JSON with the given method, POST by default, then parses the reply
        /// like DoJSONGet.
        /// </summary>
        async Task<StatusReply<TReply>> DoJSONRequest<TRequest, TReply>(TRequest body, Uri uri, string method = "POST")
        {
            HttpWebRequest request = CreateRequest(uri);
            request.Method = method;
            request.ContentType = "application/json";
            // Buffering lets the stack collect the body and compute its length, since no
            // ContentLength is set here.
            request.AllowWriteStreamBuffering = true;
            SetJWTToken(request);

            Stream requestStream = await request.GetRequestStreamAsync();
            using(var s = new StreamWriter(requestStream, new UTF8Encoding(false)))
            {
                var serializer = new DataContractJsonSerializer(typeof(TRequest));
                // The serializer writes straight to the request stream. Disposing the writer at
                // the end of the using closes that stream, which completes the body before the
                // response is requested.
                serializer.WriteObject(requestStream, body); // serialise it
            }

            var response = await request.GetReponseAsync();
            return GetReply<TReply>(response);
        }

        /// <summary>
        /// The request id header is read before parsing, so the id is kept on the reply, including
        /// for non-OK statuses.
        /// </summary>
        private StatusReply<TReply> GetReply<TReply>(WebResponse response)
        {
            var requestId = response.Headers[RequestIdHeaderName];

            return GetReply<TReply>(response.GetResponseStream(), requestId);
        }
        /// <summary>
        /// Any parse failure, whether from malformed JSON or an unexpected shape, is logged and
        /// replaced by a ShareServiceException with BadResponse. That exception is not a
        /// WebException, so the callers' catch blocks let it through.
        /// </summary>
        private StatusReply<TReply> GetReply<TReply>(Stream response, string requestId = null)
        {
            try
            {
                var serializer = new DataContractJsonSerializer(typeof(StatusReply<TReply>));
                var reply = (StatusReply<TReply>)serializer.ReadObject(response);
                // SubmitShare passes a part stream without an id, so the id stays null there.
                reply.RequestId = requestId;
                return reply;
            }
            catch(Exception e)
            {
                _Log.Warn(e, "Response parse failed");
                throw new ShareServiceException("Bad response", ShareServiceResult.BadResponse);
            }
        }
        /// <summary>
        /// Serializes the metadata object into a single text field named __json_data and hands it,
        /// with the file parts, to the field-based overload.
        /// </summary>
        Task<IList<MultiPartEntry>> DoMultiPartPost<TRequest>(TRequest body, Dictionary<string, FileEntry> uploads, Uri uri, string method = "POST", DiscreteStageProgressTracker<SharingStage> progress = null, CancellationToken token = default(CancellationToken))
        {
            var fields = new Dictionary<string, string>();

            // Wrap the data in a data field.
            using(var stream = new MemoryStream())
            {
                var serializer = new DataContractJsonSerializer(typeof(TRequest));
                serializer.WriteObject(stream, body);

                // Decodes the serialized bytes back to a string so the field can be written as
                // text by the multipart writer.
                fields.Add("__json_data", new UTF8Encoding(false).GetString(stream.ToArray(), 0, (int)stream.Length));
            }

            return DoMultiPartPost(fields, uploads, uri, method, progress, token);
        }

        /// <summary>
        /// Builds the whole request body in a MemoryStream before any connection is opened, which
        /// gives an exact ContentLength and lets the size limit be checked first. Progress runs
        /// through two stages: PackingShare counts one step per file entry, and UploadingShare
        /// counts bytes. Cancellation aborts the request while the stream or response is awaited
        /// and is checked after each written chunk.
        /// </summary>
        async Task<IList<MultiPartEntry>> DoMultiPartPost(Dictionary<string, string> fields, Dictionary<string, FileEntry> uploads, Uri uri, string method = "POST", DiscreteStageProgressTracker<SharingStage> progress = null, CancellationToken token = default(CancellationToken))
        {
            Func<MultiPartEntry[]> parseDirectResponse = null;
            var request = new PostRequestInfo() { progress = progress, token = token };
            // A GUID in N format, 32 hex digits without hyphens, is used as the boundary.
            var boundaryString = Guid.NewGuid().ToString("N");

            request.tempStream = new MemoryStream();
            // The writer emits no byte order mark, so the body begins with the first boundary
            // line.
            var writer = new StreamWriter(request.tempStream, new UTF8Encoding(false));

            foreach(var kv in fields)
            {
                var field = kv.Key;
                var value = kv.Value;

                // Null field values are skipped, so no empty part is sent for them.
                if(value != null)
                {
                    writer.Write("--");
                    writer.Write(boundaryString);
                    writer.Write("\r\n");
                    // Field names are percent-escaped, so quotes or spaces in a name cannot break
                    // the header.
                    writer.Write("Content-Disposition: form-data; name=\"{0}\"\r\n", Uri.EscapeDataString(field));
                    writer.Write("Content-Type: text/plain;charset=UTF-8\r\n");
                    writer.Write("\r\n");
                    writer.Write("{0}\r\n", value);
                }
            }

            if(request.progress != null)
            {
                request.progress.Stage = SharingStage.PackingShare;
                request.progress.RequiredSteps = uploads.Count;
            }
            foreach(var kv in uploads)
            {
                var paramName = kv.Key;
                var fileEntry = kv.Value;

                if(fileEntry != null)
                {
                    writer.Write("--");
                    writer.Write(boundaryString);
                    writer.Write("\r\n");
                    writer.Write("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n", Uri.EscapeDataString(paramName), Uri.EscapeDataString(fileEntry.FileName));
                    writer.Write("Content-Type: application/octet-stream\r\n");
                    writer.Write("Content-Transfer-Encoding: binary\r\n");

                    // Eager streams are used directly, while lazy entries such as thumbnails are
                    // opened only now, so one thumb stream is open at a time. The using disposes
                    // either kind once its bytes are copied.
                    var stream = fileEntry.Stream ?? await fileEntry.OpenStream();
                    using(stream)
                    {
                        // Reading Length requires the part's stream to report its size.
                        writer.Write("Content-Length: {0}\r\n", stream.Length);
                        writer.Write("\r\n");
                        // Flush is needed before copying because the writer buffers text; without
                        // it the part headers would land after the binary bytes.
                        writer.Flush();
                        await stream.CopyToAsync(writer.BaseStream, 0x4000, request.token);
                    }
                    // The CRLF ends the part before the next boundary.
                    writer.Write("\r\n");
                    if(request.progress != null)
                        request.progress.StepCompleted(1);
                }
                GC.Collect();
            }

            writer.Write("--");
            writer.Write(boundaryString);
            // The final boundary has a trailing -- to mark the end of the body.
            writer.Write("--\r\n");

            writer.Flush();

            // Checked against the buffered body, so an oversized share fails before any network
            // traffic.
            if(request.tempStream.Length > MaxRequestLength)
            {
                throw ShareOperationException<ShareError>.Share("Project max request length exceeded.", ShareError.ProjectMaxRequestLengthExceeded, null);
            }
            // Rewound so the upload loop reads the body from its start.
            request.tempStream.Seek(0, SeekOrigin.Begin);
            request.request = CreateRequest(uri);
            request.request.Method = method;
            request.request.ContentType = String.Concat("multipart/form-data; boundary=", boundaryString);
            request.request.ContentLength = request.tempStream.Length;
            // Both buffering flags are off because the exact ContentLength is known and the body
            // is written in chunks, so upload progress follows the bytes handed to the request
            // stream.
            request.request.AllowWriteStreamBuffering = false;
            request.request.AllowReadStreamBuffering = false;
            SetJWTToken(request.request);

            // Abort is registered only around the awaits that wait on the network, and each
            // registration is disposed once that await completes.
            Action abort = request.Abort;
            var cancelRegistraion = request.token.Register(abort);
            request.stream = await request.request.GetRequestStreamAsync();
            cancelRegistraion.Dispose();
            try
            {
                if(request.progress != null)
                {
                    request.progress.Stage = SharingStage.UploadingShare;
                    request.progress.CurrentSteps = 0;
                    // Upload progress is measured in bytes. A 300,000 byte body gives 300,000
                    // required steps; two full 131,072 byte chunks complete that many each and the
                    // last completes 37,856.
                    request.progress.RequiredSteps = (int)request.tempStream.Length;
                }
                // Captured here because the copy loop runs on a pool thread; progress updates are
                // posted back to this context.
                var context = SynchronizationContext.Current;
                // StartNew with TaskScheduler.Default keeps the blocking Read and Write calls off
                // the caller's context.
                await Task.Factory.StartNew(() =>
                {
                    byte[] buffer = new byte[128 * 1024];
                    try
                    {
                        int bytesRead;
                        while((bytesRead = request.tempStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            request.stream.Write(buffer, 0, bytesRead);

                            if(request.progress != null)
                            {
                                // Copied to a local because bytesRead is shared across iterations;
                                // each posted callback must report its own chunk size.
                                int steps = bytesRead;
                                context.Post(state => request.progress.StepCompleted(steps), null);
                            }

                            request.token.ThrowIfCancellationRequested();
                        }
                    }
                    catch(Exception)
                    {
                        // If the token was cancelled, an OperationCanceledException replaces the
                        // write error, so a cancelled upload is reported as a cancel rather than
                        // as the underlying failure.
                        request.token.ThrowIfCancellationRequested();
                        throw;
                    }
                    request.token.ThrowIfCancellationRequested();
                }, request.token, TaskCreationOptions.None, TaskScheduler.Default);
            }
            finally
            {
                // Disposing the request stream completes the body. A failure there is only logged,
                // so it cannot replace an exception already thrown by the upload.
                try
                {
                    request.stream.Dispose();
                }
                catch(Exception e)
                {
                    _Log.Debug(e, "Stream close failed.");
                }
            }

            // Registered again for the wait on the response, so cancelling while the server
            // handles the upload aborts the request.
            cancelRegistraion = request.token.Register(abort);
            request.response = await request.request.GetReponseAsync();
            cancelRegistraion.Dispose();

            // A multipart/mixed reply carries server-side progress and results, so the tracker
            // moves to ServerProcessingShare at zero before parsing. Any other content type is
            // read whole as one entry.
            if(request.response.ContentType.StartsWith("multipart/mixed;"))
            {
                if(progress != null)
                {
                    progress.Stage = SharingStage.ServerProcessingShare;
                    progress.SetProgress(0, 1);
                }
                return await ParseMultipartResponse(request.response, progress);
            }
            else
            {
                // Copies the whole response into memory, so the returned entry's stream stays
                // readable after the response stream is closed.
                parseDirectResponse = () =>
                {
                    token.ThrowIfCancellationRequested();

                    var ms = new MemoryStream();
                    using(var responseStream = request.response.GetResponseStream())
                    {
                        responseStream.CopyTo(ms);
                    }
                    ms.Seek(0, SeekOrigin.Begin);

                    return new[] { new MultiPartEntry(request.response.ContentType, ms) };
                };
                // The token is also passed to StartNew, so a cancel before the task starts skips
                // the copy entirely.
                return await Task.Factory.StartNew(parseDirectResponse, request.token, TaskCreationOptions.None, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Maps selected HTTP statuses and returns true for them: 410 Gone, 401 Unauthorized, 404
        /// NotFound, 403 Forbidden and 413 RequestTooLarge. Other statuses, and errors without an
        /// HTTP response, return false with Unknown. requestId is filled from the header whenever
        /// an HTTP response exists, which lets callers tell an unmapped server error from a
        /// connection failure.
        /// </summary>
        bool TryExctractError(WebException e, out ShareGeneralError error, out string requestId)
        {
            error = ShareGeneralError.Unknown;
            requestId = null;

            var httpWebResponse = e.Response as HttpWebResponse;
            if(httpWebResponse != null)
            {
                requestId = httpWebResponse.Headers[RequestIdHeaderName];
                switch((int)httpWebResponse.StatusCode)
                {
                    case 410:
                        error = ShareGeneralError.Gone;
                        return true;
                    case 401:
                        error = ShareGeneralError.Unauthorized;
                        // The sign-out callback runs synchronously here, before the caller throws
                        // its Unauthorized exception.
                        _signOut();
                        return true;
                    case 404:
                        error = ShareGeneralError.NotFound;
                        return true;
                    case 403:
                        error = ShareGeneralError.Forbidden;
                        return true;
                    case 413:
                        error = ShareGeneralError.RequestTooLarge;
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Requests are created through WebRequestCreator.ClientHttp, the client HTTP stack, rather
        /// than the browser stack.
        /// </summary>
        HttpWebRequest CreateRequest(Uri uri)
        {
            return (HttpWebRequest)WebRequestCreator.ClientHttp.Create(uri);
        }

        /// <summary>
        /// Reads a multipart/mixed reply line by line on a pool thread. Parts of the progress JSON
        /// type are parsed and posted to the captured context; other vendor JSON parts are
        /// collected as entries; parts of any other type are skipped because their lines are never
        /// buffered. The response is disposed in the finally, which runs only after the awaited
        /// parse finishes.
        /// </summary>
        async Task<List<MultiPartEntry>> ParseMultipartResponse(WebResponse response, DiscreteStageProgressTracker<SharingStage> progress = null)
        {
            var responseStream = response.GetResponseStream();
            try
            {
                var startIndex = response.ContentType.IndexOf("boundary=");
                // Without a boundary parameter the reply cannot be split, so it is rejected as a
                // bad response.
                if(startIndex == -1)
                {
                    throw new ShareServiceException("The server returned an invalid response.", ShareServiceResult.BadResponse);
                }
                
                // The boundary is everything after boundary= to the end of the header, with
                // surrounding quotes removed when present: boundary="abc" gives abc, and the lines
                // --abc and --abc-- then mark a part start and the end.
                var boundary = response.ContentType.Substring(startIndex + "boundary=".Length);
                if(boundary.StartsWith("\"") && boundary.EndsWith("\"") && boundary.Length > 2)
                    boundary = boundary.Substring(1, boundary.Length - 2);

                var responseBoundary = "--" + boundary;
                var responseBoundaryEnd = responseBoundary + "--";

                var context = SynchronizationContext.Current;

                return await Task.Factory.StartNew(() =>
                {
                    List<MultiPartEntry> parts = new List<MultiPartEntry>();

                    StreamReader reader = new StreamReader(responseStream, Encoding.UTF8);

                    // None skips any preamble until the first boundary; InHeaders reads part
                    // headers up to the blank line; InContent buffers the body until the next
                    // boundary. Done has no case, so lines after the closing boundary are ignored.
                    MultipartState multipartState = MultipartState.None;
                    string contentType = null;
                    StreamWriter contentWriter = null;

                    string line;
                    while((line = reader.ReadLine()) != null)
                    {
                        switch(multipartState)
                        {
                            case MultipartState.None:
                                if(line == responseBoundary)
                                    multipartState = MultipartState.InHeaders;
                                break;
                            case MultipartState.InHeaders:
                                if(line == "")
                                    multipartState = MultipartState.InContent;
                                else if(line.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Only Content-Type is kept; other part headers are read and
                                    // dropped.
                                    contentType = line.Substring("Content-Type:".Length).Trim();
                                }
                                break;
                            case MultipartState.InContent:
                                // A boundary ends the current part and starts the headers of the
                                // next one.
                                if(line == responseBoundary)
                                {
                                    if(contentWriter != null)
                                    {
                                        contentWriter.Flush();
                                        // Rewound so the part can be read from its start, either
                                        // by the progress parser here or later by GetReply.
                                        contentWriter.BaseStream.Seek(0, SeekOrigin.Begin);
                                        // The server sends progress events as multipart requests. Support
                                        // a custom body type that carries progress events.
                                        if(contentType == "application/vnd+indigodesigned.com.progress+json")
                                        {
                                            // Progress parts are consumed here and not returned as
                                            // entries. Parse errors are logged and skipped, so a
                                            // bad progress event does not stop the parse.
                                            if(progress != null)
                                            {
                                                try
                                                {
                                                    var serializer = new DataContractJsonSerializer(typeof(Infragistics.Prototypes.Services.Share.Protocol.Progress));
                                                    var currentProgress = (Infragistics.Prototypes.Services.Share.Protocol.Progress)serializer.ReadObject(contentWriter.BaseStream);
                                                    // Posted to the captured context, so the tracker is
                                                    // updated there rather than on the pool thread.
                                                    if(currentProgress != null)
                                                        context.Post(s => progress.SetProgress(currentProgress.Current, currentProgress.Total), null);
                                                    else
                                                        _Log.Warn("Progress parse failure, no content.");
                                                }
                                                catch(Exception e)
                                                {
                                                    _Log.Warn(e, "Progress parse failure");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            parts.Add(new MultiPartEntry(contentType, contentWriter.BaseStream));
                                        }
                                    }
                                    // Reset so a part with no buffered lines does not reuse the
                                    // previous part's type or buffer.
                                    contentWriter = null;
                                    contentType = null;
                                    multipartState = MultipartState.InHeaders;
                                }
                                else if(line == responseBoundaryEnd)
                                {
                                    // The closing boundary flushes and adds the last buffered
                                    // part, then moves to Done.
                                    if(contentWriter != null)
                                    {
                                        contentWriter.Flush();
                                        contentWriter.BaseStream.Seek(0, SeekOrigin.Begin);
                                        parts.Add(new MultiPartEntry(contentType, contentWriter.BaseStream));
                                    }
                                    contentWriter = null;
                                    contentType = null;
                                    multipartState = MultipartState.Done;
                                }
                                else if(contentType != null && contentType.StartsWith("application/vnd+indigodesigned.com") && contentType.EndsWith("+json"))
                                {
                                    // Only vendor types ending in +json are buffered; each line is
                                    // written back with a line terminator.
                                    if(contentWriter == null)
                                        contentWriter = new StreamWriter(new MemoryStream(), Encoding.UTF8);
                                    contentWriter.WriteLine(line);
                                }
                                break;
                        }
                    }
                    // The list may be empty when the reply held no buffered parts.
                    return parts;
                }, default(CancellationToken), TaskCreationOptions.None, TaskScheduler.Default);
            }
            finally
            {
                // Disposal failures are only logged, so they cannot replace the parse result or
                // its exception.
                try
                {
                    responseStream.Dispose();
                    response.Close();
                }
                catch(Exception e)
                {
                    _Log.Debug(e, "Response close failed.");
                }
            }
        }

        enum MultipartState
        {
            None,
            InHeaders,
            InContent,
            Done
        }

        /// <summary>
        /// The user's own prototypes plus every screenpart library in the reply, whoever owns it.
        /// </summary>
        private bool IsInUserShares(Protocol.Share share)
        {
            return (share.Owner.Username == _username && share.Kind == Kind.Prototype) ||
                share.Kind == Kind.ScreenpartLibrary;
        }

        /// <summary>
        /// One part of a reply: its content type and a stream positioned at the start of its body.
        /// </summary>
        class MultiPartEntry
        {
            public MultiPartEntry(string contentType, Stream stream)
            {
                ContentType = contentType;
                Stream = stream;
            }

            public String ContentType { get; private set; }
            public Stream Stream { get; private set; }
        }
        /// <summary>
        /// Collects the form parts for one upload, keyed by form name, together with the keys of
        /// the home and design thumbnails that the metadata refers to.
        /// </summary>
        class Uploads : IDisposable
        {
            public Uploads()
            {
                DesingThumbs = new List<String>();
                Files = new Dictionary<string, FileEntry>();
            }

            public String HomeThumb { get; set; }
            public List<String> DesingThumbs { get; private set; }
            public Dictionary<String, FileEntry> Files { get; private set; }

            /// <summary>
            /// Only eagerly opened streams are disposed, because thumb streams opened through
            /// OpenStream are disposed by the upload loop. This releases the project streams even
            /// when the post throws before reaching them. Failures are logged and the loop
            /// continues.
            /// </summary>
            public void Dispose()
            {
                foreach(var kv in Files.Values)
                {
                    if(kv.Stream != null)
                    {
                        try
                        {
                            kv.Stream.Dispose();
                        }
                        catch(Exception e)
                        {
                            _Log.Warn(e, "Dispose failed.");
                        }
                    }
                }
            }
        }
        class FileEntry
        {
            public Boolean IsAsset { get; set; }
            /// <summary>
            /// Lazy opener, used by DoMultiPartPost only when Stream is null.
            /// </summary>
            public Func<Task<Stream>> OpenStream { get; set; }
            public Stream Stream { get; set; }
            public String FileName { get; set; }
        }
        /// <summary>
        /// A result with Success false carries no username or token.
        /// </summary>
        class SignInResult : ISignInResult
        {
            public string Token { get; set; }
            public string Username { get; set; }
            public bool Success { get; set; }
        }
        /// <summary>
        /// Data holder filled by GetSharesInternal; LastSharedOn is parsed from the version
        /// creation time.
        /// </summary>
        class RemoteShare : IRemoteShare
        {
            public string Id { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public string[] Tags { get; set; }
            public bool IsPublic { get; set; }
            public ShareKind Kind { get; set; }
            public DateTime LastSharedOn { get; set; }
            public string Password { get; set; }
            public string OwnerUsername { get; set; }
            public string ProjectId { get; set; }
            public int DesignCount { get; set; }
        }

        /// <summary>
        /// Built by GetUserInfo; AvatarUrl stays null for initials avatars.
        /// </summary>
        public class UserInfo : IUserInfo
        {
            public string UserName { get; set; }
            public string DisplayName { get; set; }
            public Uri AvatarUrl { get; set; }
        }
        /// <summary>
        /// Holds the request, streams, progress and token of one upload, so the Abort delegate
        /// registered on the token can reach the live request.
        /// </summary>
        private sealed class PostRequestInfo
        {
            public MemoryStream tempStream;
            public HttpWebRequest request;
            public Stream stream;
            public WebResponse response;

            public DiscreteStageProgressTracker<SharingStage> progress;
            public CancellationToken token;

            /// <summary>
            /// Any exception from aborting is logged and dropped, so the token's callback does not
            /// throw into the code that cancels.
            /// </summary>
            public void Abort()
            {
                try
                {
                    request.Abort();
                }
                catch(Exception e)
                {
                    _Log.Info(e, "Request abort failed");
                }
            }
        }
    }
}
