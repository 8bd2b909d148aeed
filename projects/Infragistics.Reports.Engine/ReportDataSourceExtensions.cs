namespace Infragistics.Reports.Engine
{
    using System.Collections;

    /// <summary>
    /// Shorthands over the engine's data contracts.
    /// </summary>
    internal static class ReportDataSourceExtensions
    {
        /// <summary>
        /// Lets foreach walk the records of a report data source.
        /// </summary>
        public static IEnumerator GetEnumerator(this IReportDataSource reportDataSource)
        {
            return reportDataSource.GetEnumerator;
        }

        /// <summary>
        /// Gets the data source of a data region that doesn't depend on a container's current group.
        /// </summary>
        public static IReportDataSource GetDataSourceFor(this IPlanner planner, IDataRegion dataRegion)
        {
            return planner.GetDataSourceFor(dataRegion, null);
        }
    }
}
