/*
 * Builds the data-processing plan for a chart: a root scheme tied to an enclosing data region and
 * the chart's data source, with one child scheme per chart series. Each child carries the series'
 * own filters and sort expressions and points back to the root through Parent. A child uses its
 * series' data source, or the root's data source when the series names none. Neither level
 * collects aggregate expressions; both get empty aggregate collections.
 */
using System.Collections.Generic;
using Infragistics.Reports.Expressions;
using System.Linq;

namespace Infragistics.Reports.Engine.Controls
{
    internal class ChartPlanBuilder : IReportItemPlanner
    {
        private readonly Chart _chart;
        private readonly IControlModelManager _controlModel;

        public ChartPlanBuilder(Chart chart, IControlModelManager controlModel)
        {
            _chart = chart;
            _controlModel = controlModel;
        }

        public IDataProcessingScheme GetProcessingPlan()
        {
            // Filters and sort expressions are set only on the per-series children, never on this
            // root scheme.
            var planTest = new DataProcessingScheme
                {
                    DataRegionItem = GetDataRegion(),
                    ReportDataSource = GetDataSource(),
                    AggregateExpressions = Enumerable.Empty<FunctionCallExpression>(),
                    ExternalAggregateExpressions = new Dictionary<DataSource, ICollection<FunctionCallExpression>>()

                };
            foreach (var item in _chart.ChartSeries)
            {
                var plan = new DataProcessingScheme
                {
                    DataRegionItem = item,
                    ReportDataSource = GetSerieDataSource(item), 
                    AggregateExpressions = Enumerable.Empty<FunctionCallExpression>(), 
                    ExternalAggregateExpressions = new Dictionary<DataSource, ICollection<FunctionCallExpression>>(),
                    Filters = item.Filters.ToArray(), 
                    SortExpressions = item.SortExpressions.ToArray(),
                    Parent = planTest
                };

                planTest.AddChildProcessingItem(plan);
            }

            return planTest;
        }

        [ControlPlannerFactoryAttribute(typeof(Chart))]
        internal static IReportItemPlanner ChartPlannerFactory(ReportItem item, IControlModelManager controlModel)
        {
            // The cast throws InvalidCastException if the item passed in is not a Chart.
            return new ChartPlanBuilder((Chart)item, controlModel);
        }


        #region Helper Methods
        private IDataRegion GetDataRegion()
        {
            // The loop moves up before it tests, so the chart's direct parent is never checked
            // itself. The first IDataRegion among the grandparent and higher ancestors wins, and
            // null comes back when there is none.
            ModelItem container = _chart.Parent;
            while (container != null)
            {
                container = container.Parent;
                if (container is IDataRegion)
                    return (IDataRegion)container;
            }
            return null;
        }

        private DataSource GetDataSource()
        {
            string dataSourceName = _chart.DataSourceName;
            // With no name on the chart, the name comes from the nearest IDataRegion ancestor,
            // found the same way as in GetDataRegion by skipping the direct parent. If no such
            // ancestor exists, the name stays null or empty when passed to GetDataSourceByName.
            if (string.IsNullOrEmpty(dataSourceName))
            {
                ModelItem container = _chart.Parent;
                while (container != null)
                {
                    container = container.Parent;
                    if (container is IDataRegion && string.IsNullOrEmpty(dataSourceName))
                    {
                        dataSourceName = ((IDataRegion)container).DataSourceName;
                        break;
                    }
                }
            }
            return _controlModel.ReportModel.GetDataSourceByName(dataSourceName);
        }

        private DataSource GetSerieDataSource(IDataRegion serie)
        {
            string dataSourceName = serie.DataSourceName;
            // A series with no own name takes its chart's data source.
            if (string.IsNullOrEmpty(dataSourceName))
                return GetDataSource();
            return _controlModel.ReportModel.GetDataSourceByName(dataSourceName);
        }

        #endregion
    }
}
