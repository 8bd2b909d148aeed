// Stand-in for the vendor's XamMaskedEditor on WPF's TextBox: its Mask is applied through part 041's mask engine (see MaskedText).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Editors
{
	public class XamMaskedEditor : TextBox
	{
		public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
			"Mask", typeof(string), typeof(XamMaskedEditor), new PropertyMetadata(null, (d, e) => ((XamMaskedEditor)d).OnMaskChanged()));

		private MaskManager _maskManager;

		public string Mask
		{
			get { return (string)GetValue(MaskProperty); }
			set { SetValue(MaskProperty, value); }
		}

		public bool IsFocusWithin
		{
			get { return IsKeyboardFocusWithin; }
		}

		private void OnMaskChanged()
		{
			_maskManager = MaskedText.Create(Mask);
			if (_maskManager != null)
				Text = MaskedText.Apply(_maskManager, Text);
		}

		// Text set from outside (a binding, a deletion) is read into the mask again.
		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			if (_maskManager != null)
			{
				var text = MaskedText.Apply(_maskManager, Text);
				if (text != Text)
				{
					Text = text;
					return;
				}
			}
			base.OnTextChanged(e);
		}

		protected override void OnPreviewTextInput(TextCompositionEventArgs e)
		{
			if (_maskManager == null || IsReadOnly || string.IsNullOrEmpty(e.Text))
			{
				base.OnPreviewTextInput(e);
				return;
			}
			e.Handled = true;
			var caret = MaskedText.Type(_maskManager, Text, CaretIndex, e.Text[0]);
			Text = MaskedText.Present(_maskManager);
			CaretIndex = caret;
		}
	}
}
