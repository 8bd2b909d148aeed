using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	/// <summary>
	/// Represents an operation that is performed against a collection
	/// handling undo/redo and merge steps
	/// </summary>
	internal interface ICollectionEditorOperation
	{
		object Item { get; }

		void UpdateDefinition();
		/// <summary>
		/// Swap has one overload per kind of following operation: add, remove or move.
		/// </summary>
		void SwapBack(ICollectionEditorOperation previous);
		void Swap(IAddOperation next);
		void Swap(IRemoveOperation next);
		void Swap(IMoveOperation next);
	}
}
