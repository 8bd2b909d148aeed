/*
 * Extends TextBox with commit-and-cancel keys: Enter pushes the text to its binding and drops
 * focus unless validation fails, and Escape restores the text captured when focus arrived and
 * drops focus. SelectOnFocus decides whether focusing selects everything, puts the caret at the
 * end or leaves the selection alone. The snapshot taken in OnGotFocus lasts until OnLostFocus.
 * Each TextChanged records the current text, so undo and redo can be swallowed while the box is
 * empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
	public class ExtendedTextBox : TextBox
	{
		public static readonly DependencyProperty SelectOnFocusProperty = DependencyProperty.Register("SelectOnFocus", typeof(SelectOption),
			typeof(ExtendedTextBox), new PropertyMetadata(SelectOption.Default));

		public static readonly DependencyProperty KeepPreviousTextOnUndoToEmptyProperty =
			DependencyProperty.Register("KeepPreviousTextOnUndoToEmpty", typeof(bool), typeof(ExtendedTextBox), new PropertyMetadata(false));

		public ExtendedTextBox()
		{
			this.TextChanged += this.OnTextChanged;
		}

		public SelectOption SelectOnFocus
		{
			get { return (SelectOption)this.GetValue(SelectOnFocusProperty); }
			set { this.SetValue(SelectOnFocusProperty, value); }
		}

		public bool KeepPreviousTextOnUndoToEmpty
		{
			get { return (bool)this.GetValue(KeepPreviousTextOnUndoToEmptyProperty); }
			set { this.SetValue(KeepPreviousTextOnUndoToEmptyProperty, value); }
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);

			this._originalText = null;
		}

		/// <summary>
		/// Text on entering focus, restored by Escape. It is null between focus sessions, and
		/// Escape then restores nothing.
		/// </summary>
		private string _originalText;
		/// <summary>
		/// Updated by every TextChanged, so it holds the current text. OnTextChanged is virtual,
		/// and overrides must call the base to keep this value current.
		/// </summary>
		private string _previousText = string.Empty;
		protected virtual void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			this._previousText = this.Text;
		}

		protected override void OnGotFocus(RoutedEventArgs e)
		{
			this._originalText = this.Text;

			if (!string.IsNullOrEmpty(this._originalText))
			{
				if (this.SelectOnFocus == SelectOption.All)
				{
					// Example: with "abc", All calls Select(0, 3) to select every character, while
					// End calls Select(3, 0) to put the caret after the last one.
					this.Select(0, this._originalText.Length);
				}
				else if (this.SelectOnFocus == SelectOption.End)
				{
					this.Select(this._originalText.Length, 0);
				}
			}

			base.OnGotFocus(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Example: after "abc" is deleted to empty, Ctrl+Z is marked handled and returns
			// before base.OnKeyDown, so the TextBox never undoes and the box stays empty.
			if (this.KeepPreviousTextOnUndoToEmpty && IsUndoRedo(e) && string.IsNullOrEmpty(this._previousText))
			{
				e.Handled = true;
				return;
			}
			else if (e.Key == Key.Enter)
			{
				BindingExpression bindingExpression = this.GetBindingExpression(TextBox.TextProperty);
				if (bindingExpression != null)
				{
					bindingExpression.UpdateSource();
					// When the pushed value fails validation, the method returns before Blur and
					// base.OnKeyDown, so focus stays for correction.
					if (Validation.GetErrors(this).Count > 0)
					{
						return;
					}
				}

				this.Blur();
			}
			else if (e.Key == Key.Escape)
			{
				if (_originalText != null)
				{
					this.Text = this._originalText;
				}

				this.Blur();
			}

			base.OnKeyDown(e);
		}

		private static bool IsUndoRedo(KeyEventArgs e)
		{
			// Apple is accepted next to Control, so Command+Z and Command+Y count as undo and redo
			// too.
			return (e.Key == Key.Z || e.Key == Key.Y) && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Apple)) != 0;
		}

		private void Blur()
		{
			// Disabling the focused control makes it lose focus, and enabling it again at once
			// leaves it usable, so focus leaves without a named target.
			this.IsEnabled = false;
			this.IsEnabled = true;
		}
	}
}
