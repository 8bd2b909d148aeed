/*
 * While editing a Callout, the shared text box centres its content and takes the rendered text's
 * height. When editing ends, the saved alignments come back and the height returns to automatic.
 * For any other target, the editor behaves exactly like TextPropertyEditor.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class AnnotationsEditor : TextPropertyEditor
    {
        private readonly bool _applyStyleFixes;
        private VerticalAlignment _vertical;
        private HorizontalAlignment _horizontal;

		public AnnotationsEditor(DataObject targetElement, DataProperty property, System.Func<ITextElement> editedTextBlock, UIElement ownerControl, System.Action<string> setValueOnVisual)
			: base(targetElement, property, editedTextBlock, ownerControl, setValueOnVisual)
        {
            // The flag is fixed at construction, so an editor's behaviour cannot change between
            // edits.
            _applyStyleFixes =  targetElement is Callout;
        }

        protected override void OnBeginEdit()
        {
            base.OnBeginEdit();

            if (_applyStyleFixes)
            {
                // Saves the text box's current alignments so OnEndEdit can restore them after this
                // edit overrides them.
                _vertical = EditingTextBox.VerticalContentAlignment;
                _horizontal = EditingTextBox.HorizontalContentAlignment;
                
                EditingTextBox.VerticalContentAlignment = VerticalAlignment.Center;
                EditingTextBox.HorizontalContentAlignment = HorizontalAlignment.Center;
            }
        }

        protected override void OnEndEdit()
        {
            base.OnEndEdit();
            
            if(_applyStyleFixes)
            {
                EditingTextBox.VerticalContentAlignment = _vertical;
                EditingTextBox.HorizontalContentAlignment = _horizontal;

                // NaN returns the height to automatic sizing, undoing the fixed height UpdateSize
                // assigned during the edit.
                EditingTextBox.Height = double.NaN;
            }
        }

        protected override void UpdateSize()
        {
            base.UpdateSize();
            
            // TryBeginEdit calls UpdateSize before OnBeginEdit, and size and layout events call it
            // again. Each call re-pins the height to the text's current rendered height.
            if(_applyStyleFixes) 
                EditingTextBox.Height = EditedText.ActualHeight;
        }
    }
}
