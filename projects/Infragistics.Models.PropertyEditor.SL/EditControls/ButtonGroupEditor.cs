/*
 * Shows one toggle button per configured item and maps their checked states to and from a single
 * int value. In flags mode each item's value is a bit that its button sets or clears, so any
 * number of buttons can be checked; otherwise the buttons act as a single-choice group and the
 * value is the checked item's value. The buttons are built, and first synced to Value, only once
 * the template supplies a "ButtonPanel". After that, UpdateButtons pushes Value into the buttons
 * whenever it changes, while OnValueChanged turns user clicks into a new value inside a begin/end
 * edit pair. The _updatingButtons flag stops the first path from feeding back into the second.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Controls.Editors;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class ButtonGroupEditor : PropertyEditorControl
    {
        /// <summary>
        /// True makes Value a bitmask combining the values of the checked items; false makes it
        /// equal to the value of the single checked item.
        /// </summary>
        private readonly bool _flags;
        private readonly ButtonGroupItem[] _items;

        private StackPanel _buttonPanel;
        /// <summary>
        /// Set only for the duration of UpdateButtons and reset in its finally block, so an
        /// exception there cannot leave later clicks ignored.
        /// </summary>
        private bool _updatingButtons;

        public ButtonGroupEditor(bool flags, ButtonGroupItem[] items)
        {
            _flags = flags;
            _items = items;

            DefaultStyleKey = typeof (ButtonGroupEditor);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _buttonPanel = (StackPanel) GetTemplateChild("ButtonPanel");

            if (_buttonPanel != null)
            {
                LoadItems();
                // A null value shows no button checked; otherwise the bound value must already be an
                // int and the cast throws for anything else, which matches GetControlExpectedType.
                UpdateButtons(Value == null ? 0 : (int)Value);
            }
        }

        public override Type GetControlExpectedType()
        {
            return typeof (int);
        }

        protected override void ValueChanged()
        {
            UpdateButtons(Value == null ? 0 : (int)Value);
        }

        private void LoadItems()
        {
            for (int i = 0; i < _items.Length; i++)
            {
                var item = _items[i];
                // The item travels in Tag so both handlers can read its value from the button
                // alone, without tracking indexes. Only flags mode adds the 3-pixel right margin
                // between buttons.
                var button = new ToggleButton
                {
                    Width = 24,
                    Height = 21,
                    Tag = item
                };
                if (_flags)
                {
                    button.Margin = new Thickness(0, 0, 3, 0);
                }
                
                button.Checked += OnValueChanged;
                button.Unchecked += OnValueChanged;

                _buttonPanel.Children.Add(button);
            }
        }

        /// <summary>
        /// Setting IsChecked from UpdateButtons also lands here, but is ignored so a programmatic
        /// update writes nothing back.
        /// </summary>
        private void OnValueChanged(object sender, RoutedEventArgs e)
        {
            if (_updatingButtons)
            {
                return;
            }

            var toggleButton = (ToggleButton) sender;

            bool isChecked = toggleButton.IsChecked ?? false;
            var item = (ButtonGroupItem) toggleButton.Tag;

            if (_flags)
            {
                // Example: Value 5 (bits 1 and 4) with the button for 2 checked gives 5 | 2 = 7;
                // unchecking the button for 4 instead gives 5 & ~4 = 1.
                var newValue = Value == null ? 0 : (int)Value;
                if (isChecked)
                {
                    newValue |= item.Value;
                }
                else
                {
                    newValue &= ~item.Value;
                }
                // The finally block makes RaiseEndEdit follow RaiseBeginEdit even when
                // InvokePropertyChanged throws.
                RaiseBeginEdit();
                try
                {
                    InvokePropertyChanged(newValue);
                }
                finally
                {
                    RaiseEndEdit();
                }
            }
            else if (isChecked)
            {
                // Clearing the other buttons raises their Unchecked events, which reach this
                // method with isChecked false and match neither branch, so nothing extra is
                // written. Unchecking the current button by hand also writes nothing, so Value
                // keeps the last chosen item.
                for (int i = 0; i < _buttonPanel.Children.Count; i++)
                {
                    var btn = (ToggleButton)_buttonPanel.Children[i];
                    if (btn != toggleButton)
                    {
                        btn.IsChecked = false;
                    }
                }
                RaiseBeginEdit();
                try
                {
                    InvokePropertyChanged(item.Value);
                }
                finally
                {
                    RaiseEndEdit();
                }
            }
        }

        private void UpdateButtons(int value)
        {
            if (_buttonPanel != null)
            {
                _updatingButtons = true;
                try
                {
                for (int i = 0; i < _buttonPanel.Children.Count; i++)
                {
                    var button = (ToggleButton)_buttonPanel.Children[i];
                    var item = (ButtonGroupItem)button.Tag;
                    if (_flags)
                    {
                        // Example: value 6 checks the buttons for 2 and 4 and leaves the button
                        // for 1 unchecked.
                        button.IsChecked = (value & item.Value) != 0;
                    }
                    else
                    {
                        // Only exact matches are checked, so a value that no item has leaves every
                        // button unchecked, and a value of 0 checks an item whose value is 0.
                        button.IsChecked = value == item.Value;
                    }
                }
                }
                finally
                {
                    _updatingButtons = false;
                }
            }
        }
    }

    public class ButtonGroupItem
    {
        private readonly string _image;
        private readonly int _value;

        public ButtonGroupItem(string image, int value)
        {
            _image = image;
            _value = value;
        }

        public string Image
        {
            get { return _image; }
        }

        public int Value
        {
            get { return _value; }
        }
    }
}
