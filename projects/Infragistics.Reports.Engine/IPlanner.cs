namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Plans the data of the report: computes the data source of every data region at every cursor location.
    /// </summary>
    internal interface IPlanner : IEngineService
    {
        void InitializePlanner();

        IReportDataSource GetDataSourceFor(IDataRegion dataRegion, IReportDataSourceCursor dataCursor);

        IReportDataSource GetDataSourceById(Guid dataSourceId);

        void RemoveDataSourceFor(IDataRegion dataRegion);

        void RemoveDataSourceFor(IDataRegion dataRegion, IDataCursorLocation dataCursorLocation);

        void RemoveDataSourceById(Guid dataSourceId);

        void RemoveAllDataSources();

        IDataProcessingScheme GetDataProcessingSchemeFor(ReportItem item);

        bool SerializeDataSources { get; }

        bool IsInvoiceMode { get; }
    }
}
