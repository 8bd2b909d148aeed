namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Where a set is applied among the sets of one operation width.
	/// </summary>
	public enum SetOrder
	{
		Default,
		First,
		Last
	}
}
