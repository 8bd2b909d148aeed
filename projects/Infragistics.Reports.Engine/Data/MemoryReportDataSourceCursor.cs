namespace Infragistics.Reports.Engine.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports.Engine.Data.Linq;

    /// <summary>
    /// Represents a report data source's manipulative methods.
    /// </summary>
    internal class MemoryReportDataSourceCursor : IReportDataSourceCursor
    {
        /// <summary>
        /// Holds the original report data source.
        /// </summary>
        private readonly MemoryReportDataSource reportDataSource;

        /// <summary>
        /// Holds a list of the records which are not grouped.
        /// </summary>
        private readonly IEnumerator _plainRecordsEnumerator;

        /// <summary>
        /// Holds plain <see cref="IQueryable"/> records.
        /// </summary>
        private readonly IQueryable _plainRecords;

        /// <summary>
        /// Indicates whether the enumeration started.
        /// </summary>
        private bool _enumerationStarted;

        /// <summary>
        /// Holds <see cref="IGroupItem"/> containing the currently processed <see cref="IDataCursor"/> data context.
        /// </summary>
        private IGroupItem _currentGroupByDataContext;

        /// <summary>
        /// Holds the groups data context.
        /// </summary>
        private readonly Stack<GroupDataContextHelper> _pushedGroups = new Stack<GroupDataContextHelper>();

        /// <summary>
        /// Initializes a new instance of the report data source cursor.
        /// </summary>
        /// <param name="reportDataSource">The report data source owned by the cursor.</param>
        public MemoryReportDataSourceCursor(MemoryReportDataSource reportDataSource)
        {
            this.reportDataSource = reportDataSource;

            // When there are no plain records the enumerator stays null, and MoveNext and
            // CurrentRecord then return false and null.
            this._plainRecords = reportDataSource.GetRecordsList();
            if (this._plainRecords == null)
            {
                return;
            }

            this._plainRecordsEnumerator = this._plainRecords.GetEnumerator();
            this._enumerationStarted = false;
        }

        /// <summary>
        /// Pushes a group's data context onto the internal stack.
        /// </summary>
        public void PushGroup()
        {
            // The first push takes the top-level grouped records; each later push descends into
            // the subgroups of the current group.
            GroupDataContextHelper groupDataContext;
            if (this._currentGroupByDataContext == null)
            {
                var allRecords = this.reportDataSource.GetGroupedRecords();

                groupDataContext = new GroupDataContextHelper
                {
                    GroupRecords = allRecords,
                    GroupsRecordsEnumerator = allRecords.GetEnumerator()
                };

                // the underlying list is ordered and we always obtain group which is under cursor
                this._currentGroupByDataContext = groupDataContext.GroupRecords.FirstOrDefault();
            }
            else
            {
                // we take subgroup and dive into - preprocessed by GroupingExtensions
                var subgroups = this._currentGroupByDataContext.Subgroups;
                // Empty subgroups leave the current group null, which makes the cached value calls
                // fall back to the parent cursor.
                this._currentGroupByDataContext = subgroups.FirstOrDefault(); // default has value null

                groupDataContext = new GroupDataContextHelper
                {
                    GroupRecords = subgroups,
                    GroupsRecordsEnumerator = subgroups.GetEnumerator()
                };
            }

            this._pushedGroups.Push(groupDataContext);
        }

        /// <summary>
        /// Pops the group's data context from the internal stack. 
        /// </summary>
        public bool PopGroup()
        {
            // Popping an empty stack reports false instead of throwing.
            if (this._pushedGroups.Count == 0)
            {
                return false;
            }

            this._pushedGroups.Pop();

            if (this._pushedGroups.Count == 0)
            {
                this._currentGroupByDataContext = null;
                return true;
            }

            // it doesn't necessarily mean change of the _currentGroupByDataContext
            var currentCachedGroup = this._pushedGroups.Peek();
            // Restores the group that the outer level's enumerator is positioned on.
            this._currentGroupByDataContext = currentCachedGroup.GroupsRecordsEnumerator.Current;
            return true;
        }

        /// <summary>
        /// Resets the data source.
        /// </summary>
        public void Reset()
        {
            // Only the records of the innermost pushed group are rewound; group enumerators keep
            // their positions.
            if (this._pushedGroups.Count > 0)
            {
                var currentGroupData = this._pushedGroups.Peek();
                if (currentGroupData.RecordsEnumerator != null)
                {
                    currentGroupData.RecordsEnumerator.Reset();
                }
            }

            if (this._plainRecordsEnumerator != null && this._enumerationStarted)
            {
                this._enumerationStarted = false;
                this._plainRecordsEnumerator.Reset();
            }
        }

        /// <summary>
        /// Moves to the next record inside the current data source.
        /// </summary>
        public bool MoveNext()
        {
            // While any group is pushed, records come only from the innermost group, and plain
            // records are ignored.
            if (this._pushedGroups.Count > 0)
            {
                var currentGroupData = this._pushedGroups.Peek();
                // RecordsEnumerator is set only by NextGroup, so before the first NextGroup there
                // are no records.
                if (currentGroupData.RecordsEnumerator == null)
                {
                    return false;
                }

                return currentGroupData.RecordsEnumerator.MoveNext();
            }

            if (this._plainRecordsEnumerator != null)
            {
                this._enumerationStarted = true;
                return this._plainRecordsEnumerator.MoveNext();
            }

            return false;
        }

        /// <summary>
        /// Moves to the next group.
        /// </summary>
        public bool NextGroup()
        {
            if (this._pushedGroups.Count == 0)
            {
                return false;
            }

            var currentPushedGroup = this._pushedGroups.Peek();

            // NextGroup must be called before records of a pushed level can be read, because it
            // creates the records enumerator.
            if (currentPushedGroup.GroupsRecordsEnumerator.MoveNext())
            {
                this._currentGroupByDataContext = currentPushedGroup.GroupsRecordsEnumerator.Current;

                // skip the groups whose subgroups collection is empty
                while (this._currentGroupByDataContext.Subgroups != null &&
                       !this._currentGroupByDataContext.Subgroups.Any())
                {
                    currentPushedGroup.CurrentGroupIndex++;
                    if (!currentPushedGroup.GroupsRecordsEnumerator.MoveNext())
                    {
                        // Running out while skipping returns false after counting the skipped
                        // groups in CurrentGroupIndex.
                        return false;
                    }

                    this._currentGroupByDataContext = currentPushedGroup.GroupsRecordsEnumerator.Current;
                }

                currentPushedGroup.RecordsEnumerator = this._currentGroupByDataContext.Records.GetEnumerator();

                // The index counts the groups returned or skipped by NextGroup, and HasMoreGroups
                // compares it against the total count.
                currentPushedGroup.CurrentGroupIndex++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if there are more groups in the data source.
        /// </summary>
        public bool HasMoreGroups()
        {
            if (this._pushedGroups.Count == 0)
            {
                return false;
            }

            var currentPushedGroup = this._pushedGroups.Peek();
            // With 3 groups and an index of 2 this is 2 <= 2, which is true. Skipped empty groups
            // are counted in the index as well.
            return currentPushedGroup.CurrentGroupIndex <= currentPushedGroup.GroupRecords.Count() - 1;
        }

        /// <summary>
        /// Gets the current record.
        /// </summary>
        public object CurrentRecord()
        {
            if (this._pushedGroups.Count > 0)
            {
                var currentGroupData = this._pushedGroups.Peek();
                if (currentGroupData.RecordsEnumerator == null)
                {
                    return null;
                }

                return currentGroupData.RecordsEnumerator.Current;
            }

            // Reading Current before MoveNext or after the end throws InvalidOperationException,
            // which is turned into null.
            if (this._plainRecordsEnumerator != null && this._enumerationStarted)
            {
                try
                {
                    return this._plainRecordsEnumerator.Current;
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the model object, which this cursor is based upon.
        /// </summary>
        public DataSource CurrentModelDataSource
        {
            get { return this.reportDataSource.CurrentModelDataSource; }
        }

        /// <summary>
        /// Gets a queryable <c>IQueryable</c> object containing the records of the currently processed group.
        /// </summary>
        public IQueryable CurrentGroupRecords
        {
            get
            {
                // Outside any group this uses the plain records, which may be null.
                return this._currentGroupByDataContext == null ? this._plainRecords.AsQueryable() :
                    this._currentGroupByDataContext.Records.AsQueryable();
            }
        }

        /// <summary>
        /// Gets an <c>IEnumerable</c> object containing the values currently decorating the current record.
        /// </summary>
        public IEnumerable CurrentGroupValues
        {
            get
            {
                if (this._currentGroupByDataContext != null)
                {
                    return this._currentGroupByDataContext.Records;
                }

                return Enumerable.Empty<object>();
            }
        }

        /// <summary>
        /// Gets group path.
        /// </summary>
        public IEnumerable<object> CurrentGroupPath
        {
            get
            {
                var currentPath = new List<object>();
                // The stack enumerates from the top, so inserting at the front gives the path from
                // the outermost group to the innermost.
                foreach (var content in this._pushedGroups)
                {
                    var curRecord = content.GroupsRecordsEnumerator.Current;

                    if (curRecord != null)
                    {
                        currentPath.Insert(0, curRecord.Value);
                    }
                }

                return currentPath;
            }
        }

        /// <summary>
        /// Gets the cursor location.
        /// </summary>
        public IDataCursorLocation CursorLocation
        {
            get
            {
                // Leaf levels, whose Subgroups is null, are left out of the location. Current must
                // already be set on every level, or this dereferences null.
                var groups = this._pushedGroups
                    .Where(x => x.GroupsRecordsEnumerator.Current.Subgroups != null)
                    .Select(x => x.GroupsRecordsEnumerator.Current).ToArray();
                return new DataCursorLocation(groups);
            }
        }

        /// <summary>
        /// Gets the parent cursor.
        /// </summary>
        public IReportDataSourceCursor Parent { get; set; }

        /// <summary>
        /// Adds the cached value, e.g. based on the specified data expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="value">The data related value.</param>
        public void AddCachedValue(object expression, object value)
        {
            // Outside a group, cache reads and writes go to the parent cursor. Without one, writes
            // are dropped and reads miss.
            if (this._currentGroupByDataContext == null)
            {
                var parentCursor = this.Parent as MemoryReportDataSourceCursor;

                if (parentCursor != null)
                {
                    parentCursor.AddCachedValue(expression, value);
                }

                return;
            }

            this._currentGroupByDataContext.AddCachedValue(expression, value);
        }

        /// <summary>
        /// Tries to get the cached valued.
        /// </summary>
        /// <param name="expression">The expression the value is based on.</param>
        /// <param name="value">The cached value.</param>
        /// <returns><c>true</c> if the value has been found, <c>false</c> otherwise.</returns>
        public bool TryGetCachedValue(object expression, out object value)
        {
            if (this._currentGroupByDataContext == null)
            {
                var parentCursor = this.Parent as MemoryReportDataSourceCursor;

                if (parentCursor != null)
                {
                    return parentCursor.TryGetCachedValue(expression, out value);
                }

                value = null;

                return false;
            }

            return this._currentGroupByDataContext.TryGetCachedValue(expression, out value);
        }

        /// <summary>
        /// Helper class for storing informations about 'pushed' <see cref="IGroupItem">IGroupItems</see>
        /// </summary>
        private class GroupDataContextHelper
        {
            /// <summary>
            /// Gets or sets the <see cref="IGroupItem"/> enumerator.
            /// </summary>
            internal IEnumerator<IGroupItem> GroupsRecordsEnumerator { get; set; }

            /// <summary>
            /// Holds an enumerator of group's records.
            /// </summary>
            internal IEnumerator RecordsEnumerator { get; set; }

            /// <summary>
            /// Gets or sets group records.
            /// </summary>
            internal IEnumerable<IGroupItem> GroupRecords { get; set; }

            /// <summary>
            /// Gets or sets the index that indicates how many groups have been processed.
            /// </summary>
            internal int CurrentGroupIndex { get; set; }
        }
    }
}
