/*
 * Font style editor with its own default style whose underline toggle is collapsed after the
 * template is applied.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class EditFontStyleWOUnderlineControl : EditFontStyleControl
    {
        public EditFontStyleWOUnderlineControl()
        {
            DefaultStyleKey = typeof(EditFontStyleWOUnderlineControl);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The base class has already wired this toggle's handlers, and it still reflects an
            // Underline flag in the value. Only its visibility changes.
            var toggleUnderline = GetTemplateChild("toggleUnderline") as ToggleButton;
            if (toggleUnderline != null)
                toggleUnderline.Visibility = Visibility.Collapsed;
        }
    }
}
