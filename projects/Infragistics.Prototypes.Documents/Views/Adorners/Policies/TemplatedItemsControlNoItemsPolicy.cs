/*
 * Tracks which templated items controls in the rendered model have no items, and exposes at most
 * one of them as the policy's item. That item is the sole selected object, if it is one of those
 * empty controls and does not own the template being edited. Model attach/detach and changes to an
 * owner's Children collection reclassify controls into _withoutItems, recording changes in the
 * _added and _removed scratch sets. NotifyPolicyChange recomputes the active item only if a batch
 * changed anything. Selection changes and template edit start/end also recompute it, and each
 * change raises PolicyItemsChanged with the new and old item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class TemplatedItemsControlNoItemsPolicy : ItemPolicy
    {
        /// <summary>
        /// Per-batch record of controls that entered or left _withoutItems. Both sets are cleared
        /// after each recompute, so they only signal whether one is needed.
        /// </summary>
        readonly HashSet<DataObject> _added;
        readonly HashSet<DataObject> _removed;   
        /// <summary>
        /// Controls whose item count was zero when last classified, keyed by the control's
        /// DataObject.
        /// </summary>
        readonly HashSet<DataObject> _withoutItems;
        readonly ViewDesignerServices _services;
        /// <summary>
        /// The single item currently reported by PolicyItems, or null.
        /// </summary>
        DataObject _activeItem;

        public TemplatedItemsControlNoItemsPolicy(ViewDesignerServices services)
        {
            _services = services;

            _withoutItems = new HashSet<DataObject>();
            _added = new HashSet<DataObject>();
            _removed = new HashSet<DataObject>();
        }

        public override IEnumerable<DataObject> PolicyItems
        { 
            get
            {
                if (_activeItem != null) return new[] {_activeItem};
                return DataObject.EmptyDataObjects;
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Handlers are added on activation and removed on deactivation, so classification only
            // happens while the policy is active.
            _services.ModelServices.ModelCollectionChanged += OnCollectionChanged;

            _services.ModelViewServices.ModelAddedToVisualTree += OnModelAttached;
            _services.ModelViewServices.ModelRemovedFromVisualTree += OnModelDetached;

            _services.TemplateEditorServices.EditStarted += OnTemplateEditStarted;
            _services.TemplateEditorServices.EditEnded += OnTemplateEditEnded;
            _services.SelectionServices.SelectionChanged += SelectionChanged;

        }

        protected override void OnDeactivated()
        {
        	_services.ModelServices.ModelCollectionChanged -= OnCollectionChanged;

            _services.ModelViewServices.ModelAddedToVisualTree -= OnModelAttached;
            _services.ModelViewServices.ModelRemovedFromVisualTree -= OnModelDetached;

            _services.TemplateEditorServices.EditStarted -= OnTemplateEditStarted;
            _services.TemplateEditorServices.EditEnded -= OnTemplateEditEnded;
			base.OnDeactivated();
            _services.SelectionServices.SelectionChanged -= SelectionChanged;

        }

        private void UpdateActiveItem()
        {
            DataObject item;
            // Zero or several selected objects yield no active item.
            if (_services.SelectionServices.Selection.Count != 1) item = null;
            else
            {
                DataObject selectedObject = _services.SelectionServices.Selection.Single();
                item = _withoutItems.Contains(selectedObject) ? selectedObject : null;
            }

            // Don't return only empty item if we are editing it's template
            Template editedTemplate = _services.TemplateEditorServices.EditedTemplate;
            // Example: an empty control is selected and its template editor opens. The owner
            // matches, so the item becomes null, and the policy reports nothing until the edit
            // ends.
            if (editedTemplate != null && item == editedTemplate.TemplateOwner) item = null;

            // No event is raised when the result is unchanged, including null to null.
            if (_activeItem == item) return;

            // The event lists the new item as added and the previous one as removed, so it must be
            // raised before _activeItem is overwritten.
            OnPolicyItemsChanged(
                new PolicyItemsChangedEventArgs(
                    this,
                    item == null ? DataObject.EmptyDataObjects : new[] {item},
                    _activeItem == null ? DataObject.EmptyDataObjects : new[] {_activeItem}));

            _activeItem = item;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateActiveItem();
        }


        private void OnTemplateEditStarted(object sender, EventArgs e)
        {
            // With no empty controls known, no selection can qualify, so the recompute is skipped.
            if (_withoutItems.Count > 0) UpdateActiveItem();
        }

        private void OnTemplateEditEnded(object sender, EventArgs e)
        {
            if (_withoutItems.Count > 0) UpdateActiveItem();
        }


        private void OnModelDetached(object sender, RenderedViewEventArgs e)
        {
            // Reclassifies every ITemplatedItemsControl that DataVisitor.GetObjects yields for the
            // detached model, using each control's current item count.
            foreach (ITemplatedItemsControl itemsControl in
                     DataVisitor.GetObjects(e.DataObject, p=>p.IsCalculated).OfType<ITemplatedItemsControl>())
            {
                ClassifyItemsControl(itemsControl);
            }

            NotifyPolicyChange();
        }

        private void OnModelAttached(object sender, RenderedViewEventArgs e)
        {
            foreach (ITemplatedItemsControl itemsControl in
                     DataVisitor.GetObjects(e.DataObject, p => p.IsCalculated).OfType<ITemplatedItemsControl>())
            {
                ClassifyItemsControl(itemsControl);
            }

            NotifyPolicyChange();
        }

        private void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            IDataCollection collection = (IDataCollection)sender;
            ITemplatedItemsControl owner = collection.OwnerObject as ITemplatedItemsControl;

            // Only a change to the owner's own Children collection affects its item count; the
            // object cast forces a reference comparison.
            if (owner != null && (object)collection == owner.Children)
            {
                ClassifyItemsControl(owner);
                NotifyPolicyChange();
            }
        }

        private void NotifyPolicyChange()
        {
            // Nothing entered or left _withoutItems in this batch, so the active item cannot have
            // changed.
            if (_added.Count == 0 && _removed.Count == 0) return;

            UpdateActiveItem();
            _added.Clear();
            _removed.Clear();
        }

        private void ClassifyItemsControl(ITemplatedItemsControl itemsControl)
        {
            // The key is the control's Control property cast to DataObject; the cast throws if it
            // is anything else.
            DataObject key = (DataObject)itemsControl.Control;

            if (itemsControl.Count == 0)
            {   // Has zero items
                // HashSet Add and Remove return false when nothing changes, so reclassifying an
                // unchanged control records nothing in _added or _removed.
                if (_withoutItems.Add(key)) _added.Add(key);
            }
            else
            {   // Has >0 items
                if (_withoutItems.Remove(key)) _removed.Add(key);
            }
        }

       

    }
}
