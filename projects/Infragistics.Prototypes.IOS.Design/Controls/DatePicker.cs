/*
 * Shows a date as the label's text, formatted with en-US rules. A change to DateTime,
 * DisplayCurrentDate or Format calls UpdateText. UpdateText takes either the stored DateTime or
 * the current local time cut to the minute and writes it in the general, short date or short time
 * pattern.
 */
using System;
using Infragistics.Prototypes.Controls;
using Label = Infragistics.Prototypes.Controls.Label;
using System.Windows;
using Infragistics.Prototypes.IOS.Model;
using System.Globalization;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	public class DatePicker : Label
	{
		/// <summary>
		/// Change callbacks do not run for default values, so Text is set only after one of the
		/// three properties first changes.
		/// </summary>
		public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register("DateTime", typeof(DateTime), typeof(DatePicker), new PropertyMetadata(default(DateTime), PropertyChanged));
		public static readonly DependencyProperty DisplayCurrentDateProperty = DependencyProperty.Register("DisplayCurrentDate", typeof(bool), typeof(DatePicker), new PropertyMetadata(false, PropertyChanged));
		public static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format", typeof(DatePickerFormat), typeof(DatePicker), new PropertyMetadata(DatePickerFormat.DateTime, PropertyChanged));

		/// <summary>
		/// A fixed culture keeps the text the same whatever the machine's culture is.
		/// </summary>
		private readonly CultureInfo _enUS = new CultureInfo("en-us");
		/// <summary>
		/// Holds the value that was last formatted. Only UpdateText reads or writes it.
		/// </summary>
		private DateTime _dateTime;

		public DateTime DateTime
		{
			get { return (DateTime)GetValue(DateTimeProperty); }
			set { SetValue(DateTimeProperty, value); }
		}

		public bool DisplayCurrentDate
		{
			get { return (bool)GetValue(DisplayCurrentDateProperty); }
			set { SetValue(DisplayCurrentDateProperty, value); }
		}

		public DatePickerFormat Format
		{
			get { return (DatePickerFormat)GetValue(FormatProperty); }
			set { SetValue(FormatProperty, value); }
		}

		private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var datePicker = (DatePicker)d;
			datePicker.UpdateText();
		}

		private void UpdateText()
		{
			// Seconds are dropped. The current time is read only when a property changes, so the
			// shown time does not advance with the clock.
			_dateTime = DisplayCurrentDate ? new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, 0) : DateTime;

			// "g" gives month/day/year with hour:minute and AM/PM, "d" the date alone and "t" the
			// time alone. A format with no case leaves Text unchanged.
			switch (Format)
			{
				case DatePickerFormat.DateTime:
					Text = _dateTime.ToString("g", _enUS);
					break;
				case DatePickerFormat.Date:
					Text = _dateTime.ToString("d", _enUS);
					break;
				case DatePickerFormat.Time:
					Text = _dateTime.ToString("t", _enUS);
					break;
			}
		}
	}
}
