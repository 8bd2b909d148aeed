/*
 * Base for policies whose items are either none or just the model root. Subclasses report whether
 * they are active through UpdatePolicyState, which raises a change only when that state flips.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Policies
{
    public abstract class ModelRootBasedPolicy : ItemPolicy
    {
        private readonly DesignerServices _services;
        /// <summary>
        /// The shared EmptyDataObjects instance marks the inactive state, and HasActiveItems tests
        /// it by reference.
        /// </summary>
        private DataObject[] _activeItems;

        protected ModelRootBasedPolicy(DesignerServices services)
        {
            _services = services;
            _activeItems = DataObject.EmptyDataObjects;
        }

        public override System.Collections.Generic.IEnumerable<DataObject> PolicyItems
        {
            get
            {
                return _activeItems;
            }
        }

        protected DesignerServices Services
        {
            get { return _services; }
        }

        private bool HasActiveItems
        {
            get { return _activeItems != DataObject.EmptyDataObjects; }
        }

        /// <summary>
        /// Example: when called with true while inactive, the items become the current model root
        /// and the empty set is reported as removed. Repeating the same value raises nothing.
        /// </summary>
        protected void UpdatePolicyState(bool isCurrentlyActive)
        {
            if (isCurrentlyActive != HasActiveItems)
            {
                var previousItems = _activeItems;

                _activeItems = isCurrentlyActive ? new[] { _services.ModelRoot } : DataObject.EmptyDataObjects;

                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(
                    this,
                    _activeItems,
                    previousItems));
            }
        }
    }
}
