/*
 * Keeps a list of the BootstrapBox items in the model for the adorner system. On activation it
 * subscribes to the model's attach and detach events and seeds the list with the boxes already
 * found. The handlers then add or remove a single box and raise a policy-items-changed
 * notification naming it. Deactivation unsubscribes and empties the list, so activation and
 * deactivation are expected to alternate.
 */
using System.Collections.Generic;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
	public class BootstrapBoxAdornerPolicy : ItemPolicy
	{
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// The tracked boxes; it is filled on activation and cleared on deactivation.
        /// </summary>
        private readonly List<BootstrapBox> _items;

		public BootstrapBoxAdornerPolicy(ViewDesignerServices services)
		{
		    _services = services;
		    _items = new List<BootstrapBox>();
		}

	    public override IEnumerable<DataObject> PolicyItems
	    {
	        // Returns the list itself rather than a snapshot, so readers see later additions and
	        // removals.
	        get { return _items; }
	    }

        protected override void OnActivated()
	    {
            _services.ModelServices.ModelAttached += OnModelAttached;
            _services.ModelServices.ModelDetached += OnModelDetached;
            // The handlers are hooked up before the existing boxes are collected.
            _items.AddRange(_services.ModelServices.FindAllItemsOfType<BootstrapBox>());
	    }

        protected override void OnDeactivated()
	    {
            _services.ModelServices.ModelAttached -= OnModelAttached;
            _services.ModelServices.ModelDetached -= OnModelDetached;
            _items.Clear();
	    }

        private void OnModelDetached(object sender, DataObjectDetachedEventArgs e)
        {
            // Attached or detached objects that are not a BootstrapBox are ignored and raise no
            // notification.
            var item = e.Object as BootstrapBox;
            if (item != null)
            {
                _items.Remove(item);
                // Reports the box in the removed set with an empty added set; the attach handler
                // below does the reverse.
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { item }));
            }
        }

        private void OnModelAttached(object sender, DataObjectAttachedEventArgs e)
        {
            var item = e.Object as BootstrapBox;
            if (item != null)
            {
                _items.Add(item);
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new [] { item }, DataObject.EmptyDataObjects));
            }
        }
	}
}
