/*
 * Child window whose OK, Cancel and Escape actions set DialogResult, which closes the window and
 * reports the outcome: true for OK, false for Cancel or Escape.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALTADEX.GUI
{
    public partial class PageChildWindow : ChildWindow
    {
        public PageChildWindow()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ChildWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Escape is handled on key release.
                DialogResult = false;
            }
        }
    }
}
