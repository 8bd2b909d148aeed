/*
 * Identifies a data item's place in the group hierarchy as a sequence of group items. Two
 * locations are equal when they hold the same items by reference, in the same order. The hash is
 * an unchecked sum of the item hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// This is collection of group items that describe group chip hierarchy for certain data item.
    /// </summary>
    internal class DataCursorLocation : IDataCursorLocation
    {
        public DataCursorLocation(IEnumerable<IGroupItem> groupByDataContexts)
        {
            // The sequence is stored as given and enumerated again on every Path, hash or Equals
            // call.
            _groupByDataContexts = groupByDataContexts;
        }

        public IEnumerable<IGroupItem> Path
        {
            get
            {
                return _groupByDataContexts;
            }
        }

        public override int GetHashCode()
        {
            // Summing ignores order, so reordered paths share a hash, but Equals still tells them
            // apart.
            return _groupByDataContexts.Aggregate(0, (sum, x) => unchecked(sum + x.GetHashCode()));
        }

        public override bool Equals(object obj)
        {
            DataCursorLocation dcl = obj as DataCursorLocation;

            if (dcl == null)
                return false;

            // Count() enumerates both sequences before they are compared item by item.
            if (_groupByDataContexts.Count() != dcl._groupByDataContexts.Count())
                return false;

            IGroupItem[] buf = dcl._groupByDataContexts.ToArray();

            int j = 0;
            foreach (var gi in this._groupByDataContexts)
            {

                // The comparison is by reference, since `!=` on an interface type is not
                // overloaded.
                if (gi != buf[j])
                    return false;
                j++;
            }
            return true;
        }
        private readonly IEnumerable<IGroupItem> _groupByDataContexts;
    }
}
