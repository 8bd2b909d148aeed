/*
 * Supplies player-wide settings: the share download handler's address under the server root, and a
 * fixed Player deployment mode.
 */
namespace Infragistics.Prototypes.Player
{
	public static class AppConfig
	{
		public static string ShareServiceUrl
		{
			 get
			 {
				 return UriExtensions.Combine( UriExtensions.ServerRoot, "share/ShareDownload.ashx" )
					 .ToString();
			 }
		}

		public static Prototypes.Services.DeploymentMode DeploymentMode
		{
			get { return Services.DeploymentMode.Player; }
		}
	}
}
