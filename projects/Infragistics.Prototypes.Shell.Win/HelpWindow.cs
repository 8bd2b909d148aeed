/*
 * Shows a URL in a scrollable ExtendedWebBrowser whose page scripts can call back into
 * SilverlightInterface through HelpWindowScriptObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Prototypes.Shell.Win 
{
	public class HelpWindow : Form 
	{
		private readonly ExtendedWebBrowser _browser;

		public HelpWindow(SilverlightInterface toSilverlight) 
		{
			StartPosition = FormStartPosition.Manual;

			// This browser is built without a NativeHost, so the Ctrl+V paste interception stays
			// off here.
			_browser = new ExtendedWebBrowser
			{
				Dock = DockStyle.Fill,
				Location = new Point(0, 0),
				MinimumSize = new Size(20, 20),
				TabIndex = 0,
				ScrollBarsEnabled = true,
				ObjectForScripting = new HelpWindowScriptObject(toSilverlight)
			};
			Icon = new Icon(ResourceHelper.Icon);

			Controls.Add(_browser);
		}

		public void Show(string url) 
		{
			_browser.Url = new Uri(url);
			base.Show();
		}

		protected override void OnFormClosing(FormClosingEventArgs e) 
		{
			_browser.Dispose();
			base.OnFormClosing(e);
		}
	}
}
