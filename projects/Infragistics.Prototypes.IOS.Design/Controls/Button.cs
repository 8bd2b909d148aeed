/*
 * A WPF button whose TextAlignment dependency property drives HorizontalContentAlignment: each
 * change runs a callback that maps Left, Right and Center to the matching alignment and Justify to
 * Stretch.
 */
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	public class Button : System.Windows.Controls.Button
	{
		/// <summary>
		/// With no default given, TextAlignment starts at Left, but the callback fires only on a
		/// change, so content alignment keeps the button's own default until another value is set.
		/// </summary>
		public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(Button), new PropertyMetadata(OnPropertyChanged));

		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var button = (Button)d;
			button.SetHorizontalContentAlignment();
		}

		private void SetHorizontalContentAlignment()
		{
			switch (this.TextAlignment)
			{
				case TextAlignment.Left:
					this.HorizontalContentAlignment = HorizontalAlignment.Left;
					break;
				case TextAlignment.Right:
					this.HorizontalContentAlignment = HorizontalAlignment.Right;
					break;
				case TextAlignment.Center:
					this.HorizontalContentAlignment = HorizontalAlignment.Center;
					break;
				case TextAlignment.Justify:
					this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
					break;
			}
		}
	}
}
