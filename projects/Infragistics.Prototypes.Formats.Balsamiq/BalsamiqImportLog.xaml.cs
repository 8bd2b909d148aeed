/*
 * Dialog that displays generated text: Show fills the result text box before opening the window,
 * and the confirm handler sets DialogResult to true, which closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public partial class BalsamiqImportLog : ChildWindow
    {
        public BalsamiqImportLog()
        {
            InitializeComponent();
        }

        public void Show(string generatedCode)
        {
            ResultTextBox.Text = generatedCode;

            base.Show();
        }

        public void OnConfirmClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
