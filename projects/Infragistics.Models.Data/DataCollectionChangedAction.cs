/*
 * Lists the kinds of change a data collection can report, from a single add to a reset.
 */
namespace Infragistics.Models.Data
{
	public enum DataCollectionChangedAction 
	{
		Add,
		Remove,
		Clear,
		Replace,
		ReplaceAll,
		Move,
		Reset
	}
}
