/*
 * Property editor whose value is a theme key string, chosen from Themes shown in a templated list
 * box. Releasing the mouse on a list item writes that theme's key as one begin/end edit. When the
 * value changes, the list selection moves to the theme whose Key matches it. Both directions need
 * the ThemesListBox template part.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.IOS.Design.Editors
{
    public class ThemeEditor:PropertyEditorControl
    {
        /// <summary>
        /// Registered under the name "ThemesProperty" and holds the themes offered in the list.
        /// </summary>
        public static readonly DependencyProperty ThemesProperty = DependencyProperty.Register("ThemesProperty", typeof(List<Theme>), typeof(ThemeEditor), null);

        public List<Theme> Themes
        {
            get
            {
                return (List<Theme>)this.GetValue(ThemesProperty);
            }
            set
            {
                this.SetValue(ThemesProperty, value);
            }
        }
        ExtendedListBox _listBox;

        public ThemeEditor()
        {
            DefaultStyleKey = typeof(ThemeEditor);
        }

        public override void OnApplyTemplate()
        {
            // If the template has no ExtendedListBox with this name, no list events are wired and
            // value changes are not mirrored.
            _listBox = GetTemplateChild("ThemesListBox") as ExtendedListBox;
            if (_listBox != null)
            {
                _listBox.ItemMouseLeftButtonUp += ItemMouseLeftButtonUp;
            }
        }

        public override System.Type GetControlExpectedType()
        {
            // The value handled by this editor is a string key.
            return typeof(string);
        }

        protected override void ValueChanged()
        {
            base.ValueChanged();
            if (_listBox != null)
            {
                // FirstOrDefault yields null when no key matches, which clears the selection.
                _listBox.SelectedItem = Themes.FirstOrDefault(theme => theme.Key.Equals(Value));
            }
        }

        private void ItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // When nothing is selected, null is written as the value.
            Theme selectedItem = _listBox.SelectedItem as Theme;
            string value = null;
            if (selectedItem != null)
            {
                value = selectedItem.Key;
            }
            // Begin and end events bracket the change so it is handled as one edit.
            RaiseBeginEdit();
            InvokePropertyChanged(value);
            RaiseEndEdit();
        }
    }
}
