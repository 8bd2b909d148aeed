namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// One group of a grouped data source: its key value, its records or subgroups, and the aggregates computed over it.
    /// </summary>
    internal interface IGroupItem
    {
        int Count { get; set; }

        IEnumerable Records { get; set; }

        IEnumerable<IGroupItem> Subgroups { get; set; }

        object Value { get; set; }

        object FirstItem { get; set; }

        Type ItemType { get; set; }

        void AddCachedValue(object expression, object value);

        bool TryGetCachedValue(object expression, out object value);
    }
}
