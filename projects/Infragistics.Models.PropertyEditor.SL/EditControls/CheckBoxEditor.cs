/*
 * Edits a boolean property through a template CheckBox, converting between the property's own
 * value type and bool with Property.ConvertTo and ConvertFrom and the editor's metadata service.
 * Values come in through OnApplyTemplate and ValueChanged, and go out when the box is checked or
 * unchecked. A change made while the box has focus is wrapped in RaiseBeginEdit/RaiseEndEdit and
 * passed to the OnValueChanged hook. A change made without focus only reports the new value.
 * Changes that occur while Initializing is set are dropped.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class CheckBoxEditor : PropertyEditorControl
    {
        CheckBox _checkBox;

        /// <summary>
        /// Set between GotFocus and LostFocus on the check box, and it decides whether a check
        /// change is reported as a full edit or only as a new value.
        /// </summary>
        bool _isActive = false;

        public CheckBoxEditor()
        {
            this.DefaultStyleKey = typeof(CheckBoxEditor);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Unhooking the previous part first means a re-applied template neither leaves
            // handlers on the old CheckBox nor attaches them twice.
            if (_checkBox != null)
            {
                _checkBox.Checked -= OnChecked;
                _checkBox.Unchecked -= OnUnchecked;

                _checkBox.GotFocus -= CheckBoxGotFocus;
                _checkBox.LostFocus -= CheckBoxLostFocus;
            }

            _checkBox = GetTemplateChild("CheckBox") as CheckBox;

            if (_checkBox != null)
            {
                _checkBox.Checked += OnChecked;
                _checkBox.Unchecked += OnUnchecked;

                _checkBox.GotFocus += CheckBoxGotFocus;
                _checkBox.LostFocus += CheckBoxLostFocus;

                object value = this.Value;
                // A null Value leaves the template's initial check state as it is.
                if (value != null)
                {
                    _checkBox.IsChecked = (bool?)Property.ConvertTo(value, typeof(bool), PropertyEditor.MetadataService);
                }
            }
        }

        public override Type GetControlExpectedType()
        {
            return typeof(bool);
        }

        protected override void ConfigureEditEvents()
        {
            // do nothing for now
        }

        protected override void ValueChanged()
        {
            if (Value != null && _checkBox != null)
            {
                // If IsChecked actually changes here, the Checked or Unchecked handler runs.
                // Outside Initializing and without focus, that handler sends the converted value
                // back through InvokePropertyChanged without Begin/EndEdit.
                _checkBox.IsChecked = (bool)Property.ConvertTo(Value, typeof(bool), PropertyEditor.MetadataService);
            }
        }

        /// <summary>
        /// This hook is for subclasses. It is called only for focused edits, after the new value
        /// has been reported and before RaiseEndEdit.
        /// </summary>
        protected virtual void OnValueChanged(bool currentValue)
        {

        }

        void CheckBoxLostFocus(object sender, RoutedEventArgs e)
        {
            _isActive = false;
        }

        void CheckBoxGotFocus(object sender, RoutedEventArgs e)
        {
            _isActive = true;
        }

        // No need to override and make virtual OnChecked since this class has its own OnValueChanged instance method
        // that's ready to be overriden.
        void OnChecked(object sender, RoutedEventArgs e)
        {
            if (Initializing)
                return;

            if (_isActive)
            {
                RaiseBeginEdit();
                this.InvokePropertyChanged(Property.ConvertFrom(true, PropertyEditor.MetadataService));
                OnValueChanged(true);
                RaiseEndEdit();
            }
            else
            {
                this.InvokePropertyChanged(Property.ConvertFrom(true, PropertyEditor.MetadataService));
            }
        }

        void OnUnchecked(object sender, RoutedEventArgs e)
        {
            if (Initializing)
                return;

            if (_isActive)
            {
                RaiseBeginEdit();
                this.InvokePropertyChanged(Property.ConvertFrom(false, PropertyEditor.MetadataService));
                OnValueChanged(false);
                RaiseEndEdit();
            }
            else
            {
                this.InvokePropertyChanged(Property.ConvertFrom(false, PropertyEditor.MetadataService));
            }
        }
    }
}
