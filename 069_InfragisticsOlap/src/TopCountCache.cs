/*
 * Counts how often each distinct item occurs and reports the item with the highest count. AddCount
 * keeps per-item tallies in a dictionary, and TopItem scans it for the largest one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents caches information for TopCount aggregation.
    /// </summary>
    public class TopCountCache<T>
    {
        #region Members

        IDictionary<T, int> _itemsCache = new Dictionary<T, int>();

        #endregion

        #region Methods
        
        #region Public

        public T TopItem
        {
            get
            {
                // Enumerable.Max throws InvalidOperationException on an empty dictionary, so at
                // least one AddCount must come first. Example: a, b, a gives counts 2 and 1 and
                // returns a.
                int maxValue = _itemsCache.Max(kvp => kvp.Value);
                return _itemsCache.Where(kvp => kvp.Value == maxValue).First().Key;
            }
        }

        public void AddCount(T item)
        {
            // Null references are skipped because Dictionary keys cannot be null; value types
            // holding a value always pass.
            if ((item is ValueType) == false && item == null) return;
            if (_itemsCache.ContainsKey(item) == false) _itemsCache.Add(item, 1);
            else _itemsCache[item] = _itemsCache[item] + 1;
        }

        #endregion

        #endregion
    }
}
