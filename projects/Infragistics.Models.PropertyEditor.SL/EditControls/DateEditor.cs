using System;
using System.Windows.Controls;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Represents a property editor control for editing date.
    /// </summary>
    public class DateEditor : PropertyEditorControl
    {
        private DatePicker _datePicker;

        /// <summary>
        /// Swallows the first SelectedDateChanged, raised when OnApplyTemplate copies Value into
        /// the picker, so loading is not reported as an edit.
        /// </summary>
        private bool _customInitializing = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateEditor"/> class.
        /// </summary>
        public DateEditor()
        {
            DefaultStyleKey = typeof(DateEditor);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaches from the previous template's picker so a re-applied template does not leave
            // handlers raising duplicate changes.
            if (_datePicker != null)
            {
                _datePicker.SelectedDateChanged -= DatePickerSelectedDateChanged;
            }

            _datePicker = GetTemplateChild("DatePicker") as DatePicker;

            if (_datePicker != null)
            {
                _datePicker.SelectedDateChanged += DatePickerSelectedDateChanged;

                var value = Value;

                if (value != null)
                {
                    // Throws InvalidCastException if Value holds anything other than a DateTime.
                    _customInitializing = true;
                    _datePicker.SelectedDate = (DateTime)value;
                    _customInitializing = false;
                }
            }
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
        /// Left empty: focus changes inside the picker would otherwise raise BeginEdit and EndEdit;
        /// edits are bracketed in the change handler.
        /// </summary>
        protected override void ConfigureEditEvents()
        {

        }

        private void DatePickerSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_customInitializing || Initializing)
            {
                _customInitializing = false;
                return;
            }

            // Clearing the date is not allowed; setting today raises this handler again, which
            // then reports today's date.
            if (!_datePicker.SelectedDate.HasValue)
            {
                _datePicker.SelectedDate = DateTime.Today;
            }

            // Begin, change and end are raised together so each pick is a complete edit of its
            // own.
            RaiseBeginEdit();
            InvokePropertyChanged(Property.ConvertFrom(_datePicker.SelectedDate, PropertyEditor.MetadataService));
            RaiseEndEdit();
        }
    }
}
