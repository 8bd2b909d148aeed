using System;
using System.Collections.Generic;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// Allows the removal of certain objects from being listed in one 
    /// item policy.
    /// </summary>
    public class ExcludePolicy : ItemPolicy
    {
        private readonly ItemPolicy _policy;
        private readonly Func<DataObject, bool> _filter;
        /// <summary>
        /// Mirror of the wrapped policy's items after the filter, built only from change
        /// notifications; items present before subscription are not included.
        /// </summary>
        private readonly HashSet<DataObject> _items;

        /// <summary>
        /// Creates a <see cref="ExcludePolicy"/>.
        /// </summary>
        /// <param name="containerServices">The container services from which to get the exported policy.</param>
        /// <param name="policy">The policy to filter from</param>
        /// <param name="filter">Function returning true for the objects given by the policy that are to be excluded.</param>
        public ExcludePolicy(IContainerServices containerServices, Type policy, Func<DataObject, bool> filter)
            : this((ItemPolicy)containerServices.GetExportedValue(policy), filter)
        {
        }

        /// <summary>
        /// Creates a <see cref="ExcludePolicy"/>.
        /// </summary>
        /// <param name="policy">The policy to filter from</param>
        /// <param name="filter">Function returning true for the objects given by the policy that are to be excluded.</param>
        public ExcludePolicy(ItemPolicy policy, Func<DataObject, bool> filter)
        {
            _filter = filter;
            _policy = policy;
            _items = new HashSet<DataObject>();

            // Subscribed for the lifetime of the object and never removed, so the wrapped policy
            // keeps this instance reachable.
            _policy.PolicyItemsChanged += this.OnPolicyItemsChanged;
        }

        /// <summary>
        /// Provides the filtered <see cref="DataObject"/> for this item policy.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems { get { return _items; } }

        /// <summary>
        /// Activates the policy.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // The wrapped policy is activated with this policy's container, so its items only flow
            // while this policy is active.
            _policy.Activate(Container);
        }

        /// <summary>
        /// Deactivates the policy.
        /// </summary>
        protected override void OnDeactivated()
        {
            // Inner policy is deactivated first, the reverse of activation order.
            _policy.Deactivate();

            base.OnDeactivated();
        }

        /// <summary>
        /// Handles the filtering from <see cref="Infragistics.Designers.ItemPolicy.PolicyItemsChanged"/>.
        /// </summary>
        /// <param name="sender">Source of the event invokation.</param>
        /// <param name="args">Event argument information.</param>
        private void OnPolicyItemsChanged(object sender, PolicyItemsChangedEventArgs args)
        {
            List<DataObject> foundAdded = null;
            // Only items that actually change the set are forwarded; excluded items and duplicates
            // are dropped.
            foreach (var item in args.ItemsAdded)
            {
                if (Add(item))
                {
                    // We need to create a list, as we don't want to keep this
                    // array live; if we just got one item, we'll end up using 
                    // at least 3 bytes for each (the item + the next link + the element link).
                    if (foundAdded == null)
                    {
                        foundAdded = new List<DataObject>();
                    }

                    foundAdded.Add(item);
                }
            }

            List<DataObject> foundRemoved = null;
            foreach (var item in args.ItemsRemoved)
            {
                if (Remove(item))
                {
                    // We need to create a list, as we don't want to keep this
                    // array live; if we just got one item, we'll end up using 
                    // at least 3 bytes for each (the item + the next link + the element link).
                    if (foundRemoved == null)
                    {
                        foundRemoved = new List<DataObject>();
                    }

                    foundRemoved.Add(item);
                }
            }
            

            // We'll just fire off one event off only if something changed
            if (foundAdded != null || foundRemoved != null)
            {
                // A change that consists only of excluded items raises no event at all.
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this,
                                                                          (IEnumerable<DataObject>)foundAdded ?? DataObject.EmptyDataObjects,
                                                                          (IEnumerable<DataObject>)foundRemoved ?? DataObject.EmptyDataObjects));
            }
        }

        private bool Add(DataObject obj)
        {
            // Excluded objects never enter the set, so removing them would change nothing either.
            if (_filter(obj))
            {
                // No changes were made!
                return false;
            }

            return _items.Add(obj);
        }

        private bool Remove(DataObject obj)
        {
            if (_filter(obj))
            {
                // No changes were made!
                return false;
            }

            return _items.Remove(obj);
        }
    }    
}
