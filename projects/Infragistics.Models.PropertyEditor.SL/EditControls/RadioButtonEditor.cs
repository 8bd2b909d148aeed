/*
 * Edits a property whose value is one of a fixed list by showing one radio button per entry of
 * Values inside the template's RadioButtonContainer panel. OnApplyTemplate finds the panel and
 * builds the buttons, checking the one equal to the current Value. A user's check pushes that
 * button's content between begin-edit and end-edit events, while ValueChanged moves the check to
 * match an outside change without pushing it back.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class RadioButtonEditor : PropertyEditorControl
    {
        private Panel _radioButtonContainer;
        private const string RadioButtonEditorGroup = "RadioButtonEditorGroup";

        public Collection<object> Values { get; set; }

        public Style RadioButtonStyle { get; set; }

        public RadioButtonEditor()
        {
            DefaultStyleKey = typeof(RadioButtonEditor);
        }

        public override System.Type GetControlExpectedType()
        {
            // The expected type is the type of the first entry, so Values must hold at least one
            // item when this is called.
            return Values[0].GetType();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _radioButtonContainer = (Panel)GetTemplateChild("RadioButtonContainer");
            LoadValues();
        }


        #region Overrides



        protected override void ValueChanged()
        {
            if (Values.Count > 0 && Value != null)
            {
                // Buttons are matched by Equals on their content, and the first button whose item
                // equals Value is checked; if none matches, the check state is left as it was.
                var radioButton = _radioButtonContainer.Children.OfType<RadioButton>().FirstOrDefault(rb => rb.Content.Equals(Value));
                if (radioButton != null)
                {
                    // The handler is detached while checking, so syncing to an outside value is
                    // not pushed back as a user edit.
                    radioButton.Checked -= RadioButtonChecked;
                    radioButton.IsChecked = true;
                    radioButton.Checked += RadioButtonChecked;
                }
            }
        }

        protected override void ConfigureEditEvents()
        {
            //No Event to handle, not implementing!
        }
        #endregion

        #region Logic
        private void LoadValues()
        {
            // Clearing first keeps a repeated template application from adding a second set of
            // buttons.
            _radioButtonContainer.Children.Clear();
            if (Values != null)
            {
                foreach (var value in Values)
                {
                    // The shared group name makes checking one button uncheck the others.
                    var radioButton = new RadioButton
                    {
                        Content = value,
                        Style = RadioButtonStyle,
                        GroupName = RadioButtonEditorGroup
                    };

                    if (Equals(value, Value))
                    {
                        radioButton.IsChecked = true;
                    }

                    radioButton.Checked += RadioButtonChecked;
                    _radioButtonContainer.Children.Add(radioButton);
                }
            }
        }

        private void RadioButtonChecked(object sender, RoutedEventArgs e)
        {
            var radioButton = (RadioButton)sender;
            RaiseBeginEdit();
            InvokePropertyChanged(radioButton.Content);
            RaiseEndEdit();
        }

        #endregion
    }
}
