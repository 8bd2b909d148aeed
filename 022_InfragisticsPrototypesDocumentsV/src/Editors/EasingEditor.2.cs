/*
 * Edits an Easing value through two template checkboxes, "StartSmoothly" and "EndSmoothly".
 * ValueChanged maps the current easing onto the boxes: In checks start, Out checks end, InOut
 * checks both, and None checks neither. Each checkbox handler combines its own new state with the
 * other box's state to choose one of four values: None, QuadraticIn, QuadraticOut or
 * QuadraticInOut. That choice is wrapped in RaiseBeginEdit and RaiseEndEdit. Because only these
 * four are ever written, any other easing with mode In becomes QuadraticIn once a box is toggled.
 */
using System;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Model.Views.Animations;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Controls.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class EasingEditor : PropertyEditorControl
    {
        private CheckBox _smoothEaseIn;
        private CheckBox _smoothEaseOut;

        public EasingEditor()
        {
            this.DefaultStyleKey = typeof(EasingEditor);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A template part may be missing, so handlers are attached only to the checkboxes that
            // were found.
            this._smoothEaseIn = this.GetTemplateChild("StartSmoothly") as CheckBox;
            if (this._smoothEaseIn != null)
            {
                this._smoothEaseIn.Checked += SmoothEaseInChecked;
                this._smoothEaseIn.Unchecked += SmoothEaseInUnchecked;
            }

            this._smoothEaseOut = this.GetTemplateChild("EndSmoothly") as CheckBox;
            if (this._smoothEaseOut != null)
            {
                this._smoothEaseOut.Checked += SmoothEaseOutChecked;
                this._smoothEaseOut.Unchecked += SmoothEaseOutUnchecked;
            }
        }

        public override Type GetControlExpectedType()
        {
            return typeof(Easing);
        }

        protected override void ValueChanged()
        {
            Easing easing = (Easing)this.Value;

            // The easing is compared against the shared EasingFunctions.None value before Mode is
            // read.
            if (easing == EasingFunctions.None)
            {
                this._smoothEaseIn.IsChecked = false;
                this._smoothEaseOut.IsChecked = false;
            }
            else
            {
                // For example, mode Out leaves start unchecked and checks end.
                this._smoothEaseIn.IsChecked = easing.Mode == EasingMode.In
                    || easing.Mode == EasingMode.InOut;
                this._smoothEaseOut.IsChecked = easing.Mode == EasingMode.Out
                    || easing.Mode == EasingMode.InOut;
            }
        }

        /// <summary>
        /// Left empty, so edits flow only through the checkbox handlers below.
        /// </summary>
        protected override void ConfigureEditEvents() { }

        #region  Event Handlers

        /// <summary>
        /// A null IsChecked counts as unchecked. With start checked, clearing end writes
        /// QuadraticIn; otherwise it writes None.
        /// </summary>
        void SmoothEaseOutUnchecked(object sender, RoutedEventArgs e)
        {
            if (this.Initializing)
                return;

            this.RaiseBeginEdit();

            if (this._smoothEaseIn.IsChecked != null && this._smoothEaseIn.IsChecked.Value)
                this.InvokePropertyChanged(EasingFunctions.QuadraticIn);
            else
                this.InvokePropertyChanged(EasingFunctions.None);

            this.RaiseEndEdit();
        }

        /// <summary>
        /// With start checked, checking end writes QuadraticInOut; otherwise it writes
        /// QuadraticOut.
        /// </summary>
        void SmoothEaseOutChecked(object sender, RoutedEventArgs e)
        {
            if (this.Initializing)
                return;

            this.RaiseBeginEdit();

            if (this._smoothEaseIn.IsChecked != null && this._smoothEaseIn.IsChecked.Value)
                this.InvokePropertyChanged(EasingFunctions.QuadraticInOut);
            else
                this.InvokePropertyChanged(EasingFunctions.QuadraticOut);

            this.RaiseEndEdit();
        }

        /// <summary>
        /// With end checked, clearing start writes QuadraticOut; otherwise it writes None.
        /// </summary>
        void SmoothEaseInUnchecked(object sender, RoutedEventArgs e)
        {
            if (this.Initializing)
                return;

            this.RaiseBeginEdit();

            if (this._smoothEaseOut.IsChecked != null && this._smoothEaseOut.IsChecked.Value)
                this.InvokePropertyChanged(EasingFunctions.QuadraticOut);
            else
                this.InvokePropertyChanged(EasingFunctions.None);

            this.RaiseEndEdit();
        }

        /// <summary>
        /// With end checked, checking start writes QuadraticInOut; otherwise it writes QuadraticIn.
        /// </summary>
        void SmoothEaseInChecked(object sender, RoutedEventArgs e)
        {
            if (this.Initializing)
                return;

            this.RaiseBeginEdit();

            if (this._smoothEaseOut.IsChecked != null && this._smoothEaseOut.IsChecked.Value)
                this.InvokePropertyChanged(EasingFunctions.QuadraticInOut);
            else
                this.InvokePropertyChanged(EasingFunctions.QuadraticIn);

            this.RaiseEndEdit();
        }

        #endregion // Event Handlers
    }
}
