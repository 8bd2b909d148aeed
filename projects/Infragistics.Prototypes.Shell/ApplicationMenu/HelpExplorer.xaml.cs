/*
 * Hosts a help page in a browser control and turns script notifications from that page into
 * requests to open an example in the shell. Navigate loads the page and stores the shell services,
 * the notify handler is attached after each load, and Dispose detaches both handlers.
 */
using System;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class HelpExplorer : UserControl
    {
        private IShellServices _services;

        public HelpExplorer()
        {
            this.InitializeComponent();
            HelpBrowser.LoadCompleted += this.HelpBrowserLoadCompleted;
        }
        public void Dispose()
        {
            this.HelpBrowser.LoadCompleted -= this.HelpBrowserLoadCompleted;
            this.HelpBrowser.ScriptNotify -= this.HelpBrowserScriptNotify;
        }
        public void Navigate(Uri url, IShellServices services)
        {
            HelpBrowser.Navigate(url);
            _services = services;
        }

        private void HelpBrowserLoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Removing before adding keeps exactly one subscription however many pages load.
            HelpBrowser.ScriptNotify -= this.HelpBrowserScriptNotify;
            HelpBrowser.ScriptNotify += this.HelpBrowserScriptNotify;
        }

        private void HelpBrowserScriptNotify(object sender, NotifyEventArgs e)
        {
            // Notifications that arrive before Navigate has supplied services are dropped.
            if ( _services != null )
            {
                _services.OpenExample( e.Value, null );
                System.Windows.Application.Current.MainWindow.Activate( );
            }
        }
    }
}
