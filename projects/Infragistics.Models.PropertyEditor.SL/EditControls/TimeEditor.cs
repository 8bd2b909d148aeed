/*
 * Edits a DateTime property through a TimeUpDown taken from the template. It loads the current
 * Value into the picker and pushes each change the picker reports as the property's new value.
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
            DefaultStyleKey = typeof(TimeEditor);
        }

        #region Overrides
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();


            // A reapplied template would otherwise leave this handler attached to the old picker.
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

        public override Type GetControlExpectedType()
        {
            return typeof(DateTime);
        }

        #endregion

        #region Event Handlers
        private void TimePickerValueChanged(object sender, RoutedPropertyChangedEventArgs<DateTime?> e)
        {
            if (Initializing)
            {
                return;
            }

            var value = _timePicker.Value;
            if (value == null)
            {
                // A cleared picker is refilled with the current time, and nothing is pushed on
                // this pass.
                _timePicker.Value = DateTime.Now;
                return;
            }

            // The value is sent through ToString and DateTime.Parse in the current culture, which
            // keeps only what the default format writes (whole seconds, not fractions), before
            // Property.ConvertFrom uses the editor's metadata service.
            InvokePropertyChanged(Property.ConvertFrom(DateTime.Parse(_timePicker.Value.ToString()), this.PropertyEditor.MetadataService));
        }

        #endregion

    }
}
