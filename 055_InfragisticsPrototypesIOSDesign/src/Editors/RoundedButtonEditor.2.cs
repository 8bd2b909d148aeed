/*
 * Inline text editor for the rounded button. After the base style copy, it also copies line height
 * and line stacking strategy from the edited text to the editing text box, so typed text keeps the
 * label's line spacing.
 */
namespace Infragistics.Prototypes.IOS.Design.Editors
{
	using global::Infragistics.Models.Data;
	using global::Infragistics.Prototypes.Controls.Design.Editors;
	using System;
	using System.Windows;

	public class RoundedButtonEditor : TextPropertyEditor // Edit text of the buttonm, don't change the visual style
	{


		public RoundedButtonEditor(DataObject targetElement, DataProperty property,
								   Func<ITextElement> editedTextBlock, UIElement ownerControl,
								   Action<string> setValueOnVisual, Point positionFix = new Point())
			: base( targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix ) { }



		protected override void CloneStyleToEditTextBox()
		{
			base.CloneStyleToEditTextBox();

			base.EditingTextBox.LineHeight          = base.EditedText.LineHeight; 
			base.EditingTextBox.LineStackingStrategy = base.EditedText.LineStackingStrategy;
		}
	}
}
