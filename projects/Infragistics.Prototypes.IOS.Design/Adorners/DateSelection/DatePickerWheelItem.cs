/*
 * Draws one entry of a date picker wheel with a main and a secondary text. It switches between the
 * Normal and Highlighted visual states of the HighlightStates group to follow IsHighlighted. It
 * applies the state both when the template loads and each time the property changes, so the
 * template's look stays in step with the flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection
{
	[TemplateVisualState(Name = "Normal", GroupName = "HighlightStates")]
	[TemplateVisualState(Name = "Highlighted", GroupName = "HighlightStates")]
	public class DatePickerWheelItem : Control
	{
		public DatePickerWheelItem()
		{
			DefaultStyleKey = typeof(DatePickerWheelItem);
		}

		public static readonly DependencyProperty IsHighlightedProperty =
			DependencyProperty.Register("IsHighlighted", typeof (bool), typeof (DatePickerWheelItem), new PropertyMetadata(false,IsHighlightedChange));

		public bool IsHighlighted
		{
			get { return (bool) GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
		}

		public static readonly DependencyProperty SecondaryTextProperty =
			DependencyProperty.Register("SecondaryText", typeof (string), typeof (DatePickerWheelItem), new PropertyMetadata(null));

		public string SecondaryText
		{
			get { return (string) GetValue(SecondaryTextProperty); }
			set { SetValue(SecondaryTextProperty, value); }
		}

		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof (string), typeof (DatePickerWheelItem), new PropertyMetadata(null));

		public string Text
		{
			get { return (string) GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Applies the state for the current IsHighlighted value, which may have been set
			// before the template existed.
			UpdateVisualStates();

		}

		private static void IsHighlightedChange(DependencyObject d,DependencyPropertyChangedEventArgs e)
		{
			DatePickerWheelItem item = (DatePickerWheelItem)d;
			item.UpdateVisualStates();
		}

		private void UpdateVisualStates()
		{
			// Uses transitions, so the template's state animations play.
			VisualStateManager.GoToState(this,
										 IsHighlighted ? "Highlighted" : "Normal",
										 true);
		}
	}
}
