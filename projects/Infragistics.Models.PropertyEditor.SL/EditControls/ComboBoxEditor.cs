/*
 * Lets the user edit a property by picking one entry from a fixed Values list, shown in a combo
 * box taken from the template. OnApplyTemplate wires the selection and drop-down handlers, copies
 * Values into the item source and selects the item equal to Value. Later Value changes reselect
 * the item, first converting Value to the runtime type of the first entry when the types differ.
 * Each user selection made outside Initializing is reported as a complete edit: begin, change,
 * end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class ComboBoxEditor : PropertyEditorControl
    {
        /// <summary>
        /// Neither property has a default value; ControlTooltip is filled by the tooltip
        /// constructor.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof (DataTemplate), typeof (ComboBoxEditor), null);
        public static readonly DependencyProperty ControlTooltipProperty = DependencyProperty.Register("ControlTooltip", typeof (string), typeof (ComboBoxEditor), null);
        private ComboBox _comboBox;

        public ComboBoxEditor()
        {
            DefaultStyleKey = typeof (ComboBoxEditor);
        }

        /// <summary>
        /// A call with no arguments resolves to the parameterless constructor, so this one runs
        /// only when a tooltip argument is passed explicitly.
        /// </summary>
        public ComboBoxEditor(string tooltip = null) : this()
        {
            ControlTooltip = tooltip;
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate) GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public string ControlTooltip
        {
            get { return (string) GetValue(ControlTooltipProperty); }
            set { SetValue(ControlTooltipProperty, value); }
        }

        /// <summary>
        /// Gets or sets the values to appear in the combobox.
        /// </summary>
        /// <value>The values.</value>
        public IList<object> Values { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Uses a direct cast, so a template without a ComboBox part named "ComboBox" throws
            // here instead of leaving the field null.
            _comboBox = (ComboBox)GetTemplateChild("ComboBox");
            _comboBox.SelectionChanged += OnComboBoxSelectionChanged;
            _comboBox.DropDownOpened += ComboBoxDropDownOpened;

            // Loading the items first lets UpdateSelectedValue match Value against the new item
            // source.
            LoadValues();
            UpdateSelectedValue();
        }

        public override System.Type GetControlExpectedType()
        {
            // The expected type is the runtime type of the first entry, so Values must hold at
            // least one element, and its entries are taken to share one type.
            return Values[0].GetType();
        }

        protected override void ConfigureEditEvents()
        {
            
        }

        protected override void ValueChanged()
        {
            // A null Value never clears the selection; only a non-null Value on a loaded combo box
            // reselects.
            if (Values.Any() && Value != null && _comboBox != null)
            {
                UpdateSelectedValue();
            }
        }

        private void UpdateSelectedValue()
        {
            var convertedValue = Value;
            // When Value's type differs from the entries' type, for instance integer entries with
            // a Value of another type, Value is passed to Property.ConvertTo with the entry type
            // before the assignment, so SelectedItem can match by equality.
            if (convertedValue != null && Values[0].GetType() != convertedValue.GetType())
            {
                convertedValue = Property.ConvertTo(convertedValue, Values[0].GetType(), PropertyEditor.MetadataService);
            }

            _comboBox.SelectedItem = convertedValue;
        }

        private void ComboBoxDropDownOpened(object sender, System.EventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Copies Values into a new list, so the combo box never holds the caller's list. The item
        /// selected is the last entry equal to Value; nothing is selected if none matches or if
        /// Values is null.
        /// </summary>
        private void LoadValues()
        {
            var propertyValue = Value;
            var selectedIndex = -1;

            var tmpList = new List<object>();

            if (Values != null)
            {
                for (var i = 0; i < Values.Count; i++)
                {
                    var v = Values[i];
                    if (propertyValue != null && propertyValue.Equals(v))
                    {
                        selectedIndex = i;
                    }

                    tmpList.Add(v);
                }

                _comboBox.ItemsSource = tmpList;

                if (selectedIndex != -1)
                {
                    _comboBox.SelectedItem = tmpList[selectedIndex];
                }
            }
        }

        private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each selection becomes its own one-step edit; selections made while Initializing are
            // not reported.
            if (Initializing == false)
            {
                RaiseBeginEdit();
                InvokePropertyChanged(_comboBox.SelectedItem);
                RaiseEndEdit();
            }
        }
    }
}
