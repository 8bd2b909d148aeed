using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Represents a property editor control capable of editing a date and time.
    /// </summary>
    public class DateTimeEditor : PropertyEditorControl
    {
        private DatePicker _datePicker;
        private TimeUpDown _timePicker;

        private bool _customInitializing = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeEditor"/> class.
        /// </summary>
        public DateTimeEditor()
        {
            DefaultStyleKey = typeof(DateTimeEditor);
        }

        /// <summary>
        /// Gets the type of value expected by the editor control.
        /// </summary>
        /// <returns>
        /// The type of data.
        /// </returns>
        public override Type GetControlExpectedType()
        {
            return typeof(DateTime);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (_datePicker != null)
            {
                _datePicker.SelectedDateChanged -= DatePickerSelectedDateChanged;
            }

            _datePicker = GetTemplateChild("DatePicker") as DatePicker;

            if (_datePicker != null)
            {
                _datePicker.SelectedDateChanged += DatePickerSelectedDateChanged;

                _customInitializing = true;
                var value = Value;

                if (value != null)
                {
                    _datePicker.SelectedDate = (DateTime)value;
                }
                _customInitializing = false;
            }

            // Detaches from the previous template's time picker, as for the date picker above.
            if (_timePicker != null)
            {
                _timePicker.ValueChanged -= TimePickerValueChanged;
            }

            _timePicker = GetTemplateChild("TimePicker") as TimeUpDown;

            if (_timePicker != null)
            {
                var value = Value;
                if (value != null)
                {
                    _timePicker.Value = (DateTime)value;
                }

                _timePicker.ValueChanged += TimePickerValueChanged;
            }
        }

        protected override void ConfigureEditEvents()
        {

        }

        private void TimePickerValueChanged(object sender, RoutedPropertyChangedEventArgs<DateTime?> e)
        {
            if (Initializing)
            {
                return;
            }

            // Cleared time becomes the current time; the reentrant change that assignment raises
            // is the one that updates Value.
            if (!_timePicker.Value.HasValue)
            {
                _timePicker.Value = DateTime.Now;
                return;
            }

            // With no value yet, the date part comes from DateTime's default, 1/1/0001.
            var dateTimeBase = (DateTime)(Value ?? new DateTime());

            var selectedTime = _timePicker.Value.Value;

            // Keeps the date of Value and takes the time from the picker, dropping milliseconds;
            // for example 5/3/2020 08:00 with a picked 14:30:15 gives 5/3/2020 14:30:15. Time
            // changes raise no BeginEdit or EndEdit.
            InvokePropertyChanged(
                Property.ConvertFrom(
                    new DateTime(dateTimeBase.Year, dateTimeBase.Month, dateTimeBase.Day, selectedTime.Hour, selectedTime.Minute, selectedTime.Second),
                    PropertyEditor.MetadataService));
        }

        private void DatePickerSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Date changes raised while the template loads the value are skipped; the time picker
            // is subscribed only after its value is loaded.
            if (_customInitializing || Initializing)
            {
                _customInitializing = false;
                return;
            }

            if (!_datePicker.SelectedDate.HasValue)
            {
                _datePicker.SelectedDate = DateTime.Today;
            }

            // Keeps the time of Value and replaces only the date, dropping milliseconds; for
            // example 14:30 on a picked 6/1/2021 gives 6/1/2021 14:30:00.
            var dateTimeBase = (DateTime)(Value ?? new DateTime());

            var selectedDate = _datePicker.SelectedDate.Value;

            RaiseBeginEdit();
            InvokePropertyChanged(
                Property.ConvertFrom(
                    new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day, dateTimeBase.Hour, dateTimeBase.Minute, dateTimeBase.Second),
                    PropertyEditor.MetadataService));
            RaiseEndEdit();
        }
    }

    public class TimeUpDownTextBox : TextBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up and Down are marked handled and never passed to the base TextBox.
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                e.Handled = true;
            }
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }
    }
}
