/*
 * Edits an Easing value through two checkboxes, start smoothly and end smoothly. Checking only
 * start gives QuadraticIn and only end gives QuadraticOut. Both give QuadraticInOut and neither
 * gives None. ValueChanged maps the current value back onto the two boxes. Each checkbox handler
 * wraps its write in RaiseBeginEdit and RaiseEndEdit so it counts as one edit.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Model.Views.Animations;

#endregion

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class EasingEditor : PropertyEditorControl
    {
        #region Constructor

        public EasingEditor()
        {
            DefaultStyleKey = typeof(EasingEditor);
        }

         #endregion // Constructor

        #region Properties

        #region CheckBoxes

        /// <summary>
        /// Filled from the template parts "StartSmoothly" and "EndSmoothly". They stay null if the
        /// template lacks those parts.
        /// </summary>
        private CheckBox _smoothEaseIn;
        private CheckBox _smoothEaseOut;

        #endregion // CheckBoxes

        #endregion  // Properties

        #region Base Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are wired here rather than in ConfigureEditEvents, because the checkboxes
            // only exist once the template is applied.
            _smoothEaseIn = GetTemplateChild("StartSmoothly") as CheckBox;
            if (_smoothEaseIn != null)
            {
                _smoothEaseIn.Checked += SmoothEaseInChecked;
                _smoothEaseIn.Unchecked += SmoothEaseInUnchecked;
            }

            _smoothEaseOut = GetTemplateChild("EndSmoothly") as CheckBox;
            if (_smoothEaseOut != null)
            {
                _smoothEaseOut.Checked += SmoothEaseOutChecked;
                _smoothEaseOut.Unchecked += SmoothEaseOutUnchecked;
            }
        }

        public override Type GetControlExpectedType()
        {
            return typeof(Easing);
        }

        protected override void ValueChanged()
        {
            var val = (Easing)Value;

            // Both checkboxes are used without a null check, so the template parts must be present
            // by the time a value arrives.
            if (val == EasingFunctions.None)
            {
                _smoothEaseIn.IsChecked = false;
                _smoothEaseOut.IsChecked = false;
            }
            else
            {
                // Reads only the Mode. Example: EaseInOut checks both boxes, and EaseOut checks
                // only the end box.
                _smoothEaseIn.IsChecked = val.Mode == EasingMode.EaseIn || val.Mode == EasingMode.EaseInOut;
                _smoothEaseOut.IsChecked = val.Mode == EasingMode.EaseOut || val.Mode == EasingMode.EaseInOut;
            }
        }

        /// <summary>
        /// Left empty because the checkbox events wired in OnApplyTemplate produce the edits.
        /// </summary>
        protected override void ConfigureEditEvents() { }

        #endregion // Base Overrides

        #region Event Handlers

        /// <summary>
        /// Skipped while Initializing so that setting the boxes from a value does not write a value
        /// back. Clearing the end box leaves QuadraticIn if the start box is still checked,
        /// otherwise None.
        /// </summary>
        private void SmoothEaseOutUnchecked(object sender, RoutedEventArgs e)
        {
            if (Initializing)
                return;

            RaiseBeginEdit();
            if (_smoothEaseIn.IsChecked != null && _smoothEaseIn.IsChecked.Value)
            {
                InvokePropertyChanged(EasingFunctions.QuadraticIn);
            }
            else
            {
                InvokePropertyChanged(EasingFunctions.None);
            }
            RaiseEndEdit();
        }

        /// <summary>
        /// Checking the end box gives QuadraticInOut if the start box is also checked, otherwise
        /// QuadraticOut.
        /// </summary>
        private void SmoothEaseOutChecked(object sender, RoutedEventArgs e)
        {
            if (Initializing)
                return;

            RaiseBeginEdit();
            if (_smoothEaseIn.IsChecked != null && _smoothEaseIn.IsChecked.Value)
            {
                InvokePropertyChanged(EasingFunctions.QuadraticInOut);
            }
            else
            {
                InvokePropertyChanged(EasingFunctions.QuadraticOut);
            }
            RaiseEndEdit();
        }

        /// <summary>
        /// Clearing the start box leaves QuadraticOut if the end box is checked, otherwise None.
        /// </summary>
        private void SmoothEaseInUnchecked(object sender, RoutedEventArgs e)
        {
            if (Initializing)
                return;

            RaiseBeginEdit();
            if (_smoothEaseOut.IsChecked != null && _smoothEaseOut.IsChecked.Value)
            {
                InvokePropertyChanged(EasingFunctions.QuadraticOut);
            }
            else
            {
                InvokePropertyChanged(EasingFunctions.None);
            }
            RaiseEndEdit();
        }

        /// <summary>
        /// Checking the start box gives QuadraticInOut if the end box is also checked, otherwise
        /// QuadraticIn.
        /// </summary>
        private void SmoothEaseInChecked(object sender, RoutedEventArgs e)
        {
            if (Initializing)
                return;

            RaiseBeginEdit();
            if (_smoothEaseOut.IsChecked != null && _smoothEaseOut.IsChecked.Value)
            {
                InvokePropertyChanged(EasingFunctions.QuadraticInOut);
            }
            else
            {
                InvokePropertyChanged(EasingFunctions.QuadraticIn);
            }
            RaiseEndEdit();
        }

        #endregion // Event Handlers
    }
}
