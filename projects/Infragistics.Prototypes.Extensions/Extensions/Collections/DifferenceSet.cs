using System.Collections.Generic;

namespace Infragistics.Prototypes.Extensions.Collections
{
    /// <summary>
    /// The net difference of a run of additions and removals: adding an item that was removed
    /// (or removing one that was added) cancels out.
    /// </summary>
    public class DifferenceSet<T>
    {
        private readonly List<T> _added = new List<T>();
        private readonly List<T> _removed = new List<T>();

        /// <summary>Items added and not removed since, in order of addition.</summary>
        public List<T> Added
        {
            get { return _added; }
        }

        /// <summary>Items removed and not added back since, in order of removal.</summary>
        public List<T> Removed
        {
            get { return _removed; }
        }

        public void Add(T item)
        {
            if (!_removed.Remove(item) && !_added.Contains(item))
                _added.Add(item);
        }

        public void Remove(T item)
        {
            if (!_added.Remove(item) && !_removed.Contains(item))
                _removed.Add(item);
        }

        public void Clear()
        {
            _added.Clear();
            _removed.Clear();
        }
    }
}
