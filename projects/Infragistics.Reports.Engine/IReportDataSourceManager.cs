namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;

    /// <summary>
    /// Finds and caches the runtime data of the report's data sources.
    /// </summary>
    internal interface IReportDataSourceManager : IEngineService
    {
        IReportDataSource GetReportDataSource(string dataSourceName);

        IReportDataSource GetReportDataSource(DataSource reportDataSource);

        IEnumerable<string> GetQueryParameterNames(string dataSourceName);

        void RemoveReportDataSources();
    }
}
