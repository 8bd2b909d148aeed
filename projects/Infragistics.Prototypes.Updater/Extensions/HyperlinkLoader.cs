/*
 * Opens a URI by creating a HyperlinkButton subclass that is never displayed and calling its
 * protected OnClick, which navigates to NavigateUri. The target is a new window, or the current
 * one when EnvironmentHelper reports both IsHosted and IsMac. Exceptions are swallowed.
 */
namespace Infragistics.Prototypes.Updater.Extensions
{
    using System;
    using System.Windows.Controls;

    public static class HyperlinkLoader
    {
        public static void Open(Uri uri)
        {
            Loader loader = new Loader();
            loader.OpenUri(uri);
        }

        public class Loader : HyperlinkButton
        {
            public void OpenUri(Uri uri)
            {
                try
                {
                    this.TargetName = EnvironmentHelper.IsHosted && EnvironmentHelper.IsMac ? string.Empty : "_blank";
                    this.NavigateUri = uri;
                    this.OnClick();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
