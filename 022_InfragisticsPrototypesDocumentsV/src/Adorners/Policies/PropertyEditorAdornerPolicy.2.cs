/*
 * Shows one item, the model root, while anything is selected and no context menu is open, and
 * shows nothing otherwise. Selection changes recompute this. Opening a context menu hides the
 * item, and closing the menu runs the selection check again. Dismiss and DisplayOnSelection let
 * other code hide it or re-run the check directly. Every change raises PolicyItemsChanged with
 * both the new and the old arrays.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class PropertyEditorAdornerPolicy : ItemPolicy
    {
        private readonly ContextMenuTask _contextMenuTask;
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Holds either DataObject.EmptyDataObjects or a one-element array holding the model root.
        /// </summary>
        private DataObject[] _activeItems;

        public PropertyEditorAdornerPolicy(DesignerServices services, ContextMenuTask contextMenuTask)
        {
            _services = (ViewDesignerServices)services;
            _activeItems = DataObject.EmptyDataObjects;
            _contextMenuTask = contextMenuTask;
        }

        public override System.Collections.Generic.IEnumerable<DataObject> PolicyItems
        {
            get
            {
                return _activeItems;
            }
        }

        public void Dismiss()
        {
            // Dismiss raises the change event even when nothing was shown.
            var oldActiveItems = _activeItems;
            _activeItems = DataObject.EmptyDataObjects;

            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
        }

        internal void DisplayOnSelection()
        {
            UpdateDisplayAdorner();
        }

        protected override void OnActivated()
        {
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
            _contextMenuTask.ContextMenuOpenedChanged += ContextMenuOpenedChanged;
        }

        protected override void OnDeactivated()
        {
            _services.SelectionServices.SelectionChanged -= OnSelectionChanged;
            _contextMenuTask.ContextMenuOpenedChanged -= ContextMenuOpenedChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDisplayAdorner();
        }

        private void UpdateDisplayAdorner()
        {
            // While a context menu is open, selection changes are ignored;
            // ContextMenuOpenedChanged checks again when the menu closes.
            if (_contextMenuTask.DisplayingContextMenu)
            {
                return;
            }

            // The item is the model root, not the selected element; selecting two controls still
            // yields one item, the root.
            DisplayForItem(_services.SelectionServices.Selection.Count > 0 ? _services.ModelRoot : null);
        }
             
        private void DisplayForItem(DataObject item)
        {
            var oldActiveItems = _activeItems;
            // Every call makes a new array and raises the event, even when the item is the same as
            // before.
            _activeItems = item == null ? DataObject.EmptyDataObjects : new[] { item };

            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
        }

        private void ContextMenuOpenedChanged(object sender, System.EventArgs e)
        {
            var oldActiveItems = _activeItems;

            if (_contextMenuTask.DisplayingContextMenu)
            {
                _activeItems = DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
            }
            else
            {
                // When the menu closes, the selection decides again whether the root is shown.
                UpdateDisplayAdorner();
            }
        }
    }
}
