/*
 * Shows at most one item, the designer's model target root, whenever something is selected, and
 * clears it while a context menu is displayed. Selection changes and scene editor edited-state
 * changes recompute the item through UpdateDisplayAdorner. Notifications from the context menu
 * task clear the item when the menu opens and restore it when the menu closes. Dismiss clears the
 * item on request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class PropertyEditorAdornerPolicy : ItemPolicy
    {
        private readonly ContextMenuTask _contextMenuTask;
        
        /// <summary>
        /// Never null: it is either the shared empty array or a one-element array.
        /// </summary>
        private DataObject[] _activeItems;
        private readonly ViewDesignerServices _services;

        public PropertyEditorAdornerPolicy(DesignerServices services, ContextMenuTask contextMenuTask)
        {
            _services = (ViewDesignerServices)services;
            _activeItems = DataObject.EmptyDataObjects;

            _contextMenuTask = contextMenuTask;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeItems; }
        }

        public void Dismiss()
        {
            var oldActiveItems = _activeItems;
            _activeItems = DataObject.EmptyDataObjects;
            // Raised even when nothing was shown, with empty old and new items.
            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
        }

        /// <summary>
        /// This method is used when we can't determine what is the selected object via the selection changed events. 
        /// </summary>
        internal void DisplayOnSelection()
        {
            UpdateDisplayAdorner();
        }

        protected override void OnActivated()
        {
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
            _services.SceneEditorServices.EditedStateChanged += EditedStateChanged;
            // Evaluates immediately, so a selection that exists at activation is shown without
            // waiting for an event.
            UpdateDisplayAdorner();
            _contextMenuTask.ContextMenuOpenedChanged += ContextMenuOpenedChanged;
        }

        protected override void OnDeactivated()
        {
            _services.SelectionServices.SelectionChanged -= OnSelectionChanged;
            _services.SceneEditorServices.EditedStateChanged -= EditedStateChanged;
            // unsubscribe from event
            _contextMenuTask.ContextMenuOpenedChanged -= ContextMenuOpenedChanged;
        }

        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            UpdateDisplayAdorner();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDisplayAdorner();
        }

        private void UpdateDisplayAdorner()
        {
            // The context menu is opening - it handles the update by it self.
            if (_contextMenuTask.DisplayingContextMenu)
                return;
            // The item is the model target root, not a selected element; an empty selection passes
            // null and clears the items.
            DisplayForItem(_services.SelectionServices.Selection.Count > 0 ? _services.ModelTargetRoot : null);
        }

        private void DisplayForItem(DataObject item)
        {
            var oldActiveItems = _activeItems;
            _activeItems = item != null ? new[] { item } : DataObject.EmptyDataObjects;
            // Raised on every call, even when the same item is shown again.
            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
        }

        private void ContextMenuOpenedChanged(object sender, EventArgs e)
        {
            var oldActiveItems = _activeItems;
            // Only EditorDismissedEventArgs can carry SurfaceUnloaded; any other argument type
            // counts as not unloaded.
            var args = e as EditorDismissedEventArgs;
            var isSurfaceUnloaded = args != null && args.SurfaceUnloaded;

            // we have context menu opening lets update - dismiss
            if (_contextMenuTask.DisplayingContextMenu)
            {
                // Opening the menu hides the editor; UpdateDisplayAdorner also returns early while
                // the menu is displayed, so the editor stays hidden until the menu closes.
                _activeItems = DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
            }
            // we have context menu closing - we still have the rendering and we need to update
            else
            {
                // After an unload the items stay as they are and no event is raised.
                if (!isSurfaceUnloaded)
                {
                    UpdateDisplayAdorner();
                }
            }
        }
    }
}
