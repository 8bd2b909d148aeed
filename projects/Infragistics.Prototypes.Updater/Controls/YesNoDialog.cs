using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Updater.Controls.Primitives;

namespace Infragistics.Prototypes.Updater.Controls
{
    /// <summary>
    /// The YesNoDialog is a dialog control that shows a user-defined message in a prompt window 
    /// with two buttons that will invoke a callback.
    /// </summary>
    public class YesNoDialog:DialogBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="YesNoDialog"/> class.
        /// </summary>
        public YesNoDialog():base()
        {
            this.DefaultStyleKey =typeof(YesNoDialog);           
        }

        /// <summary>
        /// Helper method to show a dialog with specified content.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="header">The header.</param>
        /// <param name="yesButton">The yes button.</param>
        /// <param name="noButton">The no button.</param>
        /// <param name="onDismiss">The callback to invoke when the user closes the dialog.</param>
        /// <returns>The instance of the dialog shown.</returns>
        public static DialogBase Show(string text, string header, string yesButton, string noButton, Action<YesNoResultEventArgs> onDismiss)
        {           
            var  dialog = new YesNoDialog();           
            dialog.DialogText.Text = text;
            dialog.NoButton.Text = noButton;
            dialog.YesButton.Text = yesButton;
            dialog.HeaderText.Text = header;
            // Dismissed is the only way the result comes back. A null onDismiss is allowed and
            // simply ignores the result.
            dialog.Dismissed += (s, e) => { if (onDismiss != null) onDismiss(e); };
            // Show returns immediately, before the user answers, so callers must not expect a
            // result from the return value.
            return dialog.Show();
        }
    }
}
