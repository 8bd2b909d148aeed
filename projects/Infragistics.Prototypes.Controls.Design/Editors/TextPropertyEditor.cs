/*
 * Edits a string DataProperty of a DataObject inline. The initial value is read from the property.
 * Visual updates go through the supplied callback. A commit writes back through the property after
 * ProcessValueBeforeUpdatingModel.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class TextPropertyEditor : TextElementBasedEditor
    {
        private readonly DataProperty _property;
        private readonly DataObject _targetElement;
		private readonly Action<string> _setValueOnVisual;

        public TextPropertyEditor(DataObject targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<string> setValueOnVisual, Point positionFix = new Point()) : 
			base(editedTextBlock, ownerControl, (string)property.GetValue(targetElement), positionFix)
        {
        	_setValueOnVisual = setValueOnVisual;

			_targetElement = targetElement;
            _property = property;
        }

        protected override void UpdateValueOnVisualElement()
        {
        	_setValueOnVisual(Value);
        }

        protected override void PropagateValueToModel()
        {
            _property.SetValue(_targetElement, ProcessValueBeforeUpdatingModel(Value));
        }

        /// <summary>
        /// Returns the value unchanged by default. Subclasses override it to transform the text
        /// before it is written to the model.
        /// </summary>
        protected virtual string ProcessValueBeforeUpdatingModel(string value)
        {
            return value;
        }
    }
}
