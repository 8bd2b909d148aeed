/*
 * Turns report items into processing schemes, then turns those schemes into processed data sources
 * cached by region and cursor location. InitializePlanner walks the report definition and each
 * section's children. For each item it fetches the scheme, notes whether any table or chart series
 * is in invoice mode, and requests the sources behind external aggregates. GetDataSourceFor later
 * builds requirements from the scheme tree, asks the source for a processed copy, and installs an
 * accessor on the evaluation context. The current model source field is shared by that build and
 * by expression parsing, so it must be set before requirements are extracted.
 */
namespace Infragistics.Reports.Engine
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;
	using Infragistics.Reports.Engine.Data;
    using Infragistics.Reports.Expressions;

	[Export(typeof(IEngineService))]
	[ExportMetadata("ServiceType", typeof(IPlanner))]
	class Planner : ServiceModelFacade<IPlanner>, IPlanner 
	{
        /// <summary>
        /// Keys compare by region reference and by cursor location. A null result is cached as
        /// well, which is why the lookups by id skip null values.
        /// </summary>
        private readonly IDictionary<DataCursorLocationHelper, IReportDataSource> _processedDataSourcesByLocation = new Dictionary<DataCursorLocationHelper, IReportDataSource>(new DataCursorLocationHelperComparer());
        /// <summary>
        /// This field is set at the start of each data source computation. It is then read as the
        /// active data source when expressions are parsed and when the accessor is installed.
        /// </summary>
        private DataSource _currentModelDataSource;

        [ImportingConstructor]
		public Planner(IServiceModelManager serviceModel)
			: base(serviceModel)
		{
		    // Only the constructor sets this value, so it stays true for the whole life of this
		    // planner.
		    this.SerializeDataSources = true;
		}

		public void InitializePlanner()
		{
            try
            {
                // The report definition itself is planned first, and then each section's children
                // are planned.
                this.GetPlansForItems(new[] { this.ReportModel.ReportDefinition });
                foreach (var section in this.ReportModel.ReportDefinition.Sections)
                {
                    this.GetPlansForItems(section.Children.Cast<ReportItem>());
                    // A cancel seen here skips the remaining sections without raising an error.
                    if (this.CancelationStatus.IsCanceled)
                        return;                    
                }
            }
            catch (InternalEngineException)
            {
                // Engine exceptions pass through unchanged. Any other exception is wrapped below
                // in an InternalProcessorException that carries a PlannerEngineError with Error
                // severity.
                throw;
            }
            catch (Exception ex)
            {
                var err = new PlannerEngineError(ex, ErrorSeverity.Error);
                var processorException = new InternalProcessorException(err.Message, ex);
                processorException.AddError(err);
                throw processorException;
            }
		}

		public IReportDataSource GetDataSourceFor(IDataRegion dataRegion, IReportDataSourceCursor dataCursor)
		{
		    DataContract.NotNull(dataRegion, "dataRegion");
            IReportDataSource processedDataSource;

            var dataProcessingScheme = this.GetDataProcessingSchemeFor(dataRegion.ReportItem);

            // Outside invoice mode, or when there is no cursor, the key gets a fresh empty
            // location and no group records are passed, so the source is built from the full model
            // source. In invoice mode the key uses the cursor's location, and the source is built
            // from the current group's records.
            var dataCursorLocation = dataRegion.InvoiceMode && dataCursor != null ? dataCursor.CursorLocation : new DataCursorLocation(Enumerable.Empty<IGroupItem>());
            var currentGroupRecords = dataRegion.InvoiceMode && dataCursor != null ? dataCursor.CurrentGroupRecords : null;
            var rootGroupPath = dataRegion.InvoiceMode && dataCursor != null ? (IEnumerable<object>) dataCursor.CurrentGroupPath : null;

            var location = new DataCursorLocationHelper { DataRegionItem = dataRegion, DataCursorLocation = dataCursorLocation };

            // The source is computed once per key. Later calls with the same region and an equal
            // location return the cached source, even when that cached value is null.
            if (!this._processedDataSourcesByLocation.TryGetValue(location, out processedDataSource))
            {
                processedDataSource = this.ComputeDataSourceBasedOnPlan(currentGroupRecords, dataProcessingScheme, rootGroupPath);
                this._processedDataSourcesByLocation[location] = processedDataSource;
            }

            return processedDataSource;
        }

        public IReportDataSource GetDataSourceById(Guid dataSourceId)
        {
            // Scans every cached entry; the first match wins if several share the id, and null
            // cached values are skipped.
            var processedDataSource = this._processedDataSourcesByLocation.Values.FirstOrDefault(reportDataSource => reportDataSource != null && reportDataSource.ReportDataSourceId == dataSourceId);
            if (processedDataSource == null)
            {
                throw new InternalEngineException(SR.DataSourceNotFoundErrorMsg);
            }
            return processedDataSource;
        }

        public void RemoveDataSourceFor(IDataRegion dataRegion)
        {
            // Builds the same kind of empty location that non-invoice lookups in GetDataSourceFor
            // use as their key.
            this.RemoveDataSourceFor(dataRegion, new DataCursorLocation(Enumerable.Empty<IGroupItem>()));
        }

        public void RemoveDataSourceFor(IDataRegion dataRegion, IDataCursorLocation dataCursorLocation)
        {
            var location = new DataCursorLocationHelper { DataRegionItem = dataRegion, DataCursorLocation = dataCursorLocation };
            this._processedDataSourcesByLocation.Remove(location);
        }

        public void RemoveDataSourceById(Guid dataSourceId)
        {
            // Only the first entry with this id is removed, and null cached values never match.
            var item = this._processedDataSourcesByLocation
                .Where(entry => entry.Value != null && entry.Value.ReportDataSourceId == dataSourceId)
                .Select(entry => entry.Key)
                .FirstOrDefault();
            if (item != null)
            {
                this._processedDataSourcesByLocation.Remove(item);
            }
        }

        public void RemoveAllDataSources()
        {
            this._processedDataSourcesByLocation.Clear();
        }

        public IDataProcessingScheme GetDataProcessingSchemeFor(ReportItem item)
        {
            // Delegates to the schema manager, which builds and caches the scheme on first
            // request.
            return this.SchemaManager.GetSchema(item);
        }

        public bool SerializeDataSources { get; private set; }

        public bool IsInvoiceMode { get; private set; }

        private void GetPlansForItems(IEnumerable<ReportItem> reportItems)
        {
            foreach (var item in reportItems)
            {
                if (this.CancelationStatus.IsCanceled)
                    return;              
                var table = item as Table;
                var chart = item as Chart;
                // The flag accumulates with OR, so once any table or any chart series is in
                // invoice mode it stays true.
                this.IsInvoiceMode |= (table != null && table.InvoiceMode) ||
                                     (chart != null && chart.ChartSeries.Any(serie => serie.InvoiceMode));

			    // Fetching the scheme here makes the schema manager build and cache it before any
			    // data source is requested.
			    var dataProcessingScheme = this.SchemaManager.GetSchema(item);
                this.ComputeDataSourcesForExternalAggregates(dataProcessingScheme);
            }
        }

		private void ComputeDataSourcesForExternalAggregates(IDataProcessingScheme dataProcessingScheme)
		{
			// Each source named by an external aggregate is requested from the data source
			// manager, and the result is discarded here. Child schemes are then visited
			// recursively.
			foreach (var sectionAggregate in dataProcessingScheme.ExternalAggregateExpressions)
			{
				this.DataSourceManager.GetReportDataSource(sectionAggregate.Key);
			}

			if (dataProcessingScheme.ChildDataProcessingItems != null)
			{
				foreach (var childDataProcessingItem in dataProcessingScheme.ChildDataProcessingItems)
				{
					this.ComputeDataSourcesForExternalAggregates(childDataProcessingItem);
				}
			}
		}

        private IReportDataSource ComputeDataSourceBasedOnPlan(IQueryable records, IDataProcessingScheme dataProcessingScheme, IEnumerable<object> rootGroupPath)
		{
            this._currentModelDataSource = dataProcessingScheme.ReportDataSource;

            // Group records from an invoice cursor are wrapped in an in-memory source over the
            // same model source. Otherwise the data source manager supplies the source.
            IReportDataSource reportDataSource = records == null ? this.DataSourceManager.GetReportDataSource(this._currentModelDataSource) : new MemoryReportDataSource(records, this._currentModelDataSource);

            // Requirements are built before the null check, so expression parse errors are raised
            // even when no source exists. A null source returns null, and the caller caches that
            // null.
            var dataRequirements = this.ExtractDataRequirementsFromPlan(dataProcessingScheme);
            if (reportDataSource == null)
                return null;
            IReportDataSource processedDataSource = reportDataSource.GetProcessedDataSource(dataRequirements, this.ServiceModel);
            // Installs the accessor that later expression evaluation reads from the evaluation
            // context.
            this.PrecalculateAggregates(processedDataSource, rootGroupPath);

			return processedDataSource;
        }

        private void PrecalculateAggregates(IReportDataSource processedDataSource, IEnumerable<object> rootGroupPath)
        {
            this.EvaluationContext.ActiveDataSource = this._currentModelDataSource;
            ReportDataSourceAccessor dataSourceAccessor;
            if (processedDataSource != null)
            {
                IReportDataSourceCursor reportDataSourceCursor = processedDataSource.GetCursor();
                // A root group path exists only in invoice mode with a cursor, and it is passed to
                // the accessor. Otherwise the accessor is built over the cursor alone.
                dataSourceAccessor = rootGroupPath == null
                                         ? new ReportDataSourceAccessor(reportDataSourceCursor, this.DataSourceManager)
                                         : new ReportDataSourceAccessor(reportDataSourceCursor, this.DataSourceManager, rootGroupPath);
            }
            else
            {
                // Without a processed source, the accessor receives only the data source manager.
                dataSourceAccessor = new ReportDataSourceAccessor(this.DataSourceManager);
            }
            this.EvaluationContext.DataSourceAccessor = dataSourceAccessor;
        }

        private Expression ParseExpression(object item, string expression)
        {
            // Parsing resolves expressions against the current model source, so that source must
            // be set first.
            this.EvaluationContext.ActiveDataSource = this._currentModelDataSource;
            IExpressionParser expressionParser = new ExpressionParser(this.EvaluationContext);
            ParseResult parseResult = expressionParser.ParseExpression(expression, item);
            // Any parse error raises InvalidOperationException. When this runs from
            // GetDataSourceFor, which has no catch, the exception reaches its caller unwrapped.
            if (parseResult.Errors.Any())
            {
                throw new InvalidOperationException(SR.ErrorParsingExpressionErrorMsg);
            }
            return parseResult.Expression;
        } 

		private void ExtractDataRequirementsFromPlanHelper(IDataProcessingScheme dataProcessingScheme, IDataRequirements rootDataRequirements)
		{
            // Works depth-first: each child scheme becomes a child requirement of its parent's
            // requirement, keeping the shape and order of the scheme tree.
            foreach (var dataProcessingSchemeChildItem in dataProcessingScheme.ChildDataProcessingItems)
            {
		        var currentDataRequirements = this.GetSingleDataRequirements(dataProcessingSchemeChildItem);
		        rootDataRequirements.AddChildDataRequirementsItem(currentDataRequirements);
                this.ExtractDataRequirementsFromPlanHelper(dataProcessingSchemeChildItem, currentDataRequirements);
            }   
		}

		private IDataRequirements ExtractDataRequirementsFromPlan(IDataProcessingScheme dataProcessingScheme)
        {
            var rootDataRequirements = this.GetSingleDataRequirements(dataProcessingScheme);
            this.ExtractDataRequirementsFromPlanHelper(dataProcessingScheme, rootDataRequirements);
			return rootDataRequirements;
		}

		private IDataRequirements GetSingleDataRequirements(IDataProcessingScheme dataProcessingScheme)
        {
			var dataRequirements = new DataRequirements();

			// Scheme-level filters and sorts apply only when there is no group. When a group
			// exists, the group's own filters and sorts replace them.
			if (dataProcessingScheme.Filters != null && dataProcessingScheme.Group == null)
			{
				dataRequirements.Filters = this.GenerateFilterExpressions(dataProcessingScheme.Filters);
			}

			if (dataProcessingScheme.SortExpressions != null && dataProcessingScheme.Group == null)
			{
				dataRequirements.SortExpressions = this.GenerateSortExpressions(dataProcessingScheme.SortExpressions);
			}
		
			if (dataProcessingScheme.Group != null)
			{
				// Group-by expressions are set only when the group has any, so an empty list
				// leaves the property null.
				if (dataProcessingScheme.Group.GroupExpressions.Any())
				{
					dataRequirements.ExpressionsToGroupBy = this.GenerateGroupByExpressions(dataProcessingScheme.Group.GroupExpressions);
				}

				dataRequirements.Filters = this.GenerateFilterExpressions(dataProcessingScheme.Group.Filters);
				dataRequirements.SortExpressions = this.GenerateSortExpressions(dataProcessingScheme.Group.SortExpressions);
			}

			// The source and the region are copied only when they are set, and otherwise the
			// defaults remain.
			if (dataProcessingScheme.ReportDataSource != null)
			{
				dataRequirements.ReportDataSource = dataProcessingScheme.ReportDataSource;	
			}

			if (dataProcessingScheme.DataRegionItem != null)
			{                
				dataRequirements.DataRegionItem = dataProcessingScheme.DataRegionItem;
			}

			return dataRequirements;
		}

		private Expression[] GenerateFilterExpressions(IEnumerable<Filter> filters)
		{
			return filters.Select(this.GenerateFilterExpression).ToArray();
		}

		private ISortDataRequirement[] GenerateSortExpressions(IEnumerable<SortExpression> sortExpressions)
		{
            var sortDataRequirements = new List<ISortDataRequirement>();
			foreach (var sortExpression in sortExpressions)
			{
				// Each sort keeps its direction next to its parsed expression, in the order given.
				var expression = this.ParseExpression(sortExpression, sortExpression.Expression);
                var sortRequirement = new SortDataRequirement { Expression = expression, IsDesc = sortExpression.IsDescending };
			    sortDataRequirements.Add(sortRequirement);
		    }
		    return sortDataRequirements.ToArray();
		}

		private Expression[] GenerateGroupByExpressions(IEnumerable<GroupExpression> groupByExpressions)
		{
			IList<Expression> expressions = new List<Expression>();
			foreach (var groupByExpression in groupByExpressions)
			{
				// Each expression is parsed with its group expression passed as the owning item.
				var expression = this.ParseExpression(groupByExpression, groupByExpression.Expression);
				expressions.Add(expression);
			}
			return expressions.ToArray();
		}

		private Expression GenerateFilterExpression(Filter filter)
		{
			return this.ParseExpression(filter, filter.FilterExpression);
		}
	}
}
