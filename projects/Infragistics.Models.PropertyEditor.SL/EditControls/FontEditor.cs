/*
 * Lets the user edit a font-family name through an extended combo box that previews fonts as the
 * pointer moves over its items. Hovering an item begins an edit once and pushes that font to the
 * property. Leaving an item restores the combo box's selected font, and choosing an item commits
 * it and ends the edit. Two flags shared by the handlers keep this consistent: _mouseEnter makes
 * ValueChanged ignore preview values echoed back, and _beginEditRaised pairs each begin with
 * exactly one end. Closing the drop-down without a choice ends any preview edit.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Models.PropertyEditor.Utils;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class FontEditor : PropertyEditorControl
    {
        /// <summary>
        /// Fallback used when Value is an empty string; it is also the first entry of
        /// SupportedFonts.
        /// </summary>
        public const string DefaultFont = "Arial";

        private ExtendedComboBox _comboBox;
        /// <summary>
        /// True between an item mouse-enter and the matching leave, commit or unload.
        /// </summary>
        private bool _mouseEnter;
        /// <summary>
        /// True once a hover has raised a begin edit that hasn't been ended yet.
        /// </summary>
        private bool _beginEditRaised;

        public FontEditor()
        {
            DefaultStyleKey = typeof(FontEditor);

            // Attached once in the constructor rather than per template, so these handlers outlive
            // template re-application.
            KeyDown += ComboBoxEditorKeyDown;
            Unloaded += FontEditorUnloaded;
        }

        public static IEnumerable<string> SupportedFonts
        {
            get
            {
                // A new array is built on every get; its order is the order shown in the combo
                // box.
                return new[]
                           {
                               DefaultFont,
                               "Arial Black",
                               "Arial Unicode MS",
                               "Calibri",
                               "Cambria",
                               "Cambria Math",
                               "Candara",
                               "Consolas",
                               "Constantia",
                               "Corbel",
                               "Courier New",
                               "Georgia",
                               "Lucida Grande",
                               "Open Sans",
                               "Roboto",
                               "Roboto Condensed",
                               "Source Sans Pro",
                               "Symbol",
                               "Tahoma",
                               "Times New Roman",
                               "Trebuchet MS",
                               "Verdana",
                           };
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaching from the previous combo box before the lookup keeps a re-applied template
            // from leaving handlers on an old part.
            if (_comboBox != null)
            {
                _comboBox.SelectionChanged -= OnComboBoxSelectionChanged;
                _comboBox.DropDownOpened -= ComboBoxDropDownOpened;
                _comboBox.DropDownClosed -= ComboBoxDropDownClosed;
                _comboBox.ItemMouseEnter -= ExtendedComboBoxItemMouseEnter;
                _comboBox.ItemMouseLeave -= ExtendedComboBoxItemMouseLeave;
            }
            _comboBox = GetTemplateChild("ComboBox") as ExtendedComboBox;

            if (_comboBox != null)
            {
                _comboBox.SelectionChanged += OnComboBoxSelectionChanged;
                _comboBox.DropDownOpened += ComboBoxDropDownOpened;
                _comboBox.DropDownClosed += ComboBoxDropDownClosed;
                _comboBox.ItemMouseEnter += ExtendedComboBoxItemMouseEnter;
                _comboBox.ItemMouseLeave += ExtendedComboBoxItemMouseLeave;
            }

            LoadValues();
        }

        /// <summary>
        /// Needs _comboBox to be set, so it only works once the template has supplied the part.
        /// ItemsSource is assigned before filling; because the list is observable, the combo box
        /// sees each Add. A null or empty Value leaves the selection as it is.
        /// </summary>
        public void LoadValues()
        {
            var list = new ObservableCollection<string>();
            _comboBox.ItemsSource = list;
            foreach (var font in SupportedFonts)
            {
                list.Add(font);
            }

            if (Value != null && !string.IsNullOrEmpty(Value.ToString()))
            {
                _comboBox.SelectedValue = Value;
            }
        }

        public override System.Type GetControlExpectedType()
        {
            return typeof (string);
        }

        protected override void ConfigureEditEvents()
        {
            
        }

        protected override void ValueChanged()
        {
            // Hover previews come back through Value; skipping them keeps the combo box selection
            // on the committed font.
            if (_mouseEnter)
            {
                // don't apply mouse-ed over items
                return;
            }

            if (Value != null)
            {
                // Normalizes a non-null Value to its string form, so an empty string becomes the
                // default font.
                Value = !string.IsNullOrEmpty(Value.ToString()) ? Value.ToString() : DefaultFont;
            }
            
            if (_comboBox == null)
            {
                ApplyTemplate();
            }

            if (_comboBox != null)
            {
                _comboBox.SelectedValue = Value;
            }
        }

        private void ComboBoxEditorKeyDown(object sender, KeyEventArgs e)
        {
            // While the drop-down is open, arrow keys and Escape are marked handled so they don't
            // bubble past this control; Escape closes the drop-down and the arrows keep it open.
            if ((e.Key == Key.Escape || 
                e.Key == Key.Left ||
                e.Key == Key.Up ||
                e.Key == Key.Right ||
                e.Key == Key.Down) && _comboBox.IsDropDownOpen)
            {
                e.Handled = true;
                _comboBox.IsDropDownOpen = e.Key != Key.Escape;    
            }
        }

        private void ExtendedComboBoxItemMouseLeave(object sender, System.EventArgs e)
        {
            ItemMouseLeave();
        }

        private void ItemMouseLeave()
        {
            // Only acts after a mouse enter; it reverts the previewed font to the combo box's
            // selected item.
            if (!_mouseEnter)
            {
                return;
            }

            _mouseEnter = false;
            InvokePropertyChanged(_comboBox.SelectedItem);
        }

        private void ExtendedComboBoxItemMouseEnter(object sender, System.EventArgs e)
        {
            _mouseEnter = true;
            // The sender is the hovered ComboBoxItem; its DataContext is the font name reported as
            // the preview value.
            var comboBoxItem = (ComboBoxItem) sender;

            // A run of hovers across several items raises only one begin edit, so only one end is
            // needed.
            if (!_beginEditRaised)
            {
                RaiseBeginEdit();
                _beginEditRaised = true;
            }

            InvokePropertyChanged(comboBoxItem.DataContext);
        }

        private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Commits the choice: reports it, ends the edit, resets both flags and closes the
            // drop-down.
            if (Initializing == false)
            {
                InvokePropertyChanged(_comboBox.SelectedItem);
                RaiseEndEdit();

                _beginEditRaised = false;
                _mouseEnter = false;
                _comboBox.IsDropDownOpen = false;
            }
        }

        private void FontEditorUnloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the hover flag on unload keeps a stale hover from making ValueChanged
            // ignore later values.
            _mouseEnter = false;
            _comboBox.IsDropDownOpen = false;
        }

        private void ComboBoxDropDownClosed(object sender, System.EventArgs e)
        {
            // Ends a preview edit when the drop-down closes without a choice; after a choice the
            // flag is already false, so no second end is raised.
            if (_beginEditRaised)
            {
                RaiseEndEdit();
                _beginEditRaised = false;
            }
        }

        private void ComboBoxDropDownOpened(object sender, System.EventArgs e)
        {
            Focus();
        }
    }
}
