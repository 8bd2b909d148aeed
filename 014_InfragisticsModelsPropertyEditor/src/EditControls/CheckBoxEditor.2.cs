/*
 * Shows a property value as a templated check box and writes user toggles back as the property's
 * own type. OnApplyTemplate wires the "CheckBox" template child and loads the current Value into
 * it, and ValueChanged keeps it in step later on. Focus events set _isActive, which decides
 * whether a toggle is reported inside a begin/end edit pair with the OnValueChanged hook, or only
 * as a bare property change. While Initializing is set, toggles are ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Representation of PropertyEditorControl based on CheckBox control.
    /// </summary>
    public class CheckBoxEditor : PropertyEditorControl
    {
        private CheckBox _checkBox;
        /// <summary>
        /// True from the check box's GotFocus until its LostFocus.
        /// </summary>
        private bool _isActive;

		/// <summary>
		/// Creates an instance of the <see cref="CheckBoxEditor"/>
		/// </summary>
		public CheckBoxEditor()
		{
			this.DefaultStyleKey = typeof(CheckBoxEditor);
		}

        #region Private methods

		/// <summary>
		/// Invoked when the Template's tree has been generated.
		/// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // OnApplyTemplate can run again when the template is reapplied, so handlers are
            // removed from the previous check box first; otherwise it would keep reporting
            // changes.
            if (_checkBox != null)
            {
                _checkBox.Checked -= OnChecked;
                _checkBox.Unchecked -= OnUnchecked;

                _checkBox.GotFocus -= CheckBoxGotFocus;
                _checkBox.LostFocus -= CheckBoxLostFocus;
            }

            _checkBox = this.GetTemplateChild("CheckBox") as CheckBox;

            if (_checkBox != null)
            {
                _checkBox.Checked += OnChecked;
                _checkBox.Unchecked += OnUnchecked;

                _checkBox.GotFocus += new RoutedEventHandler(CheckBoxGotFocus);
                _checkBox.LostFocus += new RoutedEventHandler(CheckBoxLostFocus);

                // A null Value leaves the check box in whatever state the template gives it.
                object valueObject = this.Value;
                if (valueObject != null)
                {
                    // Converted as in ValueChanged, so the bound property needn't be bool.
                    _checkBox.IsChecked = (bool?)this.Property.ConvertTo(valueObject, typeof(bool), this.PropertyEditor.MetadataService);
                }
            }
        }

        private void CheckBoxLostFocus(object sender, RoutedEventArgs e)
        {
            _isActive = false;
        }

        private void CheckBoxGotFocus(object sender, RoutedEventArgs e)
        {
            _isActive = true;
        }

		/// <summary>
		/// Gets the expected type of the control.
		/// </summary>
		/// <returns></returns>
        public override Type GetControlExpectedType()
        {
            return typeof(bool);
        }

		/// <summary>
		/// Values the property changed.
		/// </summary>
        protected override void ValueChanged()
        {
            // Before the template is applied _checkBox is null and nothing happens here;
            // OnApplyTemplate does that first sync instead. Setting IsChecked raises Checked or
            // Unchecked when the state actually changes, so OnChecked or OnUnchecked also run
            // unless Initializing is set.
            if (Value != null && _checkBox != null)
            {
                _checkBox.IsChecked = (bool?)this.Property.ConvertTo(Value, typeof(bool), this.PropertyEditor.MetadataService);
            }
        }

		/// <summary>
		/// Configures the edit events.
		/// </summary>
        protected override void ConfigureEditEvents()
        {
        }

		/// <summary>
		/// Called when the checkbox value changed.
		/// </summary>
        /// <param name="currentValue">Current value.</param>
        protected virtual void OnValueChanged(bool currentValue)
        {
        }

        private void OnChecked(object sender, RoutedEventArgs e)
        {
            if (Initializing)
                return;

            // With focus, the change is bracketed by begin/end edit and passed to the
            // OnValueChanged hook; without focus, only the converted value is reported.
            if (_isActive)
            {
                this.RaiseBeginEdit();

                // ConvertFrom maps the bool back to the edited property's type before it is
                // reported.
                this.InvokePropertyChanged(this.Property.ConvertFrom(true, this.PropertyEditor.MetadataService));
                OnValueChanged(true);

                this.RaiseEndEdit();
            
            }
			else
			{
                this.InvokePropertyChanged(this.Property.ConvertFrom(true, this.PropertyEditor.MetadataService));
			}
        }

        private void OnUnchecked(object sender, RoutedEventArgs e)
        {
            if (Initializing)
                return;

            // Same as OnChecked, but with false.
            if (_isActive)
            {
                this.RaiseBeginEdit();
                
                this.InvokePropertyChanged(this.Property.ConvertFrom(false, this.PropertyEditor.MetadataService));
                OnValueChanged(false);

                this.RaiseEndEdit();

            }
			else
			{
                this.InvokePropertyChanged(this.Property.ConvertFrom(false, this.PropertyEditor.MetadataService));
			}
        }
        #endregion // Private methods
    }
}
