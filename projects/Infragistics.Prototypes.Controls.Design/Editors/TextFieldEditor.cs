/*
 * Specializes the text property editor for fields by copying the edited element's height and
 * vertical content alignment onto the editing box before the base style copy runs. The height is
 * copied only while OverflowsHeight is false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class TextFieldEditor : TextPropertyEditor
    {
        public TextFieldEditor(DataObject targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<string> setValueOnVisual, Point positionFix = default(Point))
            : base(targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix)
        {
        }

        public bool OverflowsHeight { get; set; }

        protected override void CloneStyleToEditTextBox()
        {
            // When the text overflows, the editing box keeps whatever height it already has
            // instead of taking the original's rendered height.
            if (!OverflowsHeight)
            {
                EditingTextBox.Height = EditedText.ActualHeight;
            }
            EditingTextBox.VerticalContentAlignment = EditedText.VerticalContentAlignment;
            base.CloneStyleToEditTextBox();
        }
    }
}
