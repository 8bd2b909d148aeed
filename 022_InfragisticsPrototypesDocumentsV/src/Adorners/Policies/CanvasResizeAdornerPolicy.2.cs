/*
 * Exposes the layer manager's active content as this policy's single item while nothing is
 * selected and no template is being edited; otherwise it exposes no items. On activation it
 * subscribes to initialization, selection and template-edit events, and every handler funnels into
 * UpdatePolicyState. That method raises PolicyItemsChanged only when the state flips between
 * active and inactive, and passes both the new and the old item arrays.
 */
using System;

using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Designers;
using Infragistics.Designers.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class CanvasResizeAdornerPolicy : ItemPolicy
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Holds either the shared DataObject.EmptyDataObjects instance or a one-element array.
        /// HasActiveItems compares by reference, so the empty state must always use that exact
        /// instance.
        /// </summary>
        private DataObject[] _activeItems;

        public CanvasResizeAdornerPolicy(ViewDesignerServices services)
        {
            _services = services;
            _activeItems = DataObject.EmptyDataObjects;
        }

        public override System.Collections.Generic.IEnumerable<DataObject> PolicyItems
        {
            get
            {
                return _activeItems;
            }
        }

        private bool HasActiveItems
        {
            get { return _activeItems != DataObject.EmptyDataObjects; }
        }

        protected override void OnActivated()
        {
			base.OnActivated();
            _services.SelectionServices.SelectionChanged += SelectionServicesOnSelectionChanged;
            _services.Initialized += ServicesOnInitialized;
            _services.TemplateEditorServices.EditStarted += TemplateEditorServicesOnEditStarted;
            _services.TemplateEditorServices.EditEnded += TemplateEditorServicesOnEditEnded;
        }

        protected override void OnDeactivated()
        {
			base.OnDeactivated();
            _services.SelectionServices.SelectionChanged -= SelectionServicesOnSelectionChanged;
            _services.Initialized -= ServicesOnInitialized;
            _services.TemplateEditorServices.EditStarted -= TemplateEditorServicesOnEditStarted;
            _services.TemplateEditorServices.EditEnded -= TemplateEditorServicesOnEditEnded;
        }

        private void ServicesOnInitialized(object sender, EventArgs e)
        {
          // Initialization turns the policy on regardless of the current selection or template
          // editing.
          UpdatePolicyState(true);
        }

        private void TemplateEditorServicesOnEditEnded(object sender, EventArgs eventArgs)
        {
            // When template editing ends, the policy comes back only if the selection is empty.
            UpdatePolicyState(_services.SelectionServices.Selection.Count == 0);
        }

        private void TemplateEditorServicesOnEditStarted(object sender, EventArgs eventArgs)
        {
            UpdatePolicyState(false);
        }

        private void SelectionServicesOnSelectionChanged(object sender, Designers.Services.SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // Both conditions are needed: nothing selected and no template being edited.
            UpdatePolicyState(!_services.TemplateEditorServices.IsEditingTemplate && _services.SelectionServices.Selection.Count == 0);
        }

        private void UpdatePolicyState(bool activate)
        {
            // Example: when the policy is already active and activate is true, nothing happens and
            // no event is raised.
            if (activate != HasActiveItems)
            {
                var oldActiveItems = _activeItems;
                // The active content is captured at the moment of activation; a later change while
                // the policy stays active does not replace it.
                _activeItems = activate ? new DataObject[] { _services.LayerManager.ActiveContent } : DataObject.EmptyDataObjects;

                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldActiveItems));
            }
        }
    }
}
