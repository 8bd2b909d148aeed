namespace Infragistics
{
	/// <summary>
	/// Visibility of a part that a control draws only on request, such as an item's check box.
	/// </summary>
	public enum ExtendedVisibility
	{
		Visible,

		Collapsed
	}
}
