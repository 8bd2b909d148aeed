using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.Services;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Displays a RadioButton editor for a string property that represents a list of possible values.
    /// </summary>
    public class RadioButtonEditor : PropertyEditorControl
    {
        /// <summary>
        /// Every editor instance uses this same group name, so the buttons of all
        /// RadioButtonEditors that share one root act as a single group.
        /// </summary>
        private const string RadioButtonEditorGroup = "RadioButtonEditorGroup";
        private Panel _radioButtonContainer;

        /// <summary>
        /// List of possible values for the editor.
        /// </summary>
        public Collection<object> Values { get; set; }

        /// <summary>
        /// Gets or sets the style of the RadioButtons.
        /// </summary>
        public Style RadioButtonStyle { get; set; }

        /// <summary>
        /// Returns the expected type for values when binded.
        /// </summary>
        public override Type GetControlExpectedType()
        {
            // Values must hold at least one item; an empty or null list throws here.
            return Values[0].GetType();
        }

        /// <summary>
        /// Links the template of the RadioButtonEditor to this class.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain a Panel named RadioButtonContainer, or the cast fails and
            // LoadValues throws.
            this._radioButtonContainer = (Panel)this.GetTemplateChild("RadioButtonContainer");

            // Buttons are rebuilt on every template application because the container is replaced.
            this.LoadValues();
        }

        /// <summary>
        /// Sets a the specified value as selected by toggling the RadioButton it holds.
        /// </summary>
        protected override void ValueChanged()
        {
            // This runs against the container, so a value change before the template is applied
            // would throw on the null container.
            if (Values.Count > 0 && this.Value != null)
            {
                // Matching uses Equals on the button content, so the value must compare equal to
                // one of the entries in Values; with duplicates the first one wins.
                var rb = this._radioButtonContainer.Children.OfType<RadioButton>().FirstOrDefault(r => r.Content.Equals(this.Value));
                
                if (rb != null)
                {
                    // The handler is detached while checking so a programmatic selection does not
                    // raise an edit and write the value back.
                    rb.Checked -= this.RadioButtonChecked;
                    rb.IsChecked = true;
                    rb.Checked += this.RadioButtonChecked;
                }
            }
        }

        protected override void ConfigureEditEvents() { }

        private void LoadValues()
        {
            this._radioButtonContainer.Children.Clear();

            if (this.Values != null)
            {
                foreach (var value in this.Values)
                {
                    var radioButton = new RadioButton()
                    {
                        Content = value,
                        Style = this.RadioButtonStyle,
                        GroupName = RadioButtonEditorGroup,                        
                    };

                    // Static Equals tolerates a null value or a null entry.
                    if (Equals(value, this.Value))
                    {
                        radioButton.IsChecked = true;
                    }

                    radioButton.Checked += this.RadioButtonChecked;
                    this._radioButtonContainer.Children.Add(radioButton);
                }
            }
        }

        private void RadioButtonChecked(object sender, RoutedEventArgs e)
        {
            var rb = (RadioButton)sender;

            // The change is wrapped in begin and end edit so listeners see one complete edit per
            // selection.
            this.RaiseBeginEdit();
            this.InvokePropertyChanged(rb.Content);
            this.RaiseEndEdit();
        }
    }
}
