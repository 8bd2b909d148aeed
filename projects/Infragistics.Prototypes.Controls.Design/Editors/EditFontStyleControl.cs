/*
 * Edits a flags FontStyle value through three template toggle buttons. ValueChanged pushes the
 * incoming value onto the toggles. Toggle clicks rebuild the value from all three toggles and send
 * it out inside a begin/end edit pair. An _updating flag keeps the two directions from feeding
 * each other.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Model.Views.Controls;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class EditFontStyleControl : PropertyEditorControl
    {
        private ToggleButton _toggleItalic;
        private ToggleButton _toggleUnderline;
        private ToggleButton _toggleBold;
        private bool _updating;

        public EditFontStyleControl()
        {
            DefaultStyleKey = typeof(EditFontStyleControl);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // The template must provide these three named ToggleButtons. The handlers below use
            // them without a null check.
            _toggleBold = GetTemplateChild("toggleBold") as ToggleButton;
            _toggleItalic = GetTemplateChild("toggleItalic") as ToggleButton;
            _toggleUnderline = GetTemplateChild("toggleUnderline") as ToggleButton;

            // Both Checked and Unchecked are wired, so turning a style off also recomputes the
            // value.
            _toggleUnderline.Checked+= OnValueChanged;
            _toggleUnderline.Unchecked += OnValueChanged;
            _toggleItalic.Checked += OnValueChanged;
            _toggleItalic.Unchecked += OnValueChanged;
            _toggleBold.Checked += OnValueChanged;
            _toggleBold.Unchecked += OnValueChanged;
        }

        public override Type GetControlExpectedType()
        {
            return typeof(FontStyle);
        }

        /// <summary>
        /// Left empty because edits are raised from the toggle handlers instead.
        /// </summary>
        protected override void ConfigureEditEvents()
        {
        }

        protected override void ValueChanged()
        {
            // Null or empty text is replaced by Regular, so the cast below and the toggle states
            // always have a value.
            if (Value == null || string.IsNullOrEmpty(Value.ToString()))
                Value = Model.Views.Controls.FontStyle.Regular;

            var style = (FontStyle)Value;
            // Guards the toggle handlers. Setting IsChecked here raises Checked or Unchecked,
            // which would otherwise send the value back as a new edit.
            _updating = true;
            try
            {
                _toggleItalic.IsChecked = (style & Model.Views.Controls.FontStyle.Italic) == Model.Views.Controls.FontStyle.Italic;
                _toggleBold.IsChecked = (style & Model.Views.Controls.FontStyle.Bold) == Model.Views.Controls.FontStyle.Bold;
                _toggleUnderline.IsChecked = (style & Model.Views.Controls.FontStyle.Underline) == Model.Views.Controls.FontStyle.Underline;
            }
            finally
            {
                _updating = false;
            }
        }

        private void OnValueChanged(object sender, RoutedEventArgs e)
        {
            if (_updating)
                return;

            // Built from scratch on every click, so the result always matches all three toggles at
            // once.
            var value = Model.Views.Controls.FontStyle.Regular;

            if (_toggleBold.IsChecked.Value)
                value = AddFontStyleToValue(value, Model.Views.Controls.FontStyle.Bold);

            if (_toggleItalic.IsChecked.Value)
                value = AddFontStyleToValue(value, Model.Views.Controls.FontStyle.Italic);

            if (_toggleUnderline.IsChecked.Value)
                value = AddFontStyleToValue(value, Model.Views.Controls.FontStyle.Underline);

            // EndEdit is raised in finally, so a paired end follows every begin even when
            // InvokePropertyChanged throws.
            RaiseBeginEdit();
            try
            {
                InvokePropertyChanged(value);
            }
            finally
            {
                RaiseEndEdit();
            }
        }

        /// <summary>
        /// Starting from Regular, the first style replaces it and later ones are OR-ed in. For
        /// example, Bold then Italic gives Bold | Italic.
        /// </summary>
        private static FontStyle AddFontStyleToValue(FontStyle value, FontStyle newValue)
        {
            return value == Model.Views.Controls.FontStyle.Regular
                       ? newValue
                       : value | newValue;
        }
    }
}
