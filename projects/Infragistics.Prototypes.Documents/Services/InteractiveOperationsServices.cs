using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// This interface represents an event hub which aggregates and propagates events
    /// to all the interested visual elements and services and is an event facade 
    /// for the application. 
    /// </summary>
    public class InteractiveOperationsServices
    {
        private readonly DesignerServices _services;
        /// <summary>
        /// Holds operations between Began and Ended. A repeated Began is counted once, and a single
        /// Ended removes it.
        /// </summary>
        private readonly HashSet<IInteractiveOperation> _inProgressOperations = new HashSet<IInteractiveOperation>();

        /// <summary>
        /// ctor
        /// </summary>
        public InteractiveOperationsServices(DesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// Gets a value indicating whether any kind of operation is in progress.
        /// </summary>
        public bool OperationInProgress
        {
            get { return _inProgressOperations.Count > 0; }
        }

        /// <summary>
        /// Determines whether the specified operation is in progress.
        /// If no operation type is supplied, then any operation will be taken into account.
        /// </summary>
        public bool IsOperationInProgress(params InteractiveOperation[] operations)
        {
            // With no kinds given, any running operation counts.
            if (operations.Length == 0)
                return _inProgressOperations.Count > 0;

            foreach (var operation in _inProgressOperations)
            {
                // Matches on each running operation's kind, not on the instance.
                if (Array.IndexOf(operations, operation.Operation) != -1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Registers an object to participate in the event hub.
        /// </summary>
        public void Register(IInteractiveOperation operation)
        {
            // Make sure it's registered only once.
            Unregister(operation);

            operation.OperationBegan += OnOperationBegan;
            operation.OperationEnded += OnOperationEnded;
        }

        /// <summary>
        /// Unregisters an object from the event hub.
        /// It no longer gets any notifications about changes.
        /// </summary>
        public void Unregister(IInteractiveOperation operation)
        {
            operation.OperationBegan -= OnOperationBegan;
            operation.OperationEnded -= OnOperationEnded;
        }

        private void OnOperationBegan(object sender, EventArgs e)
        {
            // The sender must implement IInteractiveOperation; otherwise the cast throws.
            _inProgressOperations.Add((IInteractiveOperation)sender);

            // Hide empty canvas invitation while drawing
            _services.AdornerHandlingServices.HideAdorner("BlankScreenInvitation");

            if(OperationBegan != null)
            {
                OperationBegan(sender, e);
            }
        }

        private void OnOperationEnded(object sender, EventArgs e)
        {
            // Ended without a matching Began throws. The invitation adorner is shown again at each
            // end, even while other operations are still running.
            if (!_inProgressOperations.Remove((IInteractiveOperation)sender))
                throw DataContract.RaiseInvalidOperationException("Operation '{0}' not in progress", sender);

            // Restore empty canvas invitation visibility
            _services.AdornerHandlingServices.ShowAdorner("BlankScreenInvitation");

            if(OperationEnded != null)
            {
                OperationEnded(sender, e);
            }
        }

        /// <summary>
        /// Occurs when any interactive operation is started and started reporting new bounds.
        /// </summary>
        /// <remarks>See OperationServices.OperationBegan remarks.</remarks>
        public event EventHandler<EventArgs> OperationBegan;

        /// <summary>
        /// Occurs when any interactive operation is completed.
        /// </summary>
        /// <remarks>See OperationServices.OperationEnded remarks.</remarks>
        public event EventHandler<EventArgs> OperationEnded;
    }
}
