/*
 * Switches the policy state on when an interactive snap operation begins and off when it ends. It
 * listens only while the policy itself is active, and subclasses can decide which operations
 * count.
 */
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class InteractiveOperationPolicy : ModelRootBasedPolicy
    {
        public InteractiveOperationPolicy(DesignerServices services)
            : base(services)
        {
        }
        protected override void OnActivated()
        {
            // These handlers are attached on activation and detached on deactivation, so snap
            // events are ignored while the policy is inactive.
            Services.InteractiveOperationSnapServices.SnapBegan += OnOperationHasBegan;
            Services.InteractiveOperationSnapServices.SnapEnded += OnBeforeOperationEnds;
        }
        protected override void OnDeactivated()
        {
            Services.InteractiveOperationSnapServices.SnapBegan -= OnOperationHasBegan;
            Services.InteractiveOperationSnapServices.SnapEnded -= OnBeforeOperationEnds;
        }
        /// <summary>
        /// The default accepts every operation; overrides can return false to make the policy
        /// ignore other kinds of operation.
        /// </summary>
        protected virtual bool FilterByOperation(InteractiveOperation value)
        {
            return true;
        }
        private void OnOperationHasBegan(object sender, EventArgsFor<InteractiveOperation> e)
        {
            if (FilterByOperation(e.Value))
            {
                UpdatePolicyState(true);
            }
        }
        private void OnBeforeOperationEnds(object sender, EventArgsFor<InteractiveOperation> e)
        {
            if (FilterByOperation(e.Value))
            {
                UpdatePolicyState(false);
            }
        }
    }
}
