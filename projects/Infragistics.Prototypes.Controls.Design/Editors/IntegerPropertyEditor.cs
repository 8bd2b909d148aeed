/*
 * Edits an integer data property through a text element, starting from the property's current
 * value as text. Text that parses as an int is pushed to the visual through the setter delegate
 * and written to the model property. Text that does not parse is ignored by both steps, which
 * leaves the old values in place.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
	public class IntegerPropertyEditor : TextElementBasedEditor
	{
		private readonly DataProperty _property;
		private readonly DataObject _targetElement;
		private readonly Action<int> _setValueOnVisual;

		public IntegerPropertyEditor(DataObject targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<int> setValueOnVisual, Point positionFix = new Point())
			: base(editedTextBlock, ownerControl, property.GetValue(targetElement).ToString(), positionFix)
		{
			this._setValueOnVisual = setValueOnVisual;
			this._targetElement = targetElement;
			this._property = property;
		}

		protected override void UpdateValueOnVisualElement()
		{
			int result;
			if (int.TryParse(this.Value, out result))
			{
				_setValueOnVisual(result);
			}
		}

		protected override void PropagateValueToModel()
		{
			int result;
			if (int.TryParse(this.Value, out result))
			{
				_property.SetValue(_targetElement, result);
			}
		}
	}
}
