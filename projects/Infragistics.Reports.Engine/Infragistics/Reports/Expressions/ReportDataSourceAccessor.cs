/*
 * Gives expression evaluation read access to report data through an optional cursor. Single values
 * come from the cursor's current record, or from the current group when no record is current.
 * Value lists come from the current group, from a parent cursor's group, or from a whole external
 * data source named by scope. Field values are read by reflection in GetProperty. The cursor can
 * be replaced later through ReportDataSourceCursor, and members that check it return null, empty
 * or false, or do nothing, while it is null.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Infragistics.Reports.Engine;

namespace Infragistics.Reports.Expressions
{
    internal class ReportDataSourceAccessor : IReportDataSourceAccessor
    {
        private readonly IReportDataSourceManager _reportDataSourceManager;
        private readonly IEnumerable<object> _rootGroupPath;
        private IReportDataSourceCursor _reportDataSourceCursor;

        /// <summary>
        /// Looks the name up first as an instance property, then as an instance field, public or
        /// not, on the record's runtime type. A null record, or a name matching neither, gives
        /// null, so a misspelled field reads as null rather than failing.
        /// </summary>
        public static object GetProperty(object record, string fieldName)
        {
            if (record == null)
                return null;

            PropertyInfo propertyInfo = record.GetType().GetProperty(fieldName, BindingFlags.Public
               | BindingFlags.NonPublic | BindingFlags.Instance);
            if (propertyInfo != null)
                return propertyInfo.GetValue(record, null);

            FieldInfo fieldInfo = record.GetType().GetField(fieldName, BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null)
                return fieldInfo.GetValue(record);

            return null;
        }

        /// <summary>
        /// Leaves the cursor null, so the accessor returns no data until ReportDataSourceCursor is
        /// set.
        /// </summary>
        public ReportDataSourceAccessor(IReportDataSourceManager reportDataSourceManager) : this((IReportDataSourceCursor)null, reportDataSourceManager)
        {
        }


        public ReportDataSourceAccessor(IReportDataSourceCursor reportDataSourceCursor, IReportDataSourceManager reportDataSourceManager)
        {

            DataContract.NotNull(reportDataSourceManager, "reportDataSourceManager");
            _reportDataSourceCursor = reportDataSourceCursor;
            _reportDataSourceManager = reportDataSourceManager;
        }

        /// <summary>
        /// The root group path is placed in front of the cursor's own path in CurrentGroupPath.
        /// </summary>
        public ReportDataSourceAccessor(IReportDataSourceCursor reportDataSourceCursor, IReportDataSourceManager reportDataSourceManager, IEnumerable<object> rootGroupPath)
        {

            DataContract.NotNull(reportDataSourceManager, "reportDataSourceManager");
            _reportDataSourceCursor = reportDataSourceCursor;
            _reportDataSourceManager = reportDataSourceManager;
            _rootGroupPath = rootGroupPath;
        }

        public DataSource CurrentDataSource
        {
            get
            {
                if (_reportDataSourceCursor == null)
                    return null;

                return _reportDataSourceCursor.CurrentModelDataSource;
            }
        }

        public object GetValue(string fieldName)
        {
            if (_reportDataSourceCursor == null)
                return null;

            object currentRecord = _reportDataSourceCursor.CurrentRecord();
            // With no current record, the value is taken from the first entry of the current
            // group's records or values via GetValues. It is null when the group is empty.
            if (currentRecord == null)
            {
                var values = GetValues(fieldName).Cast<object>();
                if (!values.Any())
                    return null;

                return values.FirstOrDefault();
            }

            // A null field name yields the whole record.
            if (fieldName == null)
                return currentRecord;

            return GetProperty(currentRecord, fieldName);
        }

        public System.Collections.IEnumerable GetValues(string fieldName)
        {
            // Group records take priority; group values are used only when there are no records,
            // and with neither the result is empty.
            if (_reportDataSourceCursor.CurrentGroupRecords == null)
            {
                if (_reportDataSourceCursor.CurrentGroupValues == null)
                {
                    return Enumerable.Empty<object>();
                }
                
                Func<object, object> evaluateProperty = null;
                return _reportDataSourceCursor.CurrentGroupValues.Cast<object>()
                    .Select(evaluateProperty ?? (evaluateProperty = (object o) => GetProperty(o, fieldName)));
            }
            return _reportDataSourceCursor.CurrentGroupRecords
                            .Cast<object>()
                            .Select(o => GetProperty(o, fieldName));
        }

        public IEnumerable GetValues(string fieldName, string scope)
        {

            IReportDataSource externalDataSource = _reportDataSourceManager.GetReportDataSource(scope);
            if (externalDataSource == null)
            {
                yield return Enumerable.Empty<object>();
                yield break;
            }

            IReportDataSourceCursor externalDataSourceCursor = externalDataSource.GetCursor();
            while (externalDataSourceCursor.MoveNext())
            {
                object currentRecord = externalDataSourceCursor.CurrentRecord();
                yield return GetProperty(currentRecord, fieldName);
            }
            yield break;
        }

        public IEnumerable<object> GetValues(Func<object, object> selector)
        {
            // A null selector is replaced by one that maps every item to null, so the result still
            // has one entry per item.
            if (selector == null)
                selector = x => null;

            if (_reportDataSourceCursor == null)
                return Enumerable.Empty<object>();

   
            // When this cursor has no group path of its own and its parent reads the same model
            // data source, the items come from the parent's current group. That is the parent's
            // group values if the parent is grouped, or its group records otherwise.
            if (!_reportDataSourceCursor.CurrentGroupPath.Any() && _reportDataSourceCursor.Parent != null &&
                _reportDataSourceCursor.Parent.CurrentModelDataSource == _reportDataSourceCursor.CurrentModelDataSource)
            {
                if (_reportDataSourceCursor.Parent.CurrentGroupValues != null && 
                    _reportDataSourceCursor.Parent.CurrentGroupPath.Any())
                {
                    return _reportDataSourceCursor.Parent.CurrentGroupValues.Cast<object>()
                        .Select<object, object>(selector);
                }
		        return _reportDataSourceCursor.Parent.CurrentGroupRecords
		        	.Cast<object>()
		        	.Select<object, object>(selector);				
			}

            // Otherwise a grouped cursor supplies its group values and an ungrouped one its group
            // records.
            if (_reportDataSourceCursor.CurrentGroupPath != null &&
                _reportDataSourceCursor.CurrentGroupPath.Any())
            {
                return _reportDataSourceCursor.CurrentGroupValues.Cast<object>()
                    .Select<object, object>(selector);
            }
            return _reportDataSourceCursor.CurrentGroupRecords
                .Cast<object>()
                .Select<object, object>(selector);
        }

        public IEnumerable<object> GetValues(Func<object, object> selector, string scope)
        {
            // The scope names an external report data source, and the result is empty if the
            // manager finds none. Otherwise a fresh cursor is taken from that source and its
            // CurrentGroupRecords are projected.
            IReportDataSource externalDataSource = _reportDataSourceManager.GetReportDataSource(scope);

            if (externalDataSource == null)
                return Enumerable.Empty<object>();

            if (selector == null)
                selector = x => null;

            IReportDataSourceCursor externalDataSourceCursor = externalDataSource.GetCursor();

            return externalDataSourceCursor
                .CurrentGroupRecords
                .Cast<object>()
                .Select<object, object>(selector);

        }

        public IEnumerable<object> CurrentGroupPath
        {
            get
            {
                if (_reportDataSourceCursor != null)
                {
                    // A new list is built on each read. For example, root path ["East"] with
                    // cursor path ["Q1"] gives ["East", "Q1"].
                    if (_rootGroupPath != null)
                    {
                        var combinedList = new List<object>();
                        combinedList.AddRange(_rootGroupPath);
                        combinedList.AddRange(_reportDataSourceCursor.CurrentGroupPath);
                        return combinedList;
                    }
                    else
                        return _reportDataSourceCursor.CurrentGroupPath;
                }
                return Enumerable.Empty<object>();
            }
        }

        public void AddCachedValue(object expression, object value)
        {
            // Caching goes through the cursor. Without one, AddCachedValue does nothing and
            // TryGetCachedValue reports a miss with a null value.
            if (_reportDataSourceCursor == null)
                return;

            _reportDataSourceCursor.AddCachedValue(expression, value);
        }

        public bool TryGetCachedValue(object expression, out object value)
        {
            if (_reportDataSourceCursor == null)
            {
                value = null;
                return false;
            }

            return _reportDataSourceCursor.TryGetCachedValue(expression, out value);
        }

        internal IReportDataSourceCursor ReportDataSourceCursor
        {
            get { return _reportDataSourceCursor; }
            set { _reportDataSourceCursor = value; }
        }
    }
}
