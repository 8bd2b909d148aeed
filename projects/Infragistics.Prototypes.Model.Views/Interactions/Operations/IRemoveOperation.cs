namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	/// <summary>
	/// An operation that takes an item out of a scene collection.
	/// </summary>
	internal interface IRemoveOperation : ISingleCollectionEditorOperation
	{
		object Item { get; }
	}
}
