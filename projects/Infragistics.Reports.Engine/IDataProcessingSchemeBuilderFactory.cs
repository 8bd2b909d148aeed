/*
 * Contract that returns an item planner for a report item, given the report's data sources.
 */
namespace Infragistics.Reports.Engine
{
    using Infragistics.Reports;

    internal interface IDataProcessingSchemeBuilderFactory
    {
        IReportItemPlanner GetProcessingPlannerForItem(ReportItem reportItem, DataSource[] reportDataSources);
    }
}
