/*
 * Hosts a web browser control that shows help pages and turns script notifications from those
 * pages into opened examples. Navigate loads the page and stores the services, and each completed
 * load reattaches the ScriptNotify handler. A notification's value goes to OpenExample as the
 * example location and the main window is activated. Nothing happens until services have been
 * provided. Dispose detaches both handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class HelpExplorer : UserControl
    {
        private IShellServices _services;

        public HelpExplorer()
        {
            InitializeComponent();
            HelpBrowser.LoadCompleted += HelpBrowserLoadCompleted;
        }

        public void Dispose()
        {
            HelpBrowser.LoadCompleted -= HelpBrowserLoadCompleted;
            HelpBrowser.ScriptNotify -= HelpBrowserScriptNotify;
        }

        public void Navigate(Uri url, IShellServices services)
        {
            HelpBrowser.Navigate(url);
            _services = services;
        }

        private void HelpBrowserLoadCompleted(object sender, NavigationEventArgs e)
        {
            // Runs on every load; the handler is removed first so it stays attached only once.
            HelpBrowser.ScriptNotify -= HelpBrowserScriptNotify;
            HelpBrowser.ScriptNotify += HelpBrowserScriptNotify;
        }

        private void HelpBrowserScriptNotify(object sender, NotifyEventArgs e)
        {
            string url = e.Value;
            if (_services != null)
            {
                _services.OpenExample(url, null);
                App.Current.MainWindow.Activate();
            }
        }
    }
}
