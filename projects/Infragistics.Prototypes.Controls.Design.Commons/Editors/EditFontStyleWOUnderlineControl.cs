/*
 * Reuses the font style editor with its own default style key and hides the underline toggle after
 * the base has wired it up. The toggle stays in the template, so its checked state is still read
 * into each value the editor reports.
 */
using System.Windows.Controls.Primitives;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;

namespace Infragistics.Prototypes.Controls.Design.Commons.Editors
{
    public class EditFontStyleWOUnderlineControl : EditFontStyleControl
    {
        public EditFontStyleWOUnderlineControl()
            : base()
        {
            this.DefaultStyleKey = typeof(EditFontStyleWOUnderlineControl);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ToggleButton toggleUnderline = this.GetTemplateChild("toggleUnderline") as ToggleButton;
            if (toggleUnderline != null)
            {
                toggleUnderline.Visibility = Visibility.Collapsed;
            }
        }
    }
}
