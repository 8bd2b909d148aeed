/*
 * Exposes the selected container as its single item when the selection holds exactly one container
 * that has children, and no item otherwise. The item is set without an event on activation. After
 * that, UpdateActiveItem keeps it current on each SelectionChanged and raises PolicyItemsChanged
 * only when the container differs from the current one.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class SingleNotEmptyContainerSelectedPolicy : ItemPolicy
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Either the shared empty array or a one-element array, so index 0 exists whenever this is
        /// not the sentinel.
        /// </summary>
        private DataObject[] _activeElement;

        public SingleNotEmptyContainerSelectedPolicy(ViewDesignerServices services)
        {
            _services = services;
            _activeElement = DataObject.EmptyDataObjects;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeElement; }
        }

        public DesignerServices Services
        {
            get { return _services; }
        }

        protected override void OnActivated()
        {
            Services.SelectionServices.SelectionChanged += OnSelectionChanged;
            IContainer selectedContainer = GetSelected();
            // No PolicyItemsChanged is raised here.
            _activeElement = selectedContainer != null ? new[] { selectedContainer as DataObject } : DataObject.EmptyDataObjects;
        }

        protected override void OnDeactivated()
        {
            Services.SelectionServices.SelectionChanged -= OnSelectionChanged;
        }

        /// <summary>
        /// Returns the selected container when exactly one non-empty container is selected.
        /// </summary>
        protected IContainer GetSelected()
        {
            // Example: two selected containers give null, as does one selected non-container or
            // one container with Count 0.
            if (Services.SelectionServices.Selection.Count == 1)
            {
                IContainer container = Services.SelectionServices.Selection.First() as IContainer;
                if (container != null)
                {
                    return container.Count > 0 ? container : null;
                }
            }
            return null;
        }

        protected void UpdateActiveItem()
        {
            IContainer selectedContainer = GetSelected();

            // The same container still being selected means there is nothing to report.
            if (_activeElement != DataObject.EmptyDataObjects && ReferenceEquals(_activeElement[0], selectedContainer))
                return;

            if (selectedContainer != null)
            {
                var oldActiveElement = _activeElement;
                _activeElement = new[] { selectedContainer as DataObject };
                // A switch from one container to another goes out as one event carrying both the
                // new and the previous item.
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeElement, oldActiveElement));
                return;
            }

            // Cleared only when something was active, so repeated non-matching selections raise
            // nothing.
            if (_activeElement != DataObject.EmptyDataObjects)
            {
                var oldActiveElement = _activeElement;
                _activeElement = DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, oldActiveElement));
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateActiveItem();
        }
    }
}
