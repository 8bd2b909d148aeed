/*
 * Exposes the active content as this policy's single item while the content is empty, meaning no
 * layer in it has children. A change of active layer sets or clears the item, and removing a model
 * from the visual tree can set it again. Adding any model that is not a Layer clears it. Each
 * change raises PolicyItemsChanged with the added or removed item.
 */
using Infragistics.Designers;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using System;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class InitialScreenStatePolicy : ItemPolicy
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Holds the empty active content, or null when no item is active; Clear and
        /// OnModelRemovedToVisualTree use null as their guard.
        /// </summary>
        private DataObject _item;

        public InitialScreenStatePolicy(ViewDesignerServices viewServices)
        {
            _services = viewServices;
        }

        public override System.Collections.Generic.IEnumerable<DataObject> PolicyItems
        {
            get { return new [] {_item}; }
        }

        protected override void OnActivated()
        {
            _services.ModelViewServices.ModelAddedToVisualTree += OnModelAddedToVisualTree;
            _services.ModelViewServices.ModelRemovedFromVisualTree += OnModelRemovedToVisualTree;
            _services.LayerManager.ActiveLayerChanged += LayerManagerOnLayerAdded;
        }

        protected override void OnDeactivated()
        {
            _services.ModelViewServices.ModelAddedToVisualTree -= OnModelAddedToVisualTree;
            _services.ModelViewServices.ModelRemovedFromVisualTree -= OnModelRemovedToVisualTree;
            _services.LayerManager.ActiveLayerChanged -= LayerManagerOnLayerAdded;
        }

        private void LayerManagerOnLayerAdded(object sender, EventArgs eventArgs)
        {
            // Example: content whose two layers both have zero children counts as empty and
            // becomes the item; if either layer has a child, the item is cleared.
            if (IsEmpty(_services.LayerManager.ActiveContent))
            {
                _item = _services.LayerManager.ActiveContent;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { _item }, DataObject.EmptyDataObjects));
            }
            else
            {
                Clear();
            }
        }

        private void OnModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            // Adding a layer does not count as adding content, so it does not clear the item.
            if (e.DataObject is Layer)
                return;
            Clear();
        }

        private void OnModelRemovedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            // While an item is already held, removals do not raise another event.
            if (_item != null)
                return;

            if (IsEmpty(_services.LayerManager.ActiveContent))
            {
                _item = _services.LayerManager.ActiveContent;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { _item }, DataObject.EmptyDataObjects));
            }
        }

        private void Clear()
        {
            // Without an item there is nothing to remove, so no event is raised.
            if (_item == null)
                return;

            var old = _item;
            _item = null;
            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { old }));
        }

        private bool IsEmpty(Infragistics.Prototypes.Model.Views.Content content)
        {
            // Null content counts as empty; the loop returns false at the first layer that has any
            // children.
            if (content != null)
                for (int i = 0; i < content.Layers.Count; ++i)
                     if (content.Layers[i].Children.Count > 0) 
                        return false;

            return true;
        }
    }
}
