using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    /// <summary>
    /// Represents an edition operation that wraps an invalid applied operation.
    /// </summary>
    internal class InvalidOperation : IEditorOperation
    {
        #region Fields

        /// <summary>
        /// The applied operation related to the invalidation.
        /// </summary>
        private AppliedInvalid _appliedOperation;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="InvalidOperation"/> class.
        /// </summary>
        public InvalidOperation(AppliedInvalid appliedOperation)
        {
            // Definition reads through this field, so it must not be null.
            _appliedOperation = appliedOperation;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the kind of the operation.
        /// </summary>
        public OperationType Kind { get { return OperationType.Invalidate; } }

        /// <summary>
        /// Gets the value of the definition.
        /// </summary>
        public Operation Definition { get { return _appliedOperation.Definition; } }

        /// <summary>
        /// Gets the value of the applied operation.
        /// </summary>
        public IAppliedOperation AppliedOperation { get { return _appliedOperation; } }

        /// <summary>
        /// Gets value indicating whether the operation is applied; always <c>true</c> for this operation.
        /// </summary>
        public bool IsApplied { get { return true; } }
        #endregion

        #region Methods

        /// <summary>
        /// Does nothing, since the operation has no changes to revert.
        /// </summary>
        public void Rollback() { }

        /// <summary>
        /// Merges the current operation with a collection of other <see cref="IEditorOperation"/> instances.
        /// </summary>
        /// <param name="context">The merge context to be used by the process.</param>
        /// <param name="operations">The collection of other edition operatons to merge with.</param>
        /// <returns><c>True</c> if the operation can be merged with other operations; otherwise <c>false</c>.</returns>
        public bool Merge(IMergeContext context, IList<IEditorOperation> operations)
        {
            // Do not merge
            return false;
        }

        /// <summary>
        /// Applies the operation with the specified scene target and change operation.
        /// </summary>
        /// <exception cref="NotSupportedException">This method is not supported by the operation.</exception>
        public IAppliedOperation Apply(Operation operation)
        {
            // This operation arrives already applied, as IsApplied always reports. Both Apply
            // overloads therefore throw, and any path that applies editor operations must leave
            // out the Invalidate kind.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Applies the operation with the specified current key frame.
        /// </summary>
        /// <exception cref="NotSupportedException">This method is not supported by the operation.</exception>
        public IAppliedOperation Apply(ISceneEditor editor)
        {
            // Same rule as the other overload, and the editor never caches this operation.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Updates the operation to match the state of the specified <paramref name="operation"/>.
        /// </summary>
        /// <param name="operation">The operation to update with.</param>
        public void Update(IEditorOperation operation)
        {
            // Do nothing.
        }
        #endregion
    }
}
