namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	/// <summary>
	/// An operation that inserts an item into a scene collection.
	/// </summary>
	internal interface IAddOperation : ISingleCollectionEditorOperation
	{
		object Item { get; }
	}
}
