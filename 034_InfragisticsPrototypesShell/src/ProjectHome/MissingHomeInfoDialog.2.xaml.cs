/*
 * Shows a child window with a close button, which the click handler dismisses. Each ShowDialog
 * call builds a fresh instance and stores it in a static field, replacing any earlier reference.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Infragistics.Prototypes.Controls;

    /// <summary>
    /// Interaction logic for MissingHomeInfoDialog.xaml
    /// </summary>
    public partial class MissingHomeInfoDialog : ExtendedChildWindow
    {
        static MissingHomeInfoDialog _Instance;
        public MissingHomeInfoDialog()
        {            
            InitializeComponent();

            this.HasCloseButton = true;
        }

        public static void ShowDialog()
        {
            // A window that is already open is not closed here; only the reference to it is
            // replaced.
            _Instance = new MissingHomeInfoDialog();
            _Instance.Show();
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
