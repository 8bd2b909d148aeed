/*
 * Lists the eight ways a binding can link source and target, stored as a byte.
 */
namespace Infragistics.Models.Data.Bindings
{
	public enum DataBindingMode : byte
	{
		OneTime = 0,
		
		SourceToTarget = 1,
		
		TwoWay = 2,
		
		SourceItems = 3,

		TargetSubscribe = 4,

		SourceEvent = 5,

		When = 6,

		Custom = 7,
	}
}
