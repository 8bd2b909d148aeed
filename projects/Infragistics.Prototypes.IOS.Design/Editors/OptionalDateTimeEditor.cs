/*
 * Property editor for an optional date and time, using a date picker and a time up-down from its
 * template. It stores the result as a Data value holding a nullable DateTime and its
 * DatePickerFormat. A picker change merges the new date or time part with the other part of the
 * current value and writes it through Property.ConvertFrom. Outside value changes are pushed into
 * the pickers with their handlers detached, so they don't come back as edits. Focus and calendar
 * open and close events wrap edits in RaiseBeginEdit and RaiseEndEdit, and _isEditingDate keeps an
 * edit open when focus leaves while the calendar is open.
 */
namespace Infragistics.Prototypes.IOS.Design.Editors
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using DatePickerFormat = global::Infragistics.Prototypes.IOS.Model.DatePickerFormat;

	public class OptionalDateTimeEditor : Infragistics.Models.PropertyEditor.EditControls.PropertyEditorControl
	{
		public OptionalDateTimeEditor()
		{
			this.DefaultStyleKey = typeof(OptionalDateTimeEditor);
		}

		public override Type GetControlExpectedType()
		{
			return typeof(OptionalDateTimeEditor.Data);
		}

		private DatePicker _datePicker; // The Date part of the editor.
		private TimeUpDown _timePicker; // The Time part of the editor.


		/// <summary>
		/// Handlers are detached from the previous template parts before the new ones are read.
		/// This way a reapplied template neither leaves handlers on old controls nor subscribes
		/// twice. Each new part is then seeded from the current Value.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (_datePicker != null)
			{
				this._datePicker.SelectedDateChanged -= this.DatePickerSelectedDateChanged;
				this._datePicker.CalendarOpened -= this.DatePickerCalendarOpened;
				this._datePicker.CalendarClosed -= this.DatePickerCalendarClosed;
			}

			this._datePicker = GetTemplateChild( "DatePicker" ) as DatePicker;

			if (_datePicker != null)
			{
				this._datePicker.SelectedDateChanged += this.DatePickerSelectedDateChanged;
				this._datePicker.CalendarOpened += this.DatePickerCalendarOpened;
				this._datePicker.CalendarClosed += this.DatePickerCalendarClosed;

				var item = Value;

				if (item != null)
					this._datePicker.SelectedDate = ((Data)item).DateTime;
			}

			if (_timePicker != null)
				this._timePicker.ValueChanged -= this.TimePickerValueChanged;

			this._timePicker = GetTemplateChild( "TimePicker" ) as TimeUpDown;

			if (_timePicker != null)
			{
				_timePicker.ValueChanged += this.TimePickerValueChanged;

				var item = Value;
				if (item != null)
					_timePicker.Value = ((Data)item).DateTime;
			}
		}


		/// <summary>
		/// Merges the values of a multi-selection into acc and returns false when they cannot share
		/// one display. Equal values, or DateTimes that agree in the parts their shared format
		/// shows, leave acc unchanged. Otherwise, values with the same format set acc to a null
		/// DateTime. Example: two Date values on one day at 10:00 and 15:00 match by short date, so
		/// acc is kept, while two different days give Data(null, Date).
		/// </summary>
		public override bool PrepareValuesForMultipleEdit(object newValue, ref object acc) // For multi-selection.
		{
			if (EqualValues( newValue, acc ))
				return true;

			// A null value and a non-null value that are not equal cannot be merged.
			if (newValue == null || acc == null)
				return false;

			var newValueValue = (Data)newValue; // Get the value of DateTimeValue and the kind of format.
			var accValue = (Data)acc;

			if (newValueValue.DateTime.HasValue && accValue.DateTime.HasValue)
			{
				if ((newValueValue.Format == Model.DatePickerFormat.Date && newValueValue.Format == accValue.Format
					&& newValueValue.DateTime.Value.ToShortDateString() == accValue.DateTime.Value.ToShortDateString())
				|| (newValueValue.Format == Model.DatePickerFormat.Time && newValueValue.Format == accValue.Format
					&& newValueValue.DateTime.Value.ToShortTimeString() == accValue.DateTime.Value.ToShortTimeString())
				|| (newValueValue.Format == Model.DatePickerFormat.DateTime && accValue.Format == Model.DatePickerFormat.DateTime
					&& newValueValue.DateTime.Value.ToShortTimeString() == accValue.DateTime.Value.ToShortTimeString()
					&& newValueValue.DateTime.Value.ToShortDateString() == accValue.DateTime.Value.ToShortDateString()))
					return true;
			}

			if (newValueValue.Format == accValue.Format)
			{
				acc = new Data( null, newValueValue.Format );
				return true;
			}

			return false;
		}

#region Peer event handlers for Calendar, Date and Time

		protected override void OnGotFocus(RoutedEventArgs e)
		{
			base.OnGotFocus( e );

			if (!InsideEdit)
				RaiseBeginEdit();
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus( e );

			RaiseEndEdit();

			// If the calendar is still open, a new edit begins at once so the pending date choice
			// still falls inside an edit.
			if (_isEditingDate)
				RaiseBeginEdit();
		}

		protected override void ValueChanged()
		{
			base.ValueChanged();

			// Outside changes reach the pickers only when no edit is in progress, since during an
			// edit the pickers are the source. Each picker is updated only when the format shows
			// its part.
			if (Value != null && !InsideEdit)
			{
				var value = (Data)Value;

				if (value.HasDate)
					DisplayDateUpdated( value.DateTime );

				if (value.HasTime)
					DisplayTimeUpdated( value.DateTime );
			}
		}

		private bool _isEditingDate = false;

		private void DatePickerCalendarClosed(object sender, RoutedEventArgs e)
		{
			_isEditingDate = false;
			RaiseEndEdit();
		}

		private void DatePickerCalendarOpened(object sender, RoutedEventArgs e)
		{
			_isEditingDate = true;
			if (!base.InsideEdit)
				base.RaiseBeginEdit();
		}

		private void TimePickerValueChanged(object sender, RoutedPropertyChangedEventArgs<DateTime?> e)
		{
			if (base.Initializing)
				return;

			var time = _timePicker.Value;
			DateTime dateTime = default( DateTime );
			DatePickerFormat? format = default( DatePickerFormat? );
			var value = Value;

			if (value != null)
			{
				var value1 = (Data)value;
				// A cleared time picker falls back to the stored DateTime, and a picked time has
				// its seconds dropped.
				DateTime? dt = !time.HasValue ? value1.DateTime : new DateTime( time.Value.Year, time.Value.Month, time.Value.Day, time.Value.Hour, time.Value.Minute, 0 );

				// There is nothing to write when both the picker and the stored value are empty.
				if (!dt.HasValue)
					return;

				// The day comes from the stored value when it has one, so only hour and minute
				// change. Example: stored day D at 08:15 and picked 14:40 give day D at 14:40.
				var date = value1.DateTime ?? dt.Value;
				dateTime = new DateTime( date.Year, date.Month, date.Day, dt.Value.Hour, dt.Value.Minute, 0 );
				format = value1.Format;
			}

			// With no current Value, a default DateTime and a null format are written.
			base.InvokePropertyChanged( Property.ConvertFrom( new Data( dateTime, format ), PropertyEditor.MetadataService ) );
		}

		private void DatePickerSelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{
			if (Initializing)
				return;

			var day = _datePicker.SelectedDate;
			DateTime dateTime = default( DateTime );
			DatePickerFormat? format = default( DatePickerFormat? );
			var value = Value;

			if (value != null)
			{
				var value1 = (Data)value;
				// Mirrors the time handler: the picked day, or the stored DateTime when the picker
				// is cleared, takes hour and minute from the stored value, with seconds zeroed.
				DateTime? dt = day == null ? value1.DateTime : day;

				if (!dt.HasValue)
					return;

				var time = value1.DateTime ?? dt.Value;
				dateTime = new DateTime( dt.Value.Year, dt.Value.Month, dt.Value.Day, time.Hour, time.Minute, 0 );
				format = value1.Format;
			}

			base.InvokePropertyChanged( Property.ConvertFrom( new Data( dateTime, format ), PropertyEditor.MetadataService ) );
		}

		private void DisplayDateUpdated(DateTime? dateTime)
		{
			// The handler is detached around the assignment, so this programmatic update is not
			// written back as a user edit.
			this._datePicker.SelectedDateChanged -= this.DatePickerSelectedDateChanged;
			this._datePicker.SelectedDate = dateTime;
			this._datePicker.SelectedDateChanged += this.DatePickerSelectedDateChanged;
		}

		private void DisplayTimeUpdated(DateTime? selectedTime)
		{
			// Detached for the same reason as in DisplayDateUpdated.
			this._timePicker.ValueChanged -= this.TimePickerValueChanged;
			this._timePicker.Value = selectedTime;
			this._timePicker.ValueChanged += this.TimePickerValueChanged;
		}

#endregion

#region Data
		/// <summary>
		/// The DateTime is fixed at construction, while Format can be changed afterwards.
		/// </summary>
		public struct Data
		{


			public Data(DateTime? dateTime, DatePickerFormat? format)
			{
				_dateTime = dateTime;
				_format   = format;
			}

			public DateTime? DateTime
			{
				get
				{
					return _dateTime;
				}
			}
			readonly         DateTime? _dateTime;
			public DatePickerFormat? Format
			{
				get
				{
					return _format;
				}
				set
				{
					_format = value;
				}
			}
			private DatePickerFormat? _format;


			/// <summary>
			/// True for the Date and DateTime formats. A null format shows neither a date nor a
			/// time part.
			/// </summary>
			public bool HasDate
			{
				get
				{
					return (_format.HasValue) &&
						((_format == DatePickerFormat.Date) || (_format == DatePickerFormat.DateTime));
				}
			}


			public bool HasTime
			{
				get
				{
					return (_format.HasValue) &&
						((_format == DatePickerFormat.Time) || (_format == DatePickerFormat.DateTime));
				}
			}
		}
		#endregion
	}
}
