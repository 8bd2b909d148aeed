using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Infragistics.Models.PropertyEditor.EditControls
{
	/// <summary>
	/// A <see cref="PropertyEditorControl"/> control that shows an editable <see cref="String"/> value.
	/// </summary>
	public class TextEditor : PropertyEditorControl
	{
		/// <summary>
		/// Identifies the <see cref="UpdateOnTextChange"/> dependency property. 
		/// </summary>
		public static readonly DependencyProperty UpdateOnTextChangeProperty = DependencyProperty.Register("UpdateOnTextChange", typeof(bool), typeof(TextEditor), new PropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="SelectAllOnFocus"/> dependency property. 
		/// </summary>
		public static readonly DependencyProperty SelectAllOnFocusProperty = DependencyProperty.Register("SelectAllOnFocus", typeof(bool), typeof(TextEditor), null);
		
		/// <summary>
		/// Identifies the <see cref="EditorToolTip"/> dependency property. 
		/// </summary>
		public static readonly DependencyProperty EditorToolTipProperty = DependencyProperty.Register("EditorToolTip", typeof(string), typeof(TextEditor), new PropertyMetadata(null));

		TextBox _textBox;
		bool _editing;
		/// <summary>
		/// These keys are marked handled in TextBoxKeyDown so they stop at the text box and are not
		/// handled again by elements that contain the editor.
		/// </summary>
		readonly List<Key> _handledKeys = new List<Key>() { Key.Delete, Key.Up, Key.Left, Key.Right, Key.Down };

		/// <summary>
		/// Initializes a new instance of the <see cref="TextEditor"/> class.
		/// </summary>
		public TextEditor()
			: base(null)
		{
			// Set the default style key to map the custom style to the editor.
			this.DefaultStyleKey = typeof(TextEditor);
			// The control itself never takes tab focus; focus goes to the inner text box instead,
			// as FocusInnerEditor does.
			this.IsTabStop = false;
		}
		
		/// <summary>
		/// Gets or sets the tool tip to display when showing the editor.
		/// </summary>
		public string EditorToolTip
		{
			get { return (string)this.GetValue(EditorToolTipProperty); }
			set { this.SetValue(EditorToolTipProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the editor will update the underlying property owner value as the value changes.
		/// </summary>
		/// <remarks>
		/// If set to false the value is updated when the editor loses focus.
		/// </remarks>
		public bool UpdateOnTextChange
		{
			get { return (bool)this.GetValue(UpdateOnTextChangeProperty); }
			set { this.SetValue(UpdateOnTextChangeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the text will be selected whenever the editor gets focus.
		/// </summary>
		public bool SelectAllOnFocus
		{
			get { return (bool)this.GetValue(SelectAllOnFocusProperty); }
			set { this.SetValue(SelectAllOnFocusProperty, value); }
		}

		/// <summary>
		/// Selects all the text.
		/// </summary>
		public void SelectValue()
		{
			// Call this only after the template is applied, because _textBox is null until then.
			this._textBox.SelectAll();
		}

		/// <inheritdoc/>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// If the template has no part named "TextBox", the editor attaches no handlers and
			// shows nothing editable.
			this._textBox = this.GetTemplateChild("TextBox") as TextBox;
			if (this._textBox == null)
				return;

			this._textBox.TextChanged += this.TextBoxTextChanged;
			this._textBox.KeyDown += this.TextBoxKeyDown;
			// A null Value is shown as empty text.
			var txt = this.Value != null ? this.Value.ToString() : string.Empty;
			this._textBox.Text = txt;

			this.ConfigureEditEvents();
		}

		/// <inheritdoc/>
		public override Type GetControlExpectedType()
		{
			return typeof(string);
		}

		/// <inheritdoc/>
		public override bool FocusInnerEditor()
		{
			if (this._textBox == null)
			{
				// Focus can be requested before the template has been applied, so apply it here to
				// create the text box.
				this.ApplyTemplate();

				this._textBox = this.GetTemplateChild("TextBox") as TextBox;
			}

			return this._textBox != null && this._textBox.Focus();
		}

		/// <inheritdoc/>
		protected override void ConfigureEditEvents()
		{
			if (this._textBox != null)
			{
				this._textBox.GotFocus += this.TextBoxGotFocus;
				this._textBox.LostFocus += this.TextBoxLostFocus;
			}
		}

		/// <inheritdoc/>
		protected override void ValueChanged()
		{
			var txt = this.Value != null ? this.Value.ToString() : string.Empty;
			if (this._textBox != null)
			{
				this._textBox.Text = txt;
			}
		}

		void TextBoxGotFocus(object sender, RoutedEventArgs e)
		{
			// In live mode the edit session opens on focus. In deferred mode, begin and a single
			// commit happen together in EndTextEditorEdit.
			if (this.UpdateOnTextChange)
				this.RaiseBeginEdit();

			this._editing = true;
			if (this.SelectAllOnFocus)
				this._textBox.SelectAll();
		}

		void TextBoxLostFocus(object sender, RoutedEventArgs e)
		{
			// Enter already ends the edit and clears _editing, so the LostFocus that follows does
			// not commit or end the edit a second time unless the text has changed since.
			if (this._editing)
			{
				this.EndTextEditorEdit();
			}
		}

		void EndTextEditorEdit()
		{
			if (!this.UpdateOnTextChange)
			{
				this.RaiseBeginEdit();
				this.InvokePropertyChanged(this._textBox.Text);
			}

			this._editing = false;
			this.RaiseEndEdit();
		}

		void TextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			if (this.UpdateOnTextChange)
				this.InvokePropertyChanged(this._textBox.Text);
			else
				this._editing = true;
		}

		void TextBoxKeyDown(object sender, KeyEventArgs e)
		{
			// If Enter is pressed complete the edit session.
			if (e.Key == Key.Enter)
				this.EndTextEditorEdit();

			// If it is a handled key or if CTRL is being pressed, we want to handle the key.
			if (this._handledKeys.Contains(e.Key) || Keyboard.Modifiers == ModifierKeys.Control)
			{
				e.Handled = true;
			}
		}
	}
}
