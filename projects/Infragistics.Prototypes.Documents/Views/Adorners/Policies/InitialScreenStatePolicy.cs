/*
 * Keeps at most one item, the layer manager's active content, applied while the blank-screen
 * services report an empty screen. The state is recomputed on activation, on IsEmptyChanged, and
 * when the active layer changes to content other than the stored item. Each change raises
 * PolicyItemsChanged with the item added or removed.
 */
using System;
using System.Collections.Generic;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    /// <summary>
    /// This policy is intended to provide a light-weight quick setting for an empty screen.
    /// </summary>
    public class InitialScreenStatePolicy : ItemPolicy
    {
        private readonly ViewDesignerServices _services;
        private readonly BlankScreenInviteServices _blankScreenServices;
        /// <summary>
        /// The item the policy is applied to, or null when nothing is applied.
        /// </summary>
        private DataObject _item;

        public InitialScreenStatePolicy(ViewDesignerServices viewServices, BlankScreenInviteServices blankScreenServices)
        {
            _services = viewServices;
            _blankScreenServices = blankScreenServices;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            // Always a one-element array, which holds null when no item is applied.
            get { return new[] { _item }; }
        }

        protected override void OnActivated()
        {
            _blankScreenServices.IsEmptyChanged += OnIsEmptyChanged;
            _services.LayerManager.ActiveLayerChanged += LayerManagerActiveLayerChanged;
            // Initial evaluation, so a screen that is already empty on activation is covered.
            UpdateIsEmpty();
        }

        protected override void OnDeactivated()
        {
            _blankScreenServices.IsEmptyChanged -= OnIsEmptyChanged;
            _services.LayerManager.ActiveLayerChanged -= LayerManagerActiveLayerChanged;
        }

        private void LayerManagerActiveLayerChanged(object sender, EventArgs e)
        {
            // Skipped when the active content is still the stored item.
            if (_services.LayerManager.ActiveContent != _item)
                UpdateIsEmpty();
        }

        private void OnIsEmptyChanged(object sender, EventArgs e)
        {
            UpdateIsEmpty();
        }

        /// <summary>
        /// Applies the policy to the active content when the screen is empty, or removes it from the previous item otherwise.
        /// </summary>
        private void UpdateIsEmpty()
        {
            if (_blankScreenServices.IsEmpty && _services.LayerManager.ActiveContent != null)
            {
                _item = _services.LayerManager.ActiveContent;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { _item }, DataObject.EmptyDataObjects));
            }
            else
            {
                // Only an applied item is reported as removed; with nothing applied, no event is
                // raised.
                if (_item != null)
                {
                    var oldItem = _item;
                    _item = null;
                    OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { oldItem }));
                }
            }
        }
    }
}
