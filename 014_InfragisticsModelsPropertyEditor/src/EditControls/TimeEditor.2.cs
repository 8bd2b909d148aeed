/*
 * Edits a DateTime property through the TimeUpDown named TimePicker in the control template.
 * OnApplyTemplate copies the current Value into the picker and then listens for its changes. Those
 * changes go back to the bound property unless the editor is initializing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.Converters;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class TimeEditor : PropertyEditorControl
    {
        private TimeUpDown _timePicker;

        public TimeEditor()
        {
            this.DefaultStyleKey = typeof(TimeEditor);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Detaching from the previous picker stops a reapplied template from leaving a handler
            // on a picker that is no longer shown.
            if (this._timePicker != null)
            {
                this._timePicker.ValueChanged -= this.TimePickerValueChanged;
            }

            this._timePicker = this.GetTemplateChild("TimePicker") as TimeUpDown;

            if (this._timePicker != null)
            {
                var value = this.Value;
                if (value != null)
                {
                    // Value must hold a DateTime, or this cast throws.
                    this._timePicker.Value = (DateTime)value;
                }

                this._timePicker.ValueChanged += this.TimePickerValueChanged;
            }
        }

        public override Type GetControlExpectedType()
        {
            return typeof(DateTime);
        }

        private void TimePickerValueChanged(object sender, RoutedPropertyChangedEventArgs<DateTime?> e)
        {
            if (this.Initializing) return;

            var value = this._timePicker.Value;
            if (value == null)
            {
                // A cleared picker is refilled with the current time, so null never reaches the
                // property.
                this._timePicker.Value = DateTime.Now;
                return;
            }

            this.InvokePropertyChanged(Property.ConvertFrom(DateTime.Parse(this._timePicker.Value.ToString()), this.PropertyEditor.MetadataService));
        }
    }
}
