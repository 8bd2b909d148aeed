/*
 * Item policy that reports the model root as its single policy item while anything is selected,
 * and no items otherwise. Activation subscribes to selection changes and deactivation
 * unsubscribes. Each change compares the selection count with the current state and raises
 * PolicyItemsChanged only when the state flips between empty and non-empty.
 */
using System.Collections.Generic;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class FullSelectionPolicyForAdornerProviders : ItemPolicy
    {
        private readonly DesignerServices _services;

        /// <summary>
        /// Holds either the shared EmptyDataObjects array or a one-element array with the model
        /// root. HasActiveItems depends on a reference comparison with that shared empty array, so
        /// no other empty array may be assigned here.
        /// </summary>
        private DataObject[] _activeItems;

        public FullSelectionPolicyForAdornerProviders(DesignerServices services)
        {
            _services = services;
            _activeItems = DataObject.EmptyDataObjects;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeItems; }
        }

        protected DesignerServices Services
        {
            get { return _services; }
        }

        private bool HasActiveItems
        {
            get { return _activeItems != DataObject.EmptyDataObjects; }
        }

        protected override void OnActivated()
        {
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDeactivated()
        {
            _services.SelectionServices.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, Infragistics.Designers.Services.SelectionChangedEventArgs e)
        {
            var hasSelection = _services.SelectionServices.Selection.Count > 0;

            // When the state has not flipped, no event is raised. For example, growing a selection
            // from 1 to 3 items leaves the policy items unchanged.
            if (hasSelection != HasActiveItems)
            {
                var oldActiveItems = _activeItems;

                _activeItems = hasSelection
                    ? new DataObject[] { _services.ModelRoot }
                    : DataObject.EmptyDataObjects;

                // The previous array is captured before replacement so listeners receive both the
                // new and the old items.
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
            }
        }
    }
}
