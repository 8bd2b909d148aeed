using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Extends the <see cref="System.Windows.Controls.TextBox"/> to allow exposing an <see cref="IsUndoEnabled"/> property.
	/// </summary>
	public class EmbeddedTextBox : TextBox
	{
		/// <summary>
		/// Registered in the static constructor so the field is assigned before any instance
		/// exists. The default of true keeps undo enabled.
		/// </summary>
		static EmbeddedTextBox()
		{
			EmbeddedTextBox.IsUndoEnabledProperty = DependencyPropertyUtilities.Register(
				"IsUndoEnabled",
				typeof(bool), typeof(EmbeddedTextBox),
				DependencyPropertyUtilities.CreateMetadata(
					true));
		}

		/// <summary>
		/// Intializes a new instance of the <see cref="EmbeddedTextBox"/> control.
		/// </summary>
		public EmbeddedTextBox()
		{
			// Points at this type so its own default style applies instead of the TextBox style.
			this.DefaultStyleKey = typeof(EmbeddedTextBox);
		}

        #region Base class overrides

        /// <summary>
        /// Called when the user presses a key.
        /// </summary>
        /// <param name="e">The KeyEventArgs instance containing the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // With undo disabled, Ctrl+Z, Alt+Backspace and Ctrl+Y are swallowed before the base
            // class can act on them. Modifiers are compared exactly, so a combination with an
            // extra modifier such as Ctrl+Shift+Z still reaches the base.
            if (!this.IsUndoEnabled)
            {
                ModifierKeys modifiers = PresentationUtilities.GetCurrentModifierKeys();

                if (modifiers == ModifierKeys.Control && e.Key == Key.Z)
                    return;

                if (modifiers == ModifierKeys.Alt && e.Key == Key.Back)
                    return;

                if (modifiers == ModifierKeys.Control && e.Key == Key.Y)
                    return;
            }

            // Only keys not swallowed above get here.
            base.OnKeyDown(e);
        }
        #endregion //Base class overrides

        #region Properties

        #region IsUndoEnabled

        /// <summary>
        /// Identifies the <see cref="IsUndoEnabled"/> dependency property
        /// </summary>
        /// <seealso cref="IsUndoEnabled"/>
        public static readonly DependencyProperty IsUndoEnabledProperty;

        /// <summary>
        /// Returns/sets whether undo is allowed. 
        /// </summary>
        /// <seealso cref="IsUndoEnabledProperty"/>
        public bool IsUndoEnabled
        {
            get
            {
                return (bool)this.GetValue(EmbeddedTextBox.IsUndoEnabledProperty);
            }
            set
            {
                this.SetValue(EmbeddedTextBox.IsUndoEnabledProperty, value);
            }
        }
        #endregion //IsUndoEnabled
        #endregion //Properties
    }
}
