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

	/// <summary>
	/// The typed form, for editor operations that know the kind of change they made.
	/// </summary>
	public interface IAppliedChangeProperty<out TOperation> : IAppliedChangeProperty, IAppliedOperation<TOperation> where TOperation : Operation
	{
	}
}
