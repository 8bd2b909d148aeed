using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Operations;
namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    /// <summary>
    /// Represents the action of an operation used when applying/rolling back by an editor.
    /// </summary>
    interface IEditorOperation
    {
        /// <summary>
        /// Returns the <see cref="OperationType"/> this sdtion represents.
        /// </summary>
        OperationType Kind { get; }

        /// <summary>
        /// Gets the operation used to create this action.
        /// </summary>
        Operation Definition { get; }

        /// <summary>
        /// Gets the applied operation.
        /// </summary>
        IAppliedOperation AppliedOperation { get; }

        /// <summary>
        /// States if the operation has been applied.
        /// </summary>
        bool IsApplied { get; }

        /// <summary>
        /// Rolls back the operation from a scene.
        /// </summary>
        void Rollback();

        /// <summary>
        /// Merges the operation into the list of operations based on its precedence.
        /// </summary>
        /// <param name="context">The current merge context.</param>
        /// <param name="operations">The list of operations to merge with.</param>
        /// <returns>True if the operation can be perfromed.</returns>
        bool Merge( IMergeContext context, IList<IEditorOperation> operations );

        /// <summary>
        /// Applies the specified operation under some conditions to the white list.
        /// </summary>
        /// <param name="operation">The operation to apply.</param>
        /// <returns>The result of the application.</returns>
        IAppliedOperation Apply( Operation operation );

        /// <summary>
        /// Applies the specifdied operation without using constraint validation to the white list.
        /// </summary>
        /// <param name="editor">The scene editor to perform the action on.</param>
        /// <returns>The result of the application.</returns>
        IAppliedOperation Apply( ISceneEditor editor );

        /// <summary>
        /// Updates the definition and editor operation caches of an editor action.
        /// </summary>
        /// <param name="operation">The operation to update with.</param>
        void Update( IEditorOperation operation );
    }
}
