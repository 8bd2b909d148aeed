namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// None is the zero value, so an unset EditorType field reads as None.
	/// </summary>
	public enum EditorType
	{
		None,
		Text,
		Password,

		/// <summary>
		/// Editors that the iOS designer's cell managers name.
		/// </summary>
		Inline,
		InlineEditor,
		InlineTextBox,
		Default,
		DoubleClickToEdit,
		Background,
		Custom,
	}
}
