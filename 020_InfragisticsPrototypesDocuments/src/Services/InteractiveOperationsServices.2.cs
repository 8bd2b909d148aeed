/*
 * Counts interactive operations that have begun and not ended, hiding the blank-screen invitation
 * adorner whenever one begins and showing it again whenever one ends, and re-raises both events to
 * its own subscribers.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services {
    public class InteractiveOperationsServices {

        private readonly DesignerServices _services;
        private readonly HashSet<IInteractiveOperation> _inProgressOperations = new HashSet<IInteractiveOperation>();

        public InteractiveOperationsServices(DesignerServices services) {
            this._services = services;
        }

        public bool OperationInProgress { get { return _inProgressOperations.Count > 0; } }

        public void Register(IInteractiveOperation operation) {
            // Unsubscribing first keeps repeated Register calls from attaching the handlers twice;
            // the new delegates compare equal to the earlier ones because target and method match.
            Unregister(operation);

            operation.OperationBegan += new EventHandler(OnOperationBegan);
            operation.OperationEnded += new EventHandler(OnOperationEnded);
        }

        public void Unregister(IInteractiveOperation operation) {
            operation.OperationBegan -= new EventHandler(OnOperationBegan);
            operation.OperationEnded -= new EventHandler(OnOperationEnded);
        }

        private void OnOperationBegan(object sender, EventArgs e) {
            // Set semantics make a repeated begin from the same operation a no-op for the count.
            _inProgressOperations.Add((IInteractiveOperation)sender);
            _services.AdornerHandlingServices.HideAdorner("BlankScreenInvitation");

            if (OperationBegan != null)
                OperationBegan(sender, e);
        }

        private void OnOperationEnded(object sender, EventArgs e) {
            // An end without a matching begin is treated as a contract violation and throws before
            // any adorner or event work.
            if (!_inProgressOperations.Remove((IInteractiveOperation)sender))
                throw DataContract.RaiseInvalidOperationException("Operation '{0}' not in progress", sender);
            // Shown on every end, even while other operations are still in progress.
            _services.AdornerHandlingServices.ShowAdorner("BlankScreenInvitation");
            if (OperationEnded != null)
                OperationEnded(sender, e);
        }

        public event EventHandler<EventArgs> OperationBegan;
        public event EventHandler<EventArgs> OperationEnded;
    }
}
