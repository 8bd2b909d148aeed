/*
 * Collects models added to the designer tree whose data type's full name Features.SupportsControl
 * rejects; ItemBase models are left out. These models are dropped again when their nodes are
 * removed. Each add or remove raises PolicyItemsChanged with just that model.
 * NotLicensedControlAdornerProvider names this policy in its attribute, so these items are the
 * elements that get the delete adorner.
 */
using System.Collections.Generic;
using Infragistics.Designers;
using Infragistics.Designers.Layers;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class NotLicensedControlPolicy : ItemPolicy
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// This is a List, so a model added twice appears twice, and each removal takes out only
        /// its first occurrence.
        /// </summary>
        private readonly List<DataObject> _activeItems = new List<DataObject>();

        public NotLicensedControlPolicy(ViewDesignerServices services)
        {
            _services = services;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                return _activeItems;
            }
        }

        protected override void OnActivated()
        {
            _services.TreeServices.NodeAdded += OnTreeServicesNodeAdded;
            _services.TreeServices.NodeRemoved += OnTreeServicesNodeRemoved;
        }

        protected override void OnDeactivated()
        {
            _services.TreeServices.NodeAdded -= OnTreeServicesNodeAdded;
            _services.TreeServices.NodeRemoved -= OnTreeServicesNodeRemoved;
        }

        private void OnTreeServicesNodeAdded(object sender, NodeEventArgs e)
        {
            var model = e.Node.Model;

            // Both conditions are required: the type must be unsupported and the model must not be
            // an ItemBase.
            if (Features.SupportsControl(model.GetDataType().FullName) == false
                && (model is Infragistics.Prototypes.Model.Views.Controls.ItemBase) == false)
            {
                _activeItems.Add(model);
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { model }, DataObject.EmptyDataObjects));
            }
        }

        private void OnTreeServicesNodeRemoved(object sender, NodeEventArgs e)
        {
            var model = e.Node.Model;

            // This check tests only the type name, not ItemBase; List.Remove leaves the list
            // unchanged when the model is not in it.
            if (Features.SupportsControl(model.GetDataType().FullName) == false)
            {
                _activeItems.Remove(model);
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { model }));
            }
        }
    }
}
