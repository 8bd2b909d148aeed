using System.Linq;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;
namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Represents a context used when merging data and operations.
    /// </summary>
    interface IMergeContext : IViewSceneMapper
    {
        /// <summary>
        /// States if the merge is being executed inside a transaction.
        /// </summary>
        bool InTransaction { get; }

        /// <summary>
        /// Returns whether an object has been added inside the current merge context.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>True if the object has been added as part of the merge.</returns>
        bool WasAddedInCurrentContext( Models.Data.DataObject obj );

        /// <summary>
        /// Returns whether an object is new and not created from data.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>True if the object is new.</returns>
        bool IsNewObject( Models.Data.DataObject obj );

        /// <summary>
        /// Adds an operation to the editor
        /// </summary>
        /// <param name="operation">The operation to add.</param>
        bool AddEditorOperation( IEditorOperation operation );

        /// <summary>
        /// Inserts and operation in the operation list at the specified index.
        /// </summary>
        /// <param name="operation">The operation to insert.</param>
        /// <param name="index">The index the operation will be inserted at.</param>
        void InsertOperation( IEditorOperation operation, int index );

        /// <summary>
        /// Removes an operation from the editor operations.
        /// </summary>
        /// <param name="operation">The operation to remove.</param>
        void RemoveOperation( IEditorOperation operation );
    }
}
