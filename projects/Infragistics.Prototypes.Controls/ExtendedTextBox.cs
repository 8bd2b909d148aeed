/*
 * A text box with key and focus behaviour. On focus it records the text and can select all of it
 * or move the caret to the end. Enter pushes the Text binding to its source and leaves the box
 * unless validation reports errors; Escape restores the text recorded at focus and leaves. Leaving
 * is a disable/enable toggle that AllowBlur can turn off. A separate custom validation flag drives
 * the CustomValid, CustomInvalidFocused and CustomInvalidUnfocused visual states, updated on focus
 * changes and whenever the flag changes.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
	public class ExtendedTextBox : TextBox
	{
		/// <summary>
		/// Text at the moment focus arrived; null while unfocused, and Escape leaves Text alone
		/// when it is null.
		/// </summary>
		private string _originalText;
	    /// <summary>
	    /// Updated after each change, so it holds the current text rather than the text before the
	    /// edit.
	    /// </summary>
	    private string _previousText = string.Empty;
        public ExtendedTextBox()
        {
            TextChanged += OnTextChanged;

		    GotFocus += TextBoxGotFocus;
		    LostFocus += TextBoxLostFocus;

            // Blur is on by default; with it off, Enter and Escape keep focus in the box.
            AllowBlur = true;
        }

        public string CustomValidationMessage
        {
            get { return (string)GetValue(CustomValidationMessageProperty); }
            set { SetValue(CustomValidationMessageProperty, value); }
        }

        public static readonly DependencyProperty KeepPreviousTextOnUndoToEmptyProperty = DependencyProperty.Register("KeepPreviousTextOnUndoToEmpty", typeof(bool), typeof(ExtendedTextBox), new PropertyMetadata(false));

        public static readonly DependencyProperty SelectOnFocusProperty = DependencyProperty.Register("SelectOnFocus", typeof(SelectOption), typeof(ExtendedTextBox), new PropertyMetadata(SelectOption.Default));

		public static readonly DependencyProperty HasCustomValidationErrorsProperty =
			DependencyProperty.Register("HasCustomValidationErrors",
										typeof(bool),
										typeof(ExtendedTextBox),
										new PropertyMetadata(false, OnHasValidationErrorsChanged));

        public static readonly DependencyProperty CustomValidationMessageProperty =
			DependencyProperty.Register("CustomValidationMessage",
										typeof(string),
										typeof(ExtendedTextBox),
										new PropertyMetadata(null));

		public bool HasCustomValidationErrors
		{
			get { return (bool)GetValue(HasCustomValidationErrorsProperty); }
			set { SetValue(HasCustomValidationErrorsProperty, value); }
		}


		public SelectOption SelectOnFocus
		{
			get { return (SelectOption)GetValue(SelectOnFocusProperty); }
			set { SetValue(SelectOnFocusProperty, value); }
		}

        public bool KeepPreviousTextOnUndoToEmpty
        {
            get { return (bool) GetValue(KeepPreviousTextOnUndoToEmptyProperty); }
            set { SetValue(KeepPreviousTextOnUndoToEmptyProperty, value); }
        }

        public bool AllowBlur { get; set; }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            _originalText = null;
        }

        /// <summary>
        /// Subclasses overriding this must call it to keep the undo guard in OnKeyDown working.
        /// </summary>
        protected virtual void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            _previousText = Text;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            _originalText = this.Text;

            // With "abc" and All, the range 0..3 is selected; with End the caret sits at 3 with no
            // selection. Empty text leaves the caret as the base sets it.
            if (!string.IsNullOrEmpty(_originalText))
            {
                if (this.SelectOnFocus == SelectOption.All)
                {
                    this.Select(0, _originalText.Length);
                }
                else if (SelectOnFocus == SelectOption.End)
                {
                    this.Select(_originalText.Length, 0);
                }    
            }
            
            base.OnGotFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Because _previousText is the current text, this swallows undo/redo only while the
            // box is empty; for example, after deleting everything, Ctrl+Z does nothing. The
            // modifiers must be exactly Control or exactly Windows, so Ctrl+Shift+Z is not caught.
            if(KeepPreviousTextOnUndoToEmpty && IsUndoRedo(e) && string.IsNullOrEmpty(_previousText))
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Enter)
            {
                // validate when Enter is pressed
                var bindingExpression = this.GetBindingExpression(TextBox.TextProperty);
                if (bindingExpression != null)
                {
                    // UpdateSource runs the binding's validation, whose results
                    // Validation.GetErrors then reports.
                    bindingExpression.UpdateSource();

                    var errors = Validation.GetErrors(this);
                    if (errors.Count > 0)
                    {
                        // don't blur if there are errors
                        return;
                    }
                }

                // A box with no Text binding always leaves on Enter.
                Blur();
            }
            else if (e.Key == Key.Escape)
            {
                // revert to original value when Escape is pressed
                if (_originalText != null)
                {
                    // Setting Text raises TextChanged, which also refreshes _previousText.
                    this.Text = _originalText;
                }

                Blur();
            }

            // The base handler still runs for Enter and Escape; only the error case and the undo
            // guard return before it.
            base.OnKeyDown(e);
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Focus changes set only the invalid states; CustomValid is set solely when the flag
            // turns false.
            if (!this.HasCustomValidationErrors)
            {
                return;
            }

            VisualStateManager.GoToState(this, "CustomInvalidUnfocused", true);
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            if (!this.HasCustomValidationErrors)
            {
                return;
            }

            VisualStateManager.GoToState(this, "CustomInvalidFocused", true);
        }

        private static void OnHasValidationErrorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExtendedTextBox eTextBox = (ExtendedTextBox)d;

            if (!eTextBox.HasCustomValidationErrors)
            {
                VisualStateManager.GoToState(eTextBox, "CustomValid", true);
                return;
            }

            // The invalid state depends on whether this box currently holds focus.
            if (FocusManager.GetFocusedElement() == eTextBox)
            {
                VisualStateManager.GoToState(eTextBox, "CustomInvalidFocused", true);
            }
            else
            {
                VisualStateManager.GoToState(eTextBox, "CustomInvalidUnfocused", true);
            }
        }

        private static bool IsUndoRedo(KeyEventArgs e)
        {
            return (e.Key == Key.Z || e.Key == Key.Y) && (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Windows);
        }

        private void Blur()
        {
            // Disabling a focused control takes focus away from it, and re-enabling right away
            // leaves it usable but unfocused; OnLostFocus then clears _originalText.
            if(AllowBlur)
            {
                IsEnabled = false;
                IsEnabled = true;   
            }            
        }
	}
}
