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
	}
}
