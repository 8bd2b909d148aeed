/*
 * A policy whose state follows interactive snap operations. While activated, it listens to the
 * snap service's begin and end events. It turns the policy state on when an operation begins and
 * off when it ends, but only if FilterByOperation accepts that operation.
 */
using System.Windows;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Policies {
	public class InteractiveOperationPolicy : ModelRootBasedPolicy {
		public InteractiveOperationPolicy(DesignerServices services)
			: base(services) { }

		protected override void OnActivated() {
			Services.InteractiveOperationSnapServices.SnapBegan += OnOperationHasBegan;
			Services.InteractiveOperationSnapServices.SnapEnded += OnBeforeOperationEnds;
		}

        /// <summary>
        /// Detaching the same handlers stops a deactivated policy from reacting to operations and
        /// drops the service's reference to it.
        /// </summary>
        protected override void OnDeactivated() {
			Services.InteractiveOperationSnapServices.SnapBegan -= OnOperationHasBegan;
			Services.InteractiveOperationSnapServices.SnapEnded -= OnBeforeOperationEnds;
		}

		/// <summary>
		/// Accepts every operation by default; a subclass can override this to limit which
		/// operations toggle the state.
		/// </summary>
		protected virtual bool FilterByOperation(InteractiveOperation value) { return true; }

		private void OnOperationHasBegan(object sender, EventArgsFor<InteractiveOperation> e) {
			if(FilterByOperation(e.Value)) {
				UpdatePolicyState(true);
			}
		}

		private void OnBeforeOperationEnds(object sender, EventArgsFor<InteractiveOperation> e) {
			if(FilterByOperation(e.Value)) {
				UpdatePolicyState(false); 
			}
		}
	}
}
