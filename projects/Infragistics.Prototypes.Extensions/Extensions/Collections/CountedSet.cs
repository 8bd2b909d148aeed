using System.Collections.Generic;

namespace Infragistics.Prototypes.Extensions.Collections
{
    /// <summary>
    /// A set that counts how many times each item was added: an item stays in until it has been
    /// removed as many times.
    /// </summary>
    public class CountedSet<T>
    {
        private readonly Dictionary<T, int> _counts = new Dictionary<T, int>();

        /// <summary>Adds one use of item and returns its count, 1 for a new item.</summary>
        public int Add(T item)
        {
            int count;
            _counts.TryGetValue(item, out count);
            _counts[item] = ++count;
            return count;
        }

        /// <summary>Removes one use of item and returns its remaining count; 0 for an absent item.</summary>
        public int Decrease(T item)
        {
            int count;
            if (!_counts.TryGetValue(item, out count))
                return 0;
            if (--count == 0)
                _counts.Remove(item);
            else
                _counts[item] = count;
            return count;
        }

        /// <summary>Removes one use of item; true when that was its last use.</summary>
        public bool Remove(T item)
        {
            return _counts.ContainsKey(item) && Decrease(item) == 0;
        }

        public void Clear()
        {
            _counts.Clear();
        }
    }
}
