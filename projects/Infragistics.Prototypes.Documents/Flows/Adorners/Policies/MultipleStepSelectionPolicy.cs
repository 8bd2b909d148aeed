/*
 * Becomes active once at least two steps are selected, and then exposes the model target root as
 * its single item. Otherwise its item set is the shared empty array. Between activation and
 * deactivation it listens to selection changes. It keeps a running count of selected steps from
 * the added and removed items of each change, and raises a change event only when the active state
 * flips.
 */
using System.Collections.Generic;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Adorners.Policies
{
    public class MultipleStepSelectionPolicy : ItemPolicy
    {
        #region Constructors (1)

        public MultipleStepSelectionPolicy(DesignerServices services)
        {
            _services = services;
            _activeItems = DataObject.EmptyDataObjects;
        }

        #endregion Constructors

        #region Properties (2)

        public bool HasActiveItems
        {
            get { return _activeItems != DataObject.EmptyDataObjects; }
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                return _activeItems;
            }
        }

        #endregion Properties

        #region Methods (3)

        // Protected Methods (2) 

        protected override void OnActivated()
        {
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDeactivated()
        {
            _services.SelectionServices.SelectionChanged -= OnSelectionChanged;
        }

        // Private Methods (1) 

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int addedSteps = 0;
            for (var i = 0; i < e.AddedItems.Count; i++)
            {
                if (e.AddedItems[i] is Step)
                    addedSteps++;
            }
            int removedSteps = 0;
            for (var i = 0; i < e.RemovedItems.Count; i++)
            {
                if (e.RemovedItems[i] is Step)
                    removedSteps++;
            }

            // This is a running total, not a recount, so selection changes made before OnActivated
            // are never counted. For example, adding two steps gives 0 + 2 − 0 = 2, which reaches
            // RequiredSteps; removing one then gives 1, and the policy goes empty.
            _selectedSteps = _selectedSteps + addedSteps - removedSteps;

            var isActive = _selectedSteps >= RequiredSteps;
            // The event fires only when the state flips, so selecting more than two steps raises
            // nothing further.
            if (isActive != HasActiveItems)
            {
                DataObject[] old = _activeItems;
                _activeItems = isActive ? new[] { _services.ModelTargetRoot } : DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, old));
            }
        }

        #endregion Methods

        #region Fields (3)

        private const int RequiredSteps = 2;
        private readonly DesignerServices _services;
        private DataObject[] _activeItems;
        private int _selectedSteps;

        #endregion Fields
    }
}
