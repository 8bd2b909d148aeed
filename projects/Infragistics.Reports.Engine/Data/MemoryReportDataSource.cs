#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Reports.Engine.Data.Linq;
using Infragistics.Reports.Expressions;

#endregion // Usings

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Represents a report data source that works in-memory.
    /// </summary>
    internal class MemoryReportDataSource : IReportDataSource
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryReportDataSource"/> class.
        /// </summary>
        /// <param name="sourceQuery">The source query.</param>
        /// <param name="dataSource">The data source.</param>
        public MemoryReportDataSource(IQueryable sourceQuery, DataSource dataSource)
        {
            // Public constructor materializes the whole source query once, so later filtering,
            // sorting and grouping run in memory and never re-execute the source.
            _dataSource = dataSource;
            _dataItemType = sourceQuery.ElementType;
            _reportDataSourceId = Guid.NewGuid();

            // A List of the query's exact element type is built by reflection so the records keep
            // their runtime type; the data managers created later are typed by the same element
            // type.
            Type listType = typeof(List<>);
            Type genericListType = listType.MakeGenericType(new[] { _dataItemType });
            IList list = Activator.CreateInstance(genericListType) as IList;

            // The "as IList" cast yields null if the created instance is not an IList; that case
            // is reported as an engine data error carrying the data source name.
            if (list == null)
            {
                var error = new CannotCreateRecordsEngineError(dataSource.Name);
                var exception = new EngineDataException(error.Message);
                exception.AddError(error);

                throw exception;
            }

            // materialize all records in the collection
            foreach (object item in sourceQuery)
            {
                list.Add(item);
            }

            // at this point, the records are already materialized.
            _plainRecords = list.AsQueryable();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryReportDataSource"/> class.
        /// </summary>
        /// <param name="groupedRecords">The grouped records.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="dataSource">The data source.</param>
        private MemoryReportDataSource(IEnumerable<IGroupItem> groupedRecords, Type itemType, DataSource dataSource)
        {
            // Private constructor for grouped results only; _plainRecords stays null, so record
            // access flattens the groups and the id stays Guid.Empty.
            _dataItemType = itemType;
            _groupedRecords = groupedRecords.ToList();
            _dataSource = dataSource;
        }

        #endregion // Constructors

        #region Public methods

        /// <summary>
        /// Process and gets the data source based on the specified data requirements and service ModelTypes.
        /// </summary>
        /// <param name="dataRequirements">The data requirements.</param>
        /// <param name="serviceModel">The service ModelTypes.</param>
        /// <returns>
        /// Processed data source based on the specified data requirements and service ModelTypes.
        /// </returns>
        public IReportDataSource GetProcessedDataSource(IDataRequirements dataRequirements, IServiceModelManager serviceModel)
        {
            // The service model must be stored before anything reads EvaluationContext, because
            // that property resolves lazily through _serviceModel.
            _serviceModel = serviceModel;
            // Expressions evaluated while filtering, sorting and grouping resolve against this
            // data source.
            EvaluationContext.ActiveDataSource = _dataSource;

            // Order matters: filters run first, then sorting on the filtered set, then grouping on
            // the sorted set.
            var processedRecords = ProcessFilters(_plainRecords, dataRequirements);
            processedRecords = ProcessSorting(processedRecords, dataRequirements);
            // Fills _groupedRecords as a side effect when the requirements contain grouping.
            this.GetProcessedDataSourceHelper(processedRecords, dataRequirements, null);

            // A new instance is returned each call, so this cached source keeps its original
            // unfiltered records for the next request.
            var result = _groupedRecords != null ?
                new MemoryReportDataSource(_groupedRecords, _dataItemType, _dataSource) :
                new MemoryReportDataSource(processedRecords, _dataSource);

            // Cleared so grouping from this request does not leak into the next call on the same
            // cached instance.
            _groupedRecords = null;

            return result;
        }

        /// <summary>
        /// Gets the cursor of the data source.
        /// </summary>
        /// <returns>
        /// The data source cursor positioned before the begin of the data source.
        /// </returns>
        public IReportDataSourceCursor GetCursor()
        {
            return new MemoryReportDataSourceCursor(this);
        }

        /// <summary>
        /// Gets the data source model type of the current data source.
        /// </summary>
        /// <value>The type of the current data source model.</value>
        public DataSource CurrentModelDataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// Gets the report data source id.
        /// </summary>
        /// <value>The report data source id.</value>
        public Guid ReportDataSourceId
        {
            get { return _reportDataSourceId; }
        }

        /// <summary>
        /// Gets the enumerator for this instance.
        /// </summary>
        /// <value>The enumerator (non-generic) for this instance.</value>
        public IEnumerator GetEnumerator
        {
            get
            {
                // An instance holds either plain or grouped records; with neither, an empty
                // sequence is returned rather than null.
                if (_plainRecords == null)
                {
                    if (_groupedRecords == null)
                    {
                        return Enumerable.Empty<object>().GetEnumerator();
                    }

                    // Flattens groups in group order, so callers see records in grouped order.
                    return _groupedRecords.SelectMany(g => g.Records.Cast<object>()).GetEnumerator();
                }

                return _plainRecords.GetEnumerator();
            }
        }

        /// <summary>
        /// Returns grouped records for _dataSource that has groups, otherwise - null.
        /// </summary>
        /// <returns>Grouped records for _dataSource that has groups, otherwise - null.</returns>
        public IEnumerable<IGroupItem> GetGroupedRecords()
        {
            // Null when the requirements had no grouping; callers must check for null.
            return _groupedRecords;
        }

        /// <summary>
        /// Gets the records list.
        /// </summary>
        /// <returns>An <see cref="IQueryable"/> that represents the records.</returns>
        public IQueryable GetRecordsList()
        {
            IQueryable recordsList = _plainRecords;

            if (recordsList == null)
            {
                if (_groupedRecords == null)
                {
                    return Enumerable.Empty<object>().AsQueryable();
                }

                // Grouped instance: records are flattened from the top-level groups only.
                recordsList = _groupedRecords.SelectMany(g => g.Records.Cast<object>()).AsQueryable();
            }

            return recordsList;
        }

        #endregion // Public methods

        #region Private methods

        /// <summary>
        /// Gets the evaluation context.
        /// </summary>
        /// <value>The evaluation context.</value>
        private IEvaluationContext EvaluationContext
        {
            // Resolved on first use and cached; requires _serviceModel to be set, otherwise this
            // throws.
            get { return _evaluationContext ?? (_evaluationContext = _serviceModel.GetService<IEvaluationContext, IReportDataSource>()); }
        }

        /// <summary>
        /// Normalizes the groups records.
        /// </summary>
        /// <param name="normalizedList">The normalized list.</param>
        /// <param name="groups">The groups.</param>
        private static void NormalizeGroupsRecords(List<IGroupItem> normalizedList, IEnumerable<IGroupItem> groups)
        {
            // Collects the innermost groups whose first subgroup has a null Value, recursing into
            // subgroups otherwise. Groups with null Subgroups are skipped, and an empty Subgroups
            // list leads to recursion that adds nothing.
            foreach (var group in groups)
            {
                if (group.Subgroups != null)
                {
                    if (group.Subgroups.FirstOrDefault() != null && group.Subgroups.First().Value == null)
                    {
                        normalizedList.Add(group);
                    }
                    else
                    {
                        NormalizeGroupsRecords(normalizedList, group.Subgroups);
                    }
                }
            }
        }

        /// <summary>
        /// Helper method for getting processed data source.
        /// </summary>
        /// <param name="processedRecords">A collection of processed report data source records.</param>
        /// <param name="dataRequirements">The report data requirements.</param>
        /// <param name="parentGroup">The parent group.</param>
        private void GetProcessedDataSourceHelper(IQueryable processedRecords, IDataRequirements dataRequirements, IGroupItem parentGroup)
        {
            // Recursive step: each grouping level groups the current records, then applies the
            // child requirements to every normalized group.
            if (dataRequirements.ExpressionsToGroupBy != null)
            {
                List<IGroupItem> localGroupedRecords = ProcessGroup(processedRecords, dataRequirements).ToList();

                // Only the first, outermost grouping becomes the result; deeper levels attach as
                // Subgroups under their parent group.
                if (_groupedRecords == null)
                {
                    _groupedRecords = localGroupedRecords;
                }

                if (parentGroup != null)
                {
                    parentGroup.Subgroups = localGroupedRecords;
                }

                List<IGroupItem> normalizedList = new List<IGroupItem>();
                NormalizeGroupsRecords(normalizedList, localGroupedRecords);

                foreach (IGroupItem group in normalizedList)
                {
                    foreach (IDataRequirements childRequirement in dataRequirements.ChildDataRequirementsItems)
                    {
                        // A non-grouping child requirement filters and sorts the group's records
                        // in place; a grouping child passes its filters and sorts to ProcessGroup
                        // instead.
                        if (childRequirement.ExpressionsToGroupBy == null)
                        {
                            group.Records = ProcessFilters(group.Records.AsQueryable(), childRequirement);
                            group.Records = ProcessSorting(group.Records.AsQueryable(), childRequirement);
                        }

                        // Records are re-wrapped as queryable because ProcessFilters and
                        // ProcessSorting replace group.Records.
                        GetProcessedDataSourceHelper(group.Records.AsQueryable(), childRequirement, group);
                    }
                }
            }
            else
            {
                // A level with no grouping passes down to its first child only; any other children
                // at this level are ignored.
                IDataRequirements childRequirement = dataRequirements.ChildDataRequirementsItems.FirstOrDefault();

                if (childRequirement != null)
                {
                    GetProcessedDataSourceHelper(processedRecords, childRequirement, parentGroup);
                }
            }
        }

        /// <summary>
        /// Initializes the report data manager.
        /// </summary>
        /// <param name="records">The records.</param>
        /// <returns>The initialized report data manager.</returns>
        private LinqDataManagerBase InitializeReportDataManager(IEnumerable records)
        {
            // The manager is generic over the record type, so it is built by reflection from
            // _dataItemType with the service model as its constructor argument.
            Type genericDataManager = typeof(LinqDataManager<>);
            Type dyManager = genericDataManager.MakeGenericType(new[] { _dataItemType });
            LinqDataManagerBase dataManager = Activator.CreateInstance(dyManager, new object[] { _serviceModel }) as LinqDataManagerBase;

            if (dataManager == null)
            {
                throw new EngineDataException(SR.ReportDataManagerErrorMsg);
            }

            // SetItemsSource is invoked by reflection; a null result from GetMethod would throw
            // here.
            System.Reflection.MethodInfo method = dataManager.GetType().GetMethod("SetItemsSource");
            method.Invoke(dataManager, new[] { records });
            return dataManager;
        }

        /// <summary>
        /// Processes the filters.
        /// </summary>
        /// <param name="recordsList">The records list.</param>
        /// <param name="dataRequirements">The data requirements.</param>
        /// <returns>A queryable records list based on the specified data requirements.</returns>
        private IQueryable ProcessFilters(IQueryable recordsList, IDataRequirements dataRequirements)
        {
            // Without filters the same queryable is returned unchanged and no manager is created.
            if (dataRequirements.Filters != null && dataRequirements.Filters.Any())
            {
                LinqDataManagerBase dataManager = InitializeReportDataManager(recordsList);
                return dataManager.ProcessFilters(dataRequirements.Filters);
            }
            else
            {
                return recordsList;
            }
        }

        /// <summary>
        /// Processes the sorting.
        /// </summary>
        /// <param name="recordsList">The records list.</param>
        /// <param name="dataRequirements">The data requirements.</param>
        /// <returns>A queryable records list based on the specified data requirements.</returns>
        private IQueryable ProcessSorting(IQueryable recordsList, IDataRequirements dataRequirements)
        {
            if (dataRequirements.SortExpressions != null && dataRequirements.SortExpressions.Any())
            {
                LinqDataManagerBase dataManager = InitializeReportDataManager(recordsList);
                return dataManager.ProcessSort(dataRequirements.SortExpressions);
            }
            else
            {
                return recordsList;
            }
        }

        /// <summary>
        /// Processes the group.
        /// </summary>
        /// <param name="recordsList">The records list.</param>
        /// <param name="dataRequirements">The data requirements.</param>
        /// <returns>A queryable records list based on the specified data requirements.</returns>
        private IEnumerable<IGroupItem> ProcessGroup(IQueryable recordsList, IDataRequirements dataRequirements)
        {
            // Filters and sort expressions are passed with the grouping, so ProcessGroup needs no
            // separate filter or sort pass.
            LinqDataManagerBase dataManager = InitializeReportDataManager(recordsList);
            return dataManager.ProcessGroupBy(dataRequirements.ExpressionsToGroupBy, dataRequirements.Filters, dataRequirements.SortExpressions);
        }

        #endregion // Private methods

        #region Private members

        private readonly Type _dataItemType;
        private readonly IQueryable _plainRecords;
        private readonly DataSource _dataSource;
        private readonly Guid _reportDataSourceId;

        private IServiceModelManager _serviceModel;
        private IEvaluationContext _evaluationContext;
        private IEnumerable<IGroupItem> _groupedRecords;

        #endregion // Private members
    }
}
