using System.Collections.Generic;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Tracks the general usage of HashSets.
    /// </summary>
    /// <typeparam name="T">The type for the HashSets.</typeparam>
    public class AddRemoveSet<T>
    {
        /// <summary>
        /// The two sets hold the net change: an item is never in both. Adding and then removing the
        /// same item leaves neither set holding it.
        /// </summary>
        private readonly HashSet<T> _added;
        private readonly HashSet<T> _removed;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddRemoveSet{T}"/> class.
        /// </summary>
        public AddRemoveSet()
        {
            _added = new HashSet<T>();
            _removed = new HashSet<T>();
        }

        /// <summary>
        /// Gets if both Added and Removed sets are empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return !HasRemovedItems && !HasAddedItems; }
        }

        /// <summary>
        /// Gets if any items have been removed.
        /// </summary>
        public bool HasRemovedItems
        {
            get { return _removed.Count > 0; }
        }

        /// <summary>
        /// Gets if any items have been added.
        /// </summary>
        public bool HasAddedItems
        {
            get { return _added.Count > 0; }
        }

        /// <summary>
        /// Gets the added items.
        /// </summary>
        public IEnumerable<T> AddedItems
        {
            // This exposes the live set. Calling Added, Removed or Clear while enumerating it
            // throws.
            get { return _added; }
        }

        /// <summary>
        /// Gets the removed items.
        /// </summary>
        public IEnumerable<T> RemovedItems
        {
            get { return _removed; }
        }

        /// <summary>
        /// Adds the given instance tracking for 
        /// proper semantics between add and remove operations.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <returns>True if the object was added.</returns>
        public bool Added(T item)
        {
            // Adding an item that is pending removal only cancels the removal and returns false.
            // Adding an item already added also returns false. For example, Removed(x) then
            // Added(x) leaves both sets empty.
            return !_removed.Remove(item) && _added.Add(item);
        }

        /// <summary>
        /// Removes the given instance tracking for 
        /// proper semantics between add and remove operations.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns>True if the object was removed.</returns>
        public bool Removed(T item)
        {
            // This mirrors Added: removing a pending addition cancels it and returns false.
            return !_added.Remove(item) && _removed.Add(item);
        }

        /// <summary>
        /// Clears the tracking sets.
        /// </summary>
        public void Clear()
        {
            _added.Clear();
            _removed.Clear();
        }
    }
}
