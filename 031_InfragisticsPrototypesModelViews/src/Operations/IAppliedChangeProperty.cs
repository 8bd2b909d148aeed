using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// An applied operation that changed one property, keeping both values for undo.
	/// </summary>
	public interface IAppliedChangeProperty : IAppliedOperation
	{
		DataProperty Property { get; }

		object OldValue { get; }
		object NewValue { get; }
	}
}
