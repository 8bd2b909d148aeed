using System.Linq;
using Infragistics.Prototypes.Model.Views.Operations;
namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    /// <summary>
    /// Represents an editor operation that works on a collection.
    /// </summary>
    interface ICollectionEditorOperation
    {
        /// <summary>
        /// Gets the item affected by the operation
        /// </summary>
        object Item { get; }

        /// <summary>
        /// Creates a new addendum after the first operation to reflect its definition after operations to the same target have been merged.
        /// </summary>
        void UpdateDefinition( IMergeContext context );

        /// <summary>
        /// Swaps back to a previous operation when the operation has been rolled back in the editor and we are now applying the next.
        /// </summary>
        /// <param name="previous">The previous operation that is being restored from a swap.</param>
        void SwapBack( ICollectionEditorOperation previous );

        /// <summary>
        /// Swaps with an <see cref="IAddOperation"/>.
        /// </summary>
        /// <param name="next">The next operation to swap with.</param>
        void Swap( IAddOperation next );

        /// <summary>
        /// Swaps with an <see cref="IRemoveOperation"/>.
        /// </summary>
        /// <param name="next">The next operation to swap with.</param>
        void Swap( IRemoveOperation next );

        /// <summary>
        /// Swaps with an <see cref="IMoveOperation"/>
        /// </summary>
        /// <param name="next">Then next operation to swap with.</param>
        void Swap( IMoveOperation next );
    }
}
