/*
 * Tracks models added to the designer tree whose data type is not a supported control by full name
 * according to Features, and exposes them as policy items. NotLicensedControlAdornerProvider names
 * this policy in its attribute and adorns those items. Tree NodeAdded and NodeRemoved events drive
 * every change to the list.
 */
using System.Collections.Generic;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class NotLicensedControlPolicy : ItemPolicy
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Models in the order they were added; a model added twice appears twice.
        /// </summary>
        private readonly List<DataObject> _activeItems = new List<DataObject>();

        public NotLicensedControlPolicy(ViewDesignerServices services)
        {
            _services = services;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeItems; }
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
            DataObject model = e.Node.Model;
            if (!Features.SupportsControl(model.GetDataType().FullName))
            {
                // ItemBase models are never tracked, even though they can fail the feature check.
                if (model is ItemBase == false)
                {
                    _activeItems.Add(model);
                    OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { model }, DataObject.EmptyDataObjects));
                }
            }
        }
        private void OnTreeServicesNodeRemoved(object sender, NodeEventArgs e)
        {
            DataObject model = e.Node.Model;
            if (!Features.SupportsControl(model.GetDataType().FullName))
            {
                // List.Remove drops only the first matching entry.
                _activeItems.Remove(model);
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { model }));
            }
        }
    }
}
