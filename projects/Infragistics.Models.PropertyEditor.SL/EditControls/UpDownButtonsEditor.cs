using System;

namespace Infragistics.Models.PropertyEditor.EditControls
{
	/// <summary>
	/// A <see cref="PropertyEditorControl"/> control that shows two buttons "up" and "down" to change a value.
	/// </summary>
	public class UpDownButtonsEditor : PropertyEditorControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UpDownButtonsEditor"/> class.
		/// </summary>
		public UpDownButtonsEditor()
		{
			// Set the default style key to map the custom style to the editor.
			this.DefaultStyleKey = typeof(UpDownButtonsEditor);
		}

		/// <inheritdoc/>
		public override Type GetControlExpectedType()
		{
			// The up and down buttons edit whole-number values.
			return typeof(int);
		}
	}
}
