using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Browser;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace Infragistics.Prototypes
{
	/// <summary>
	/// Contains various methods to make easier to work with <c>System.Net.WebRequest</c>.
	/// </summary>
	public static class WebRequestExtensions
	{
		/// <summary>
		/// Uses the client HTTP stack rather than the browser stack, so CookieContainer and verbs
		/// such as PUT are available.
		/// </summary>
		private static HttpWebRequest CreateRequest( Uri uri )
		{
			return (HttpWebRequest) WebRequestCreator.ClientHttp.Create( uri );
		}


		/// <summary>
		/// Returns the request stream for the specified <c>WebRequest</c> instance.
		/// </summary>
		/// <param name="request">The WebRequest instance to return the request stream for.</param>
		/// <param name="token">The token to use.</param>
		public static Task<Stream> GetRequestStreamAsync( this WebRequest request, CancellationToken token = default( CancellationToken ) )
		{
			// Wraps the Begin/End pair in a task, so errors from EndGetRequestStream surface when
			// the task is awaited.
			return Task.Factory.FromAsync<Stream>(
				request.BeginGetRequestStream,
				request.EndGetRequestStream,
				null );
		}


		/// <summary>
		/// Returns the response for the specified <c>WebRequest</c>.
		/// </summary>
		/// <param name="request">The WebRequest instance to return the response for.</param>
		public static Task<WebResponse> GetReponseAsync( this WebRequest request )
		{
			return Task.Factory.FromAsync<WebResponse>(
				request.BeginGetResponse,
				request.EndGetResponse,
				null );
		}


		/// <summary>
		/// Performs a async HTTP GET.
		/// </summary>
		/// <param name="uri">The endpoint to GET.</param>
		/// <param name="cookies">Any cookies to send with the request.</param>
		/// <returns>A stream containing the response.</returns>
		public static async Task<Stream> DoGet( this Uri uri, Dictionary<string, string> cookies = null )
		{
			var request = CreateRequest( uri );
			request.Method = "GET";

			// A cookie container is attached only when cookies are given, and each cookie is
			// scoped to the request URI.
			if (cookies != null && cookies.Count > 0)
			{
				var container = new CookieContainer();
				foreach (var c in cookies.Select(e => new Cookie( e.Key, e.Value )))
				{
					container.Add( uri, c );
				}
				request.CookieContainer = container;
			}

			var response = await request.GetReponseAsync();
			// The caller owns the returned stream and must close it.
			var stream = response.GetResponseStream();

			return stream;
		}


		/// <summary>
		/// Performs a aysnc form POST.
		/// </summary>
		/// <param name="data">A dictionary of data to encoding for form posting</param>
		/// <param name="uri">The endpoint to POST.</param>
		/// <param name="method">The form method. Post or Put.</param>
		/// <param name="cookies">Any cookies to send with the request.</param>
		/// <returns>A stream containing the response.</returns>
		public static async Task<Stream> DoFormPost( Dictionary<string, string> data, Uri uri, string method = "POST", Dictionary<string, string> cookies = null )
		{
			var request = CreateRequest( uri );
			request.Method = method;
			request.ContentType = "application/x-www-form-urlencoded";
			request.AllowWriteStreamBuffering = true;

			if (cookies != null && cookies.Count > 0)
			{
				var container = new CookieContainer();
				foreach (var c in cookies.Select( e => new Cookie( e.Key, e.Value ) ))
				{
					container.Add( uri, c );
				}
				request.CookieContainer = container;
			}

			var reqStream = await request.GetRequestStreamAsync();

			// Without a BOM, no preamble is written ahead of the first key. Disposing the writer
			// closes the request stream, which must happen before the response is requested.
			using (var sw = new StreamWriter( reqStream, new UTF8Encoding( false ) ))
			{
				var first = true;
				foreach( var item in data )
				{
					// Example: {"a":"x y","b":"1&2"} gives a=x%20y&b=1%262. Empty data sends an
					// empty body.
					if (!first) sw.Write( '&' );
					first = false;

					sw.Write( Uri.EscapeDataString( item.Key ) );
					sw.Write( '=' );
					sw.Write( Uri.EscapeDataString( item.Value ) );
				}
				sw.Flush();
			}


			var response = await request.GetReponseAsync();
			var stream = response.GetResponseStream();

			return stream;
		}


		/// <summary>
		/// Performs a aysnc multi-part POST supporting <c>System.IO.File</c> uploads.
		/// </summary>
		/// <param name="data">A dictionary of data to encoding for form posting. If a files is to be transmitted the value should be of type FileEntry.</param>
		/// <param name="uri">The endpoint to POST.</param>
		/// <param name="method">The form method. Post or Put.</param>
		/// <returns>A stream containing the response.</returns>
		public static async Task<Stream> DoMultiPartPost( Dictionary<string, object> data, Uri uri, string method = "POST" )
		{
			var request = CreateRequest( uri );
			request.Method = method;
			// The "N" format gives 32 hex digits without hyphens, used as the part boundary.
			var guid = Guid.NewGuid().ToString( "N" );
			request.ContentType = "multipart/form-data; boundary=" + guid;

			request.AllowWriteStreamBuffering = true;

			Stream s = await request.GetRequestStreamAsync();

			var sw = new StreamWriter( s, new UTF8Encoding( false ) );
			foreach ( var p in data )
			{
				var key = p.Key;
				var val = p.Value;

				// Null values produce no part at all.
				if (val == null)
					continue;

				sw.Write( "--" );
				sw.Write( guid );
				sw.Write( "\r\n" );

				var fileEntry = val as FileEntry;
				if ( fileEntry != null )
				{
					sw.Write( "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n",
						Uri.EscapeDataString( key ), Uri.EscapeDataString( fileEntry.FileName ) );
					sw.Write( "Content-Type: application/octet-stream\r\n" );
					sw.Write( "Content-Transfer-Encoding: binary\r\n" );
					// The file stream must be able to report its Length.
					sw.Write( "Content-Length: {0}\r\n", fileEntry.Stream.Length );
					sw.Write( "\r\n" );

					// Flush so the part headers reach the base stream before the file bytes are
					// copied directly into it.
					sw.Flush();

					// The file stream is disposed here, so callers hand over ownership.
					using ( var fs = fileEntry.Stream )
					{
						await fs.CopyToAsync( sw.BaseStream, 16384, default( CancellationToken ) );
					}
					sw.Write( "\r\n" );
				}
				else
				{
					sw.Write( "Content-Disposition: form-data; name=\"{0}\"\r\n",
						Uri.EscapeDataString( key ) );
					sw.Write( "Content-Type: text/plain;charset=UTF-8\r\n" );
					sw.Write( "\r\n" );
					// Non-file values are formatted as text.
					sw.Write( "{0}\r\n", val );
				}
			}

			// The boundary with a trailing "--" ends the multipart body.
			sw.Write( "--" );
			sw.Write( guid );
			sw.Write( "--\r\n" );

			sw.Flush();
			// The request stream must be closed before the response is requested.
			s.Close();

			var response = await request.GetReponseAsync();
			var stream = response.GetResponseStream();

			return stream;
		}


		/// <summary>
		/// Represents a file or form entry for multi-part posting.
		/// </summary>
		public class FileEntry
		{
			/// <summary>
			/// The file stream to send.
			/// </summary>
			public Stream Stream { get; set; }

			/// <summary>
			/// The file name of the file.
			/// </summary>
			public string FileName { get; set; }
		}
	}
}
