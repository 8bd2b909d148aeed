using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    /// <summary>
    /// Represents an operation that adds, remove or moves an item in a collection.
    /// </summary>
    interface IMoveOperation : ICollectionEditorOperation
    {
        /// <summary>
        /// Gets a reference to the 'Remove' aspect of the move operation.
        /// </summary>
        IRemoveOperation Source { get; }

        /// <summary>
        /// Gets a reference to the 'Add' aspect of the move operation.
        /// </summary>
        IAddOperation Target { get; }
    }
}
