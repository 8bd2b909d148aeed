/*
 * Narrows an applied operation's Definition to the operation type it applied.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	public interface IAppliedOperation<out TOperation> : IAppliedOperation where TOperation : Operation
	{
		new TOperation Definition { get; }
	}
}
