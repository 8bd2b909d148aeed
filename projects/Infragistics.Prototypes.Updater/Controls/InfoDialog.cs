using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Updater.Controls.Primitives;

namespace Infragistics.Prototypes.Updater.Controls
{
    /// <summary>
    /// The InfoDialog is a dialog control that shows a user-defined message in a prompt window with one button.
    /// </summary>
    public class InfoDialog:DialogBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InfoDialog"/> class.
        /// </summary>
        public InfoDialog():base()
        {
            // The style key selects this type's template. Without it the template parts below
            // would not be found.
            this.DefaultStyleKey = typeof(InfoDialog);
            
        }
        
        /// <summary>
        /// Helper method to show a dialog with specified content.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="okButton">The ok button.</param>
        /// <returns>The instance of the Dialog shown.</returns>
        public static DialogBase Show(string text, string okButton)
        {
            var  dialog = new InfoDialog();
            // DialogText and OkButton are used straight after construction, so the template must
            // provide them by then.
            dialog.DialogText.Text = text;
            dialog.OkButton.Text = okButton;
            
            // This overload leaves HeaderText at whatever the template supplies.
            return dialog.Show();
        }

        /// <summary>
        /// Helper method to show a dialog with specified content.
        /// </summary>
        /// <param name="titleText">The title text.</param>
        /// <param name="text">The text.</param>
        /// <param name="okButton">The ok button.</param>
        /// <returns>The instance of the Dialog shown.</returns>
        public static DialogBase Show(string titleText, string text, string okButton)
        {
            var dialog = new InfoDialog();
            dialog.DialogText.Text = text;
            dialog.OkButton.Text = okButton;
            // Header text is set last, after the body and button texts.
            dialog.HeaderText.Text = titleText;

            return dialog.Show();
        }
    }
}
