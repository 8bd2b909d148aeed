/*
 * Shows the keyboard shortcuts dialog with a platform-specific download link and a new
 * HelpShortcutsViewModel as its data context.
 */
using System;
using Infragistics.Prototypes.Controls;

using Infragistics.Prototypes.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class HelpShortcutsDialog : ExtendedChildWindow
    {
        public HelpShortcutsDialog()
        {
            InitializeComponent();

            // Mac gets the Mac URL and any other platform gets the Windows one; new Uri throws if
            // the string is not a valid absolute URI.
            string url = EnvironmentHelper.IsMac ? SR.UrlCheetSheetMac : SR.UrlCheetSheetWin;

            this.DownloadLink.NavigateUri = new Uri(url);
        }

        public static void ShowDialog()
        {
            var win = new HelpShortcutsDialog()
                        {
                            DataContext = new HelpShortcutsViewModel(true),
                        };

            win.Show();
        }
    }
}
