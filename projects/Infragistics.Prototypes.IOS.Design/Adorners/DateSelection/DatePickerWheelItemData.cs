using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection
{
    /// <summary>
    /// One entry on a wheel. The wheel moves IsSelected between its items, keeping at most one set,
    /// and compares items by reference.
    /// </summary>
    public class DatePickerWheelItemData : DependencyObject
	{
		/// <summary>
		/// Controls the display text of the <see cref="DatePickerWheelItem"/>.
		/// </summary>
		public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DatePickerWheelItemData), new PropertyMetadata(null));

		/// <summary>
		/// Controls whether this item is selected.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(DatePickerWheelItemData), new PropertyMetadata(false));

		/// <summary>
		/// Controls whether this item is highlighted.
		/// </summary>
		public static readonly DependencyProperty IsHighlightedProperty =
			DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(DatePickerWheelItemData), new PropertyMetadata(false));

		/// <summary>
		/// Controls the display text of the secondary text of the <see cref="DatePickerWheelItem"/>.
		/// </summary>
		public static readonly DependencyProperty SecondaryTextProperty =
			DependencyProperty.Register("SecondaryText", typeof(string), typeof(DatePickerWheelItemData), new PropertyMetadata(null));

    	public string SecondaryText
    	{
			get { return (string)GetValue(SecondaryTextProperty); }
			set { SetValue(SecondaryTextProperty, value); }
    	}
		public bool IsHighlighted
    	{
			get { return (bool)GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
    	}

    	public string Text
    	{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
    	}

    	public bool IsSelected
    	{
			get { return (bool) GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
    	}

    	/// <summary>
    	/// Plain CLR property, so unlike the others it raises no change notification and binding
    	/// does not see updates.
    	/// </summary>
    	public System.DateTime Date { get; set; }
	}
}
