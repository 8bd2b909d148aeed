using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.UX.Logging;
using System.Windows.Browser;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes
{
	/// <summary>
	/// Class containing commonly used functions for manipulating URIs
	/// </summary>
	public static class UriExtensions
	{
		/// <summary>
		/// Matched case-insensitively within the host source URI. Everything from this segment
		/// onward is dropped to form the server root.
		/// </summary>
		private const string ClientBinPath = "/ClientBin";
        private static Uri _ForcedServerRoot = null;

		private static ILog _Log = LogFactory.GetLogger(typeof(UriExtensions));

		/// <summary>
		/// Returns the parsed root of the host (server) of an application being serviced.
		/// </summary>
		/// <value>The server root.</value>
		public static Uri ServerRoot
		{
			get
			{
				// A root set through ForceServerRoot takes precedence over the host source.
				if (_ForcedServerRoot != null)
					return _ForcedServerRoot;

                // The host source can be null.
                if (Application.Current.Host.Source != null)
                {
					//check to see if the xap is being hosted in clientbin. if so, remove the ClientBin portion of the host
				    string uriString = Application.Current.Host.Source.AbsoluteUri;
				    var index = uriString.IndexOf(ClientBinPath, StringComparison.OrdinalIgnoreCase);

				    if (index != -1)
				    {
					    return new Uri(uriString.Substring(0, index + 1), UriKind.Absolute);
				    }

				    return Application.Current.Host.Source;
                }

                // Null when there is no forced root and no host source, so callers must handle a
                // null root.
                return null;
			}
		}

		/// <summary>
		/// Gets the base silverlight URI. 
		/// Example: http://www.sample.example:1010/sites/app/Tests/TestPage.aspx ==&gt; http://www.sample.example:1010/sites/app/Tests/
		/// </summary>
		/// <value>The base URI.</value>
		public static Uri SilverlightUrlBase
		{
			get { return BuildSilverlightUri(false); }
		}

		/// <summary>
		/// Gets the silverlight URL base, but changes http to https. 
		/// </summary>
		/// <value>The SSL silverlight URL base.</value>
		public static Uri SslSilverlightUrlBase
		{
			get { return BuildSilverlightUri(true); }
		}

		/// <summary>
		/// Gets the scheme to use for the silverlight url base (like ftp, http, https)
		/// </summary>
		public static string SilverlightScheme { get; set; }

		#region Builders
		/// <summary>
		/// Builds a silverlight based URI from the specified HTML Uri.
		/// </summary>
		/// <param name="forceSsl">if set to <c>true</c>, then we will only return the https:// based version.</param>
		/// <returns></returns>
		private static Uri BuildSilverlightUri(bool forceSsl)
		{
			// Without the HTML bridge there is no page address, so the server root, possibly null,
			// is used instead.
			if (!HtmlPage.IsEnabled || HtmlPage.Document == null)
			{
				return ServerRoot;
			}
			string s = HtmlPage.Document.DocumentUri.AbsolutePath;
			// Cuts the path after its last slash. "/sites/app/Test.aspx" becomes "/sites/app/".
			s = s.Substring(0, s.LastIndexOf("/", StringComparison.CurrentCulture) + 1);

			if (forceSsl)
			{
				string host = HtmlPage.Document.DocumentUri.Host;
				// A leading "jp." is stripped from the host, but only in the https form.
				if (host.StartsWith("jp.", StringComparison.OrdinalIgnoreCase))
				{
					host = host.Substring(3);
				}
				// The https form drops the page's port, so the default https port is used.
				return new Uri("https://" + host + s);
			}

			// The plain form keeps the page's scheme and writes the port explicitly, even when it
			// is the default.
			return new Uri(HtmlPage.Document.DocumentUri.Scheme + "://" + HtmlPage.Document.DocumentUri.Host + ":" + HtmlPage.Document.DocumentUri.Port +
				 s);
		}

		#endregion Builders

		/// <summary>
		/// Forces the server root to be the specified value regardless of what Uri is being hosted in.
		/// </summary>
		/// <param name="uri">The URI.</param>
		public static void ForceServerRoot(Uri uri)
		{
			_ForcedServerRoot = uri;
		}

        /// <summary>
        /// Combines the URI with the specified path.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static Uri Combine(this Uri uri, string path)
        {
            var target = uri.ToString();
            var isStartingSlash = path.StartsWith("/", StringComparison.OrdinalIgnoreCase);
            // Exactly one slash is kept at the join. "a/" + "/b" becomes "a/b", and "a" + "b"
            // becomes "a/b".
            if (target.EndsWith("/", StringComparison.OrdinalIgnoreCase) == isStartingSlash)
            {
                // we have 2 slashes or we have zero slashes
                // subtract one slash or add one slash
                if (isStartingSlash)
                {
                    path = path.Substring(1, path.Length - 1);
                }
                else
                {
                    target += "/";
                }
            }
            return new Uri(target + path, UriKind.RelativeOrAbsolute);
        }

		/// <summary>
		/// Parses the specified URI for query parameters and returns them as a dictionary of string, string.
		/// </summary>
		/// <param name="uri">The URI.</param>
		/// <returns></returns>
		public static System.Collections.Generic.Dictionary<string, string> GetParameters(this Uri uri)
		{
			var dict = new Dictionary<string, string>();
			string queryString = uri.Query;
			if (!string.IsNullOrEmpty(queryString) && queryString.Length > 1)
			{
				// remove the leading? and split on the &s.
				string[] param = queryString.Substring(1).Split('&');
				foreach (var p in param)
				{
					// split on the = and then add them to the dict.
					var q = p.Split('=');
					// Parts without "=" are dropped. Anything after a second "=" is lost, because
					// only q[1] is kept.
					if (q.Length > 1)
					{
						// Keys are not unescaped, and for a repeated key the last value is kept.
						dict[q[0]] = Uri.UnescapeDataString(q[1]);
					}
				}
			}
			return dict;
		}

		/// <summary>
		/// Encodes the text for use in path table. Escape a path section for use in a URI
		/// </summary>
		/// <param name="text">The target string to encode.</param>
		/// <returns></returns>
		public static string PathEncode(this string text)
		{
      var result = HttpUtility.UrlEncode(text);
      // UrlEncode turns spaces into "+". Path segments need "%20" instead.
      return result.Replace("+", "%20");
		}

		/// <summary>
		/// Unescapes the text (Uri.UnescapeDataString); text that can't be unescaped comes back as it is.
		/// </summary>
		public static string UnescapeDataStringSafe(this string text)
		{
			try
			{
				return Uri.UnescapeDataString(text);
			}
			catch (Exception)
			{
				return text;
			}
		}

		/// <summary>
		/// The URI with name=value (escaped) appended to its query.
		/// </summary>
		public static Uri AddQueryParameter(this Uri uri, string name, string value)
		{
			var builder = new UriBuilder(uri);
			var parameter = Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? string.Empty);
			builder.Query = string.IsNullOrEmpty(builder.Query) ? parameter : builder.Query.Substring(1) + "&" + parameter;
			return builder.Uri;
		}

		/// <summary>
		/// Converts the url to be used with http instead of https. 
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <returns></returns>
		public static string ToHttp(this string url)
		{
			// converts the url to strip https
			return url.StartsWith("https", StringComparison.OrdinalIgnoreCase) ?
				url.Replace("https", "http") :
				url;
		}

        /// <summary>
        /// Returns the url to the corresponding server that is closest to the client.
        /// </summary>
        /// <param name="urls">The URLs of the servers to check comma-separated.</param>
        /// <returns>Returns the url to the nearest server.</returns>
        public static string GetNearestServerUrl(string urls)
        {
            // A single URL, with no comma, is returned as is without pinging.
            string closestUrl = urls;
            string[] urlsArray = urls.Split(',');

            if (urlsArray.Length > 1)
            {
                long min = long.MaxValue;
                // The first URL is the fallback if no ping time is below long.MaxValue.
                closestUrl = urlsArray[0];

                foreach (var url in urlsArray)
                {
                    var time = NativeExtensions.Ping(url);

                    // The strict comparison means that on a tie the earlier URL in the list wins.
                    if (time < min)
                    {
                        min = time;
                        closestUrl = url;
                    }

                    UriExtensions._Log.Debug("Ping to server: " + url + " ping time: " + time);
                }
            }

            return closestUrl;
        }
    }
}
