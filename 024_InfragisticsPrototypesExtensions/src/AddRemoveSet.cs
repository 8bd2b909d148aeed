/*
 * Records the net change to a collection as two sets, items added and items removed, which never
 * share an item. Adding an item that is pending removal cancels the removal instead, and the
 * reverse also holds. Clear resets the set to no change.
 */
namespace Infragistics.Prototypes.Extensions
{
    using System.Collections.Generic;

    public class AddRemoveSet<T>
    {
        private readonly HashSet<T> _added;

        private readonly HashSet<T> _removed;

        public AddRemoveSet()
        {
            _added = new HashSet<T>();
            _removed = new HashSet<T>();
        }

        public bool IsEmpty
        {
            get
            {
                return !this.HasRemovedItems && !this.HasAddedItems;
            }
        }

        public bool HasRemovedItems
        {
            get
            {
                return _removed.Count > 0;
            }
        }

        public bool HasAddedItems
        {
            get
            {
                return _added.Count > 0;
            }
        }

        public IEnumerable<T> AddedItems
        {
            get
            {
                return _added;
            }
        }

        public IEnumerable<T> RemovedItems
        {
            get
            {
                return _removed;
            }
        }

        /// <summary>
        /// Returns false when the add only cancels a pending removal, or when the item is already
        /// recorded as added. For example, Removed(x) then Added(x) leaves both sets empty.
        /// </summary>
        public bool Added(T item)
        {
            return !_removed.Remove(item) && _added.Add(item);
        }

        public bool Removed(T item)
        {
            return !_added.Remove(item) && _removed.Add(item);
        }

        public void Clear()
        {
            _added.Clear();
            _removed.Clear();
        }
    }
}
