/*
 * Fetches oEmbed metadata for a URL in two requests: a probe of the provider's root address, then
 * a query to its oEmbed endpoint whose JSON answer is copied into an EmbeddedObjectInfo. A failing
 * probe is logged and rethrown to the caller, while any failure of the query, reading the JSON
 * included, is logged and gives null.
 */
using Infragistics.Prototypes.Model;
using Infragistics.UX.Logging;
using System;
using System.Json;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services.UrlThumbnail {
    public class OEmbedServices {

		static readonly ILog _Log = LogFactory.GetLogger(typeof(OEmbedServices));
        public async Task<EmbeddedObjectInfo> GetObjectInfoAsync(string url) {
			
			try
			{
				_Log.Info("starting oEmbed connection check");
				await TestOEmbedConnection();
				_Log.Info("oEmbed connection successfully checked ");
			}
			catch(Exception ex)
			{
				_Log.Warn("Error while checking oEmbed connection " + ex.Message);
				throw ex;
			}

			
			try 
			{	
				// UriBuilder adds http when the input has no scheme; the result is escaped whole
				// into the query string, while obInfo.Url keeps the caller's text.
				var videoUrl = new UriBuilder(url).Uri;
			    var oEmbedUrl = new UriBuilder("http://api.embed.ly/1/oembed?url=" + Uri.EscapeDataString(videoUrl.ToString())).Uri;

				using (var resultStream = await oEmbedUrl.DoGet()) {
					var obInfo = new EmbeddedObjectInfo();
					var obInfoJson = (JsonObject)JsonObject.Load(resultStream);
					obInfo.Url = url;
					if (obInfoJson.ContainsKey("thumbnail_url")) obInfo.ThumbnailUrl = (string)obInfoJson["thumbnail_url"];
					if (obInfoJson.ContainsKey("width")) obInfo.Width = (double)obInfoJson["width"];
					if (obInfoJson.ContainsKey("height")) obInfo.Height = (double)obInfoJson["height"];
					if (obInfoJson.ContainsKey("type")) obInfo.Type = (string)obInfoJson["type"];
					obInfo.HasEmbeddingHtml = obInfoJson.ContainsKey("html");

					// The JsonObject indexer throws for a missing key, so an answer without
					// provider_name ends in the catch and returns null.
					var test = obInfoJson["provider_name"];
					
					_Log.Info("OEmbed data successfully obtained for video " + videoUrl);

					return obInfo;
				}
			}
			catch(Exception ex)
			{
				_Log.Warn("Error while getting oEmbed video data " + ex.Message);
				return null;
			}
            
        }

		/// <summary>
		/// testing the oEmbed connection before sending the first request
		/// as if we use the first request for that, it seems to have a 
		/// different behaviour with Silverlight
		/// </summary>
		private static async Task TestOEmbedConnection()
		{
			var embedlyUrl = new UriBuilder("http://embed.ly/").Uri;

			// Only that the request succeeds matters; the body is discarded.
			var stream = await embedlyUrl.DoGet();
			stream.Dispose();
		}
    }
}
