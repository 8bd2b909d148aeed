/*
 * Holds the state behind one wheel: its items, the wheel type, its width and whether its current
 * selection is invalid. The wheel control calls OnSelectionChange when the user picks an item, and
 * this object raises SelectionChanged to its listeners with the old and new items.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection
{
	public class DatePickerWheelData : DependencyObject
	{
		public DatePickerWheelData()
		{
			// Assigned per instance because a collection given as the registered default would be
			// shared by every instance.
			Items = new ObservableCollection<DatePickerWheelItemData>();
		}

		public static readonly DependencyProperty IsInvalidSelectionProperty =
			DependencyProperty.Register("IsInvalidSelection", typeof(bool), typeof(DatePickerWheelData), new PropertyMetadata(false));

		public bool IsInvalidSelection
		{
			get
			{
				return (bool)GetValue(IsInvalidSelectionProperty);
			}
			set
			{
				SetValue(IsInvalidSelectionProperty, value);
			}
		}

		public static readonly DependencyProperty ItemsProperty =
			DependencyProperty.Register("Items", typeof(ObservableCollection<DatePickerWheelItemData>), typeof(DatePickerWheelData), new PropertyMetadata(null));

		public ObservableCollection<DatePickerWheelItemData> Items
		{
			get
			{
				return (ObservableCollection<DatePickerWheelItemData>)GetValue(ItemsProperty);
			}
			set
			{
				SetValue(ItemsProperty, value);
			}
		}

		public static readonly DependencyProperty WheelTypeProperty =
			DependencyProperty.Register("WheelType", typeof (DatePickerWheelType), typeof (DatePickerWheelData), new PropertyMetadata(DatePickerWheelType.Hour));

		public DatePickerWheelType WheelType
		{
			get { return (DatePickerWheelType) GetValue(WheelTypeProperty); }
			set {
				SetValue(WheelTypeProperty, value);
			}
		}

		public static readonly DependencyProperty WidthProperty =
			DependencyProperty.Register("Width", typeof (double), typeof (DatePickerWheelData), new PropertyMetadata(0.0));

		public double Width
		{
			get { return (double) GetValue(WidthProperty); }
			set { SetValue(WidthProperty, value); }
		}

		public delegate void SelectionChangeHandler(DatePickerWheelData sender, DatePickerSelectionChangeEventArgs data);

		public event SelectionChangeHandler SelectionChanged;

		/// <summary>
		/// Does nothing when no handler is attached; oldItem may be null if nothing was selected
		/// before.
		/// </summary>
		public void OnSelectionChange(DatePickerWheelItemData oldItem, DatePickerWheelItemData item)
		{
			if (SelectionChanged != null)
				SelectionChanged(this,
				                 new DatePickerSelectionChangeEventArgs(oldItem, item));
		}
	}
}
