/*
 * Font size editor: an editable combo box built with the font-size tooltip resource string.
 */
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Controls.Editors;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class EditFontSizeControl : EditableComboBoxEditor
    {
        public EditFontSizeControl()
            :
            base(SR.CtxPanelFontSizeTooltip)
        {
        }
    }
}
