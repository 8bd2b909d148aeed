// Stand-in for the vendor's XamMaskedEditor on WPF's TextBox: the mask is held, the text is edited as is.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Editors
{
	public class XamMaskedEditor : TextBox
	{
		public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
			"Mask", typeof(string), typeof(XamMaskedEditor), new PropertyMetadata(null));

		public string Mask
		{
			get { return (string)GetValue(MaskProperty); }
			set { SetValue(MaskProperty, value); }
		}

		public bool IsFocusWithin
		{
			get { return IsKeyboardFocusWithin; }
		}
	}
}
