/*
 * Inline text editor that, besides the base style copy, copies the line height and line stacking
 * strategy of the edited text onto the editing TextBox, so the edit box uses the same line spacing
 * as the text it covers.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Editors
{
    public class RoundedButtonEditor: TextPropertyEditor
    {
        public RoundedButtonEditor(DataObject targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<string> setValueOnVisual, Point positionFix = default(Point))
            : base(targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix)
        {
        }

        protected override void CloneStyleToEditTextBox()
        {
            // The base copy runs first, so these two values are set last.
            base.CloneStyleToEditTextBox();
            EditingTextBox.LineHeight = EditedText.LineHeight;
            EditingTextBox.LineStackingStrategy = EditedText.LineStackingStrategy;
        }
    }
}
