/*
 * Keeps the set of DataObjects this policy is attached to and exposes that set as PolicyItems.
 * Every object is first mapped through VirtualElement.GetVirtual, and null results are ignored, so
 * storing and lookup use the same mapped instance. The methods add, replace, remove or re-announce
 * members of the set. Each change is reported through OnPolicyItemsChanged with the added and
 * removed items. The methods that return bool return true exactly when they raise that event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// This policy can be explicitly attached to multiple items at the same time
    /// </summary>
    public class MultipleExplicitPolicy : ItemPolicy
    {
        /// <summary>
        /// ActivateOnly on a sequence replaces this field with a new set, and ReactivateAll swaps
        /// it for an empty set for a short time, so a reference taken from it may stop being the
        /// set in use.
        /// </summary>
        private HashSet<DataObject> _items;

        public MultipleExplicitPolicy()
        {
            this._items = new HashSet<DataObject>();
        }

        public virtual bool HasActiveItems
        {
            get { return this._items.Count > 0; }
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                // Returns the live set, not a snapshot.
                return this._items;
            }
        }

        public bool Contains(DataObject obj)
        {
            obj = VirtualElement.GetVirtual(obj);
            return obj != null && this._items.Contains(obj);
        }

        public bool ActivateOnly(DataObject obj)
        {
            obj = VirtualElement.GetVirtual(obj);
            
            // If obj is already attached, nothing happens, even when other items are also
            // attached, so obj does not become the only item in that case.
            if (obj != null && !this._items.Contains(obj))
            {
                // The old items are copied before Clear because the event has to report them as
                // removed.
                DataObject[] old = this._items.ToArray();

                this._items.Clear();
                this._items.Add(obj);

                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new DataObject[] { obj }, old));

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// For example, with items {A,B} and input [B,C,C], results becomes {B,C}. B is taken out
        /// of _items and C goes into the list named removed, which leaves old as {A}. The event
        /// then reports C as added and A as removed. An empty input detaches everything.
        /// </summary>
        public bool ActivateOnly(IEnumerable<DataObject> objects)
        {
            var removed = new List<DataObject>();
            var results = new HashSet<DataObject>();

            foreach (var obj in objects.Select(VirtualElement.GetVirtual))
            {
                if (obj != null)
                {
                    if (results.Add(obj))
                    {
                        // Taking shared items out of the current set leaves only the dropped ones
                        // in it, so old lists just what is being detached.
                        if (!this._items.Remove(obj))
                        {
                            removed.Add(obj);
                        }
                    }
                }
            }

            var old = this._items.ToArray();

            this._items = results;

            // With items {A} and input [A], both the list and old are empty, so the method returns
            // false and raises no event.
            if (removed.Count > 0 || old.Length > 0)
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, removed, old));
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Activate(DataObject obj)
        {
            obj = VirtualElement.GetVirtual(obj);

            if (obj != null && this._items.Add(obj))
            {
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new DataObject[] { obj }, DataObject.EmptyDataObjects));
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Activate(IEnumerable<DataObject> objects)
        {
            var added = new List<DataObject>();

            foreach (var obj in objects.Select(VirtualElement.GetVirtual))
            {
                if (obj != null)
                {
                    // HashSet.Add returns false for an object that is already attached or repeated
                    // in the input, so each object is reported at most once.
                    if (this._items.Add(obj))
                    {
                        added.Add(obj);
                    }
                }
            }

            if (added.Count > 0)
            {
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, added, DataObject.EmptyDataObjects));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Handlers of the removal event see an empty PolicyItems. The original set is then
        /// restored and every item is reported again as added.
        /// </summary>
        public void ReactivateAll()
        {
            if (this._items.Count > 0)
            {
                //create a copy and swap items
                var items = this._items;
                this._items = new HashSet<DataObject>();

                //fire events for each removed item
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, items.ToArray()));

                this._items = items;

                //fire events for each item being added back
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, items.ToArray(), DataObject.EmptyDataObjects));
            }
        }

        public bool DeactivateAll()
        {
            if (this._items.Count > 0)
            {
                // The items are copied before clearing because the event needs them as the removed
                // list.
                var items = this._items.ToArray();

                this._items.Clear();

                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, items));

                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Deactivate(DataObject obj)
        {
            obj = VirtualElement.GetVirtual(obj);

            // Remove returns false for an object that is not attached, so no event is raised for
            // it.
            if (obj != null && this._items.Remove(obj))
            {
                this.OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new DataObject[] { obj }));
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
