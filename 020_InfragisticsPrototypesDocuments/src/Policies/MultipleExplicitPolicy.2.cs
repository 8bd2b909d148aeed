namespace Infragistics.Prototypes.Documents.Policies
{
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Designers;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// A policy that operates on an explicitly defined set of elements, with multiple being active.
    /// </summary>
    public class MultipleExplicitPolicy : ItemPolicy
    {
        #region Member Variables

        /// <summary>
        /// Holds the virtual form of each element, so every lookup and change first maps its
        /// argument through VirtualElement.GetVirtual.
        /// </summary>
        private HashSet<DataObject> _items;

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipleExplicitPolicy"/> class.
        /// </summary>
        public MultipleExplicitPolicy()
        {
            _items = new HashSet<DataObject>();
        }
        #endregion //Constructor

        #region Methods

        /// <summary>
        /// Returns true whether any objects are currently active.
        /// </summary>
        /// <value><c>true</c> if this instance has active items; otherwise, <c>false</c>.</value>
        public virtual bool HasActiveItems
        {
            // Read straight from the set; never raises a notification.
            get { return _items.Count > 0; }
        }

        /// <summary>
        /// Returns the set of items to which the policy currently applies. This set can only be modified
        /// via the explicit activation and deactivation methods offered by a policy implementation.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems
        {
            // Returns the live set, not a copy, so a caller enumerating it while a method here
            // runs will see it change underneath.
            get { return _items; }
        }

        /// <summary>
        /// Determines whether or not an item is active.
        /// </summary>
        public bool Contains(DataObject obj)
        {
            // Maps to the virtual form so a caller may pass either form and still match the stored
            // entry.
            obj = VirtualElement.GetVirtual(obj);
            return _items.Contains(obj);
        }

        /// <summary>
        /// The item is activated therefore deactivating all other items, unless it is already active.
        /// </summary>
        public bool ActivateOnly(DataObject obj)
        {
            obj = VirtualElement.GetVirtual(obj);
            // Returns false with no notification when the item is already active, even if other
            // items are active too; those stay active.
            if (!_items.Contains(obj))
            {
                // The old items are copied before Clear so the notification can still report them
                // as removed.
                DataObject[] previouslyActiveItems = _items.ToArray();
                _items.Clear();
                _items.Add(obj);
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { obj }, previouslyActiveItems));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the specified items are activated; all other items are deactivated.
        /// </summary>
        public bool ActivateOnly(IEnumerable<DataObject> objects)
        {
            // Each item left in _items after the loop was not named in the input, so it ends up
            // among the removed items.
            List<DataObject> added = new List<DataObject>();
            HashSet<DataObject> newItems = new HashSet<DataObject>();


            foreach (DataObject obj in objects.Select(VirtualElement.GetVirtual))
            {
                // Duplicates in the input are skipped, so each element is counted once.
                if (newItems.Add(obj))
                {
                    // Removing a kept item from the old set both marks it as not new and keeps it
                    // out of the removed list. With old {A,B} and input {B,C}, added is [C] and
                    // removed is [A].
                    if (!_items.Remove(obj))
                    {
                        added.Add(obj);
                    }
                }
            }

            DataObject[] previouslyActiveItems = _items.ToArray();
            // The set is swapped rather than refilled, so anything still holding the old set sees
            // only the removed items.
            _items = newItems;

            // An empty input with items active clears them all and reports them removed; an empty
            // input with none active returns false.
            if (added.Count > 0 || previouslyActiveItems.Length > 0)
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, added, previouslyActiveItems));
                return true;
            }

            return false;
        }

        /// <summary>
        /// The item is activated.
        /// </summary>
        public bool Activate(DataObject obj)
        {
            obj = VirtualElement.GetVirtual(obj);
            // HashSet.Add returns false for an item already present, so a repeat activation raises
            // no notification.
            if (_items.Add(obj))
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { obj }, DataObject.EmptyDataObjects));
                return true;
            }
            return false;
        }

        /// <summary>
        /// All of the items are activated.
        /// </summary>
        public bool Activate(IEnumerable<DataObject> objects)
        {
            List<DataObject> added = new List<DataObject>();
            // Only items that were not yet active are reported, so one notification covers the
            // whole batch, or none is raised.
            foreach (DataObject obj in objects.Select(VirtualElement.GetVirtual))
            {
                if (_items.Add(obj))
                {
                    added.Add(obj);
                }
            }

            if (added.Count > 0)
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, added, DataObject.EmptyDataObjects));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deactivates all the items. Returns true if there were any activated items.
        /// </summary>
        public bool DeactivateAll()
        {
            // Returns false with no notification when the set is already empty.
            if (_items.Count > 0)
            {
                DataObject[] itemsRemoved = _items.ToArray();
                _items.Clear();
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, itemsRemoved));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The item is deactivated if it has previously been activated.
        /// </summary>
        public bool Deactivate(DataObject obj)
        {
            obj = VirtualElement.GetVirtual(obj);
            if (_items.Remove(obj))
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { obj }));
                return true;
            }
            return false;
        }

        #endregion //Methods
    }
}
