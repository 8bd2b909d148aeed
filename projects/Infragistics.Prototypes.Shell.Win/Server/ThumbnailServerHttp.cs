/*
 * Starts an OWIN thumbnail server at the given URI. Page resources come from an assembly and
 * documents come from a locator, and ScreenThumbnailRenderer feeds ThumbServerHttp. The first
 * overload loads the resource assembly from a file and locates documents through
 * SilverlightInterface. A failure in WebApp.Start propagates, with no port retry.
 */
using System.Reflection;

using Infragistics.Prototypes.CEF;
using Infragistics.Prototypes.ThumbRender.Html;
using Infragistics.Prototypes.ThumbRender.Html.Server;
using Infragistics.Prototypes.Shell.Win.Preview;

using Microsoft.Owin.Hosting;

namespace Infragistics.Prototypes.Shell.Win.Server {
	public class ThumbnailServerHttp {
		public static IServerHttp Create(System.Uri uri, SilverlightInterface toSilverlight, string htmlResourcesFileName)
		{
			return Create(uri, new SilverlightDocumentLocator(toSilverlight), "Infragistics.Prototypes.Player.Html", 
				Assembly.LoadFile(htmlResourcesFileName));
		}

		public static IServerHttp Create(System.Uri uri, IDocumentLocator documentLocator, string resourceAssemblyBasePath, Assembly resourceAssembly)
		{
			var resourceLocator = new AssemblyResourceLocator(resourceAssemblyBasePath, resourceAssembly);
			var thumbRenderer = new ScreenThumbnailRenderer(resourceLocator, documentLocator);
			var thumbServer = new ThumbServerHttp(thumbRenderer);
			var webApp = WebApp.Start(new StartOptions(uri.AbsoluteUri), thumbServer.Configuration);

			return new ServerHttp(uri, webApp);
		}
	}
}
