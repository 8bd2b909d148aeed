/*
 * Exposes the single selected item as this policy's item only while an interactive resize runs, so
 * anything attached to the policy appears just for that resize. Activation subscribes to the
 * operation helper's begin and end events, and deactivation removes them. Begin captures the item
 * and reports it as added; end reports it as removed and clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Services = Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class ResizePolicy : ItemPolicy
    {
        private readonly Services.ViewDesignerServices _services;
        private DataObject _item;

        public ResizePolicy(Services.ViewDesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// Yields zero or one item: nothing outside a resize, and the captured item during one.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems { get { if (_item != null) yield return _item; } }

        protected override void OnActivated()
        {
            base.OnActivated();
            _services.InteractiveOperationHelper.OperationBegan += OperationBegan;
            _services.InteractiveOperationHelper.OperationEnded += OperationEnded;
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            _services.InteractiveOperationHelper.OperationBegan -= OperationBegan;
            _services.InteractiveOperationHelper.OperationEnded -= OperationEnded;
        }

        private void OperationEnded(object sender, EventArgs e)
        {
            if (_item != null)
            {
                // The removal notice is raised before the field is cleared, so handlers that read
                // PolicyItems during it still see the item.
                var temporaryItem = _item;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { temporaryItem }));

                _item = null;
            }
        }

        private void OperationBegan(object sender, EventArgs e)
        {
            //handles only single object reize.
            if (_services.InteractiveOperationHelper.IsResize() && _services.SelectionServices.Selection.Count == 1)
            {
                _item = _services.SelectionServices.Selection.First();
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { _item }, DataObject.EmptyDataObjects));
            }
        }

    }
}
