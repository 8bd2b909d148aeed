/*
 * Tracks which layer content should carry the multiple-root adorner. While active, it listens to
 * the layer added, removed and active-layer-changed events and recomputes its single item. The
 * item list holds the layer manager's active content only when more than one root content exists,
 * and is empty otherwise. PolicyItemsChanged is raised only when that item actually changes.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class MultipleRootPolicy :
        ItemPolicy
    {
        readonly ViewDesignerServices _services;
        DataObject[] _activeItems;

        public MultipleRootPolicy(ViewDesignerServices services)
        {
            _services = services;
            _activeItems = DataObject.EmptyDataObjects;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeItems; }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            _services.LayerManager.LayerAdded += LayerUpdated;
            _services.LayerManager.LayerRemoved += LayerUpdated;
            _services.LayerManager.ActiveLayerChanged += LayerUpdated;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            _services.LayerManager.LayerAdded -= LayerUpdated;
            _services.LayerManager.LayerRemoved -= LayerUpdated;
            _services.LayerManager.ActiveLayerChanged -= LayerUpdated;
        }

        void LayerUpdated(object sender, System.EventArgs e)
        {
            DataObject item = _services.LayerManager.RootContents.Count > 1
                ? _services.LayerManager.ActiveContent
                : null;
            // The current item is the single entry, or null when the list is empty.
            var current = _activeItems.Length == 1 ? _activeItems[0] : null;

            // The object cast forces a reference comparison. For example, if the root count drops
            // from 2 to 1, item becomes null while current is the old content, so the list empties
            // and the event reports the old one-element array.
            if ((object)item != current)
            {
                var oldItems = _activeItems;
                _activeItems = item != null
                    ? new DataObject[] { item }
                    : DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldItems));
            }
        }
    }
}
