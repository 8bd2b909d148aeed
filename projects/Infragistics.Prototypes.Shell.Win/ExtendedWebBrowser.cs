/*
 * Hosts web pages so local content stays in the control while links to other hosts open outside
 * it, and passes a Ctrl+V clipboard image to the owning NativeHost. A navigation to the
 * cancelled-navigation page also logs the user's proxy settings, which are read from the registry
 * through ReadRegistryValue.
 */
using System;
using System.Windows.Forms;
using Infragistics.UX.Logging;
using Microsoft.Win32;

namespace Infragistics.Prototypes.Shell.Win {
	public class ExtendedWebBrowser : WebBrowser {
		private NativeHost _nativeHost;

		/// <summary>
		/// Only this overload sets a host, so browsers built without one never intercept paste.
		/// </summary>
		public ExtendedWebBrowser(NativeHost nativeHost) :this()
		{
			this._nativeHost = nativeHost;
		}

		public ExtendedWebBrowser() {
			AllowWebBrowserDrop = false;
			AllowNavigation = true;
			ScrollBarsEnabled = false;
			IsWebBrowserContextMenuEnabled = false;
			WebBrowserShortcutsEnabled = false;
		}

		public override bool PreProcessMessage(ref Message msg) {
			const int WM_KEYDOWN = 0x100;

			if (msg.Msg == WM_KEYDOWN) {
				var key = msg.WParam.ToInt32();
				var modifiers = Control.ModifierKeys;
				// Control must be the only modifier held. The method always returns false, so the
				// key still gets normal processing.
				if (key == (int) Keys.V && modifiers == Keys.Control && _nativeHost != null) {
					var image = Clipboard.GetImage();
					_nativeHost.PasteImage(image);
				}
			}
			return false;
		}

		protected override void OnNavigating(WebBrowserNavigatingEventArgs e) {
			try {
				var url = e.Url.ToString();

				if (url.Contains("navcancl.htm")) {
				    _Log.Error("Navigation Canceled {0}", url);
				    LogProxySettings();
				}

				// The check matches the host, or the file name of the intro pages, so only
				// those URLs stay inside. "StartupErrorHandler" URLs are always sent out.
				if ((e.Url.Host != "localhost" &&
					e.Url.Host != "127.0.0.1" &&
					!url.StartsWith("about:blank") &&
					!e.Url.AbsolutePath.EndsWith("/intro.html") &&
					!e.Url.AbsolutePath.EndsWith("/intro-lite.html") &&
					e.Url.Host != "www.youtube.com") ||
                    url.Contains("StartupErrorHandler"))
                {
					// Only absolute http or https URLs go to the shell's default handler, and
					// anything else is just logged. Both cases cancel the navigation here.
					if (e.Url.IsAbsoluteUri &&
						(e.Url.Scheme == Uri.UriSchemeHttp || e.Url.Scheme == Uri.UriSchemeHttps)) {
						System.Diagnostics.Process.Start(e.Url.AbsoluteUri);
					} else {
						_Log.Info("Not opening external link {0}", url);
					}
					e.Cancel = true;
				}
				base.OnNavigating(e);
			} catch (Exception x) {
				_Log.Error(x, "Error while navigating");
			}
		}

	    public static void LogProxySettings() {
			var regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", true);
	        var proxyServer = ReadRegistryValue(regKey, "ProxyServer");
	        var proxyOverride = ReadRegistryValue(regKey, "ProxyOverride");
	        var proxyEnable = ReadRegistryValue(regKey, "ProxyEnable");
	        _Log.Error("Proxy Settings  ProxyServer: '{0}' ProxyOverride: '{1}' ProxyEnable: '{2}'.", proxyServer, proxyOverride, proxyEnable);
	    }

	    /// <summary>
	    /// Yields an empty string when the key is null or the value is missing.
	    /// </summary>
	    public static string ReadRegistryValue(RegistryKey regKey, string name) {
			try {
				return regKey.GetValue(name).ToString();
			} catch (Exception) {
				return String.Empty;
			}
		}

		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ExtendedWebBrowser));
	}
}
