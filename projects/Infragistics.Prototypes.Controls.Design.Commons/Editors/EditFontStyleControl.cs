/*
 * Edits a FontStyle flag value through three toggle buttons taken from the control template, one
 * each for bold, italic and underline. Changes flow both ways. ValueChanged pushes the current
 * Value onto the toggles, and the toggles' Checked and Unchecked handlers rebuild a FontStyle and
 * report it through InvokePropertyChanged inside a begin/end edit pair. The _updating flag is
 * shared by both paths so that setting the toggles from Value is not fed back as a user edit.
 * OnApplyTemplate must run before either path, since both use the toggle fields.
 */
using System;
using System.Windows.Controls.Primitives;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;

namespace Infragistics.Prototypes.Controls.Design.Commons.Editors
{
    public class EditFontStyleControl : PropertyEditorControl
    {
        private ToggleButton _toggleItalic;
        private ToggleButton _toggleUnderline;
        private ToggleButton _toggleBold;
        /// <summary>
        /// True while ValueChanged copies Value onto the toggles; OnValueChanged returns early
        /// then, so programmatic IsChecked changes are not reported as edits.
        /// </summary>
        private bool _updating;

        public EditFontStyleControl()
            : base()
        {
            this.DefaultStyleKey = typeof(EditFontStyleControl);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._toggleBold = this.GetTemplateChild("toggleBold") as ToggleButton;
            this._toggleItalic = this.GetTemplateChild("toggleItalic") as ToggleButton;
            // The template is expected to provide all three named parts; each toggle's Checked and
            // Unchecked go to the same handler, which reads all three states.
            this._toggleUnderline = this.GetTemplateChild("toggleUnderline") as ToggleButton;
            this._toggleUnderline.Checked += new RoutedEventHandler(OnValueChanged);
            this._toggleUnderline.Unchecked += new RoutedEventHandler(OnValueChanged);
            this._toggleItalic.Checked += new RoutedEventHandler(OnValueChanged);
            this._toggleItalic.Unchecked += new RoutedEventHandler(OnValueChanged);
            this._toggleBold.Checked += new RoutedEventHandler(OnValueChanged);
            this._toggleBold.Unchecked += new RoutedEventHandler(OnValueChanged);
        }

        public override Type GetControlExpectedType()
        {
            return typeof(Infragistics.Prototypes.Model.Views.Controls.FontStyle);
        }

        protected override void ConfigureEditEvents()
        {
            //no events configuration
        }

        protected override void ValueChanged()
        {
            // An unset or blank value is replaced by Normal, so the cast below has a FontStyle to
            // work with.
            if (this.Value == null || string.IsNullOrEmpty(this.Value.ToString()))
            {
                this.Value = Infragistics.Prototypes.Model.Views.Controls.FontStyle.Normal;
            }

            var fontStyle = (Infragistics.Prototypes.Model.Views.Controls.FontStyle)this.Value;

            this._updating = true;

            try
            {
                // Each toggle is checked when its flag bit is present; for Bold | Italic, bold and
                // italic are checked and underline is not.
                this._toggleItalic.IsChecked = ((int)fontStyle & (int)Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic) == (int)Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic;
                this._toggleBold.IsChecked = ((int)fontStyle & (int)Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold) == (int)Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
                this._toggleUnderline.IsChecked = ((int)fontStyle & (int)Infragistics.Prototypes.Model.Views.Controls.FontStyle.Underline) == (int)Infragistics.Prototypes.Model.Views.Controls.FontStyle.Underline;
            }
            finally
            {
                this._updating = false;
            }
        }

        private void OnValueChanged(object sender, RoutedEventArgs e)
        {
            if (this._updating)
            {
                return;
            }

            // The style is rebuilt from scratch from the toggles rather than edited from the old
            // Value, so the result reflects the three toggle states alone.
            Infragistics.Prototypes.Model.Views.Controls.FontStyle fontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle.Normal;

            if (this._toggleBold.IsChecked.Value)
            {
                fontStyle = AddFontStyleToValue(fontStyle, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold);
            }
            if (this._toggleItalic.IsChecked.Value)
            {
                fontStyle = AddFontStyleToValue(fontStyle, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic);
            }
            if (this._toggleUnderline.IsChecked.Value)
            {
                fontStyle = AddFontStyleToValue(fontStyle, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Underline);
            }

            // RaiseEndEdit runs in finally, so every begin is matched by an end even if
            // propagating the new value throws.
            this.RaiseBeginEdit();
            try
            {
                this.InvokePropertyChanged(fontStyle);
            }
            finally
            {
                this.RaiseEndEdit();
            }
        }


        /// <summary>
        /// Combines flags, replacing Normal instead of OR-ing into it; starting from Normal, adding
        /// Bold then Italic yields Bold | Italic.
        /// </summary>
        private static Infragistics.Prototypes.Model.Views.Controls.FontStyle AddFontStyleToValue(Infragistics.Prototypes.Model.Views.Controls.FontStyle value, Infragistics.Prototypes.Model.Views.Controls.FontStyle newValue)
        {
            return value == Infragistics.Prototypes.Model.Views.Controls.FontStyle.Normal ? newValue : value | newValue;
        }
    }
}
