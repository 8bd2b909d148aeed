/*
 * Shows a closable child window that returns no result; ShowDialog creates a fresh instance on
 * every call and keeps only the most recent one in a static field, and the close button handler
 * simply closes it.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class MissingHomeInfoDialog : ExtendedChildWindow
    {
        private static MissingHomeInfoDialog _Instance;
        public MissingHomeInfoDialog()
        {
            InitializeComponent();
            HasCloseButton = true;
        }

        public static void ShowDialog()
        {
            _Instance = new MissingHomeInfoDialog();
            _Instance.Show();
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
