/*
 * Adds a TextAlignment property to the standard button and sets HorizontalContentAlignment to
 * match whenever the property changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	public class Button : System.Windows.Controls.Button
	{
		public static readonly DependencyProperty TextAlignmentProperty =
			DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(Button), new PropertyMetadata(OnPropertyChanged));

		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		/// <summary>
		/// This callback runs only on a change, so until TextAlignment is first set to a new value
		/// the button keeps whatever HorizontalContentAlignment it already has.
		/// </summary>
		private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var button = (Button)d;

			button.SetHorizontalContentAlignment();
		}

		private void SetHorizontalContentAlignment()
		{
			switch (TextAlignment)
			{
				// Justify maps to Stretch. A value with no case leaves the current alignment in
				// place.
				case TextAlignment.Justify:
					HorizontalContentAlignment = HorizontalAlignment.Stretch;
					break;
				case TextAlignment.Left:
					HorizontalContentAlignment = HorizontalAlignment.Left;
					break;
				case TextAlignment.Center:
					HorizontalContentAlignment = HorizontalAlignment.Center;
					break;
				case TextAlignment.Right:
					HorizontalContentAlignment = HorizontalAlignment.Right;
					break;
			}
		}
	}
}
