using System.Linq;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data.Bindings
{
	/// <summary>
	/// Returns a binding mode to assume.
	/// </summary>
	public enum DataBindingMode : byte
	{
		/// <summary>
		/// Copies the value once.
		/// </summary>
		OneTime,

		/// <summary>
		/// Indicates a one-way binding from the source to the target.
		/// </summary>
		SourceToTarget,

		/// <summary>
		/// Combines the SourceToTarget and TargetToSource rules into one mode.
		/// </summary>
		TwoWay,

		/// <summary>
		/// Indicates a one-way binding from the source to a collection target.
		/// </summary>
		SourceItems,

		/// <summary>
		/// Indicates a one-way binding from a target event subscription.
		/// </summary>
		TargetSubscribe,

		/// <summary>
		/// Indicates a one-way binding from a source event subscription.
		/// </summary>
		SourceEvent,

		/// <summary>
		/// Indicates a one-way binding from the specified target to the
		/// specified source.
		/// </summary>
		When,

		/// <summary>
		/// Indicates a custom conversion mode.
		/// </summary>
		Custom,
	}
}
