using Infragistics.Models.Data.Transactions;
using System;
using System.Windows;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// A helper for performing operations which modify multiple values during a mouse operation
    /// while preserving the ability to undo and redo the entire transaction with a single undo
    /// and redo command.
    /// </summary>
    public class TransactionalMouseMoveOperationHelper : MouseMoveOperationHelper
    {
        /// <summary>The viewport margin the flow designer's drag tasks keep while auto-scrolling.</summary>
        public const int DefaultMovementComponent = 15;

        private readonly DesignerServices _services;
        private IDataTransaction _currentTransaction;

        /// <summary>
        /// Creates a TransactionalMouseMoveOperationHelper for the specified DesignerServices.
        /// </summary>
        public TransactionalMouseMoveOperationHelper(DesignerServices services)
            : base(new ZoomPanDesignSurface(services))
        {
            _services = services;
            // Every constructor registers, so tool commands from outside can end the operation and
            // commit or roll back its changes.
            RegisterWithInteractiveServices();
        }
        /// <summary>
        /// Creates a TransactionalMouseMoveOperationHelper for the specified DesignerServices and viewportMargin.
        /// </summary>
        public TransactionalMouseMoveOperationHelper(DesignerServices services, int viewportMargin)
            : base(new ZoomPanDesignSurface(services), viewportMargin)
        {
            _services = services;
            RegisterWithInteractiveServices();
        }
        /// <summary>
        /// Creates a TransactionalMouseMoveOperationHelper for the specified DesignerServices
        /// and enables or disables the <see cref="MouseMoveOperationHelper.OnMoveViewport"/> timer.
        /// </summary>
        public TransactionalMouseMoveOperationHelper(DesignerServices services, bool enableMoveTimer)
            : base(new ZoomPanDesignSurface(services), enableMoveTimer)
        {
            _services = services;
            RegisterWithInteractiveServices();
        }

        /// <summary>
        /// Begins the mouse operation together with an
        /// <see cref="IDataTransaction"/> which represents the mouse operation.
        /// </summary>
        public void BeginOperation(string operationName, Point mouseStartPosition, Action action, IInteractiveOperationElement element = null)
        {
            // The transaction is opened before the operation starts, so every change made during
            // the drag becomes one undo step.
            _currentTransaction = _services.UndoRedoServices.BeginTransaction(operationName);
            BeginOperation(mouseStartPosition, action, element);
        }

        protected override void OnEndOperation(bool rejectChanges = false)
        {

            try
            {
                // Null when the operation began without an operation name, and then no commit or
                // reject occurs.
                if (_currentTransaction != null)
                {
                    if (!rejectChanges)
                    {
                        _currentTransaction.CommitChanges();
                    }
                    else
                    {
                        _currentTransaction.RejectChanges();
                    }
                    // The transaction is disposed after it is committed or rejected.
                    _currentTransaction.Dispose();
                }
            }
            finally
            {
                // Cleared even if commit or reject throws, so a repeated end call does nothing and
                // the next operation starts fresh.
                _currentTransaction = null;
            }
        }

        /// <summary>
        /// This registers this with interactive services to handle external input (via tool execution events) to 
        /// end the operation while requesting or choosing to commit or rollback the changes.
        /// This should be created before any user input can occur in the viewport that could result in modifications
        /// which need to be reverted or persisted.
        /// </summary>
        private void RegisterWithInteractiveServices()
        {
            _services.InteractiveOperationsServices.Register(this);
 
        }
    }
}
