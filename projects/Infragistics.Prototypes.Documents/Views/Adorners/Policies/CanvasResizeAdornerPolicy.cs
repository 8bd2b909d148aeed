/*
 * Exposes the layer manager's active content as the single policy item while the root container is
 * the active layer, and no items otherwise. Between OnActivated and OnDeactivated it re-checks
 * this on RootContainerChanged and Initialized. It raises PolicyItemsChanged only when the state
 * flips.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class CanvasResizeAdornerPolicy : ItemPolicy
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Starts as the shared empty sentinel; HasActiveItems compares against it by reference, so
        /// clearing must assign the sentinel itself rather than a new empty array.
        /// </summary>
        private DataObject[] _activeItems = DataObject.EmptyDataObjects;

        public CanvasResizeAdornerPolicy(ViewDesignerServices services)
        {
            _services = services;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeItems; }
        }
        
        protected ViewDesignerServices Services
        {
            get { return _services; }
        }

        private DataObject Model
        {
            get { return Services.LayerManager.ActiveContent; }
        }

        private bool HasActiveItems
        {
            get { return _activeItems != DataObject.EmptyDataObjects; }
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            _services.RootContainerChanged += RootContainerChanged;
            _services.Initialized += ServicesInitialized;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            _services.RootContainerChanged -= RootContainerChanged;
            _services.Initialized -= ServicesInitialized;
        }

        private void ServicesInitialized(object sender, EventArgs e)
        {
            UpdatePolicyState();
        }

        private void RootContainerChanged(object sender, EventArgs e)
        {
            UpdatePolicyState();
        }
        private void UpdatePolicyState()
        {
            bool shouldHaveActiveItems = Services.GetRootContainer() == _services.LayerManager.ActiveLayer;

            // No event while the state holds: if the active content changes while the policy stays
            // active, the stored item is not refreshed.
            if (shouldHaveActiveItems != HasActiveItems)
            {
                var oldActiveItems = _activeItems;
                // The item is the active content at the moment of the flip.
                _activeItems = shouldHaveActiveItems ? new[] { Model } : DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
            }
        }
    }
}
