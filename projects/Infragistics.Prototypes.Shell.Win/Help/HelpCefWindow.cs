using Infragistics.Prototypes.Shell.Win.Browser;

namespace Infragistics.Prototypes.Shell.Win.Help
{
    /// <summary>
    /// Shows a help page in a browser window; the page is loaded from its own address, so no local
    /// resources are served to it.
    /// </summary>
    public class HelpCefWindow : CefWebBrowserWindow
    {
        public HelpCefWindow(SilverlightInterface toSilverlight)
            : base(toSilverlight, null)
        {
        }

        public void Show(string url)
        {
            StartPage = url;
            Show();
        }
    }
}
