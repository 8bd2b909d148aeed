/*
 * Describes a move as a remove (Source) paired with an add (Target).
 */
namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	internal interface IMoveOperation : ICollectionEditorOperation
	{
		IRemoveOperation Source { get; }
		IAddOperation Target { get; }
	}
}
