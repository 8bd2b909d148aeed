/*
 * A cursor over a data source's records arranged in nested groups. PushGroup and PopGroup change
 * level, NextGroup and MoveNext advance, and the current record, group records, values and path
 * describe the position. Parent links cursors to an outer one, and a cache keeps values per
 * expression object.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Walks the records and groups of a report data source.
    /// </summary>
    internal interface IReportDataSourceCursor
    {
        void PushGroup();

        /// <summary>
        /// The bool result tells whether a level was popped.
        /// </summary>
        bool PopGroup();

        void Reset();

        bool MoveNext();

        bool NextGroup();

        bool HasMoreGroups();

        object CurrentRecord();

        DataSource CurrentModelDataSource { get; }

        IQueryable CurrentGroupRecords { get; }

        IEnumerable CurrentGroupValues { get; }

        IEnumerable<object> CurrentGroupPath { get; }

        IDataCursorLocation CursorLocation { get; }

        IReportDataSourceCursor Parent { get; set; }

        void AddCachedValue(object expression, object value);

        bool TryGetCachedValue(object expression, out object value);
    }
}
