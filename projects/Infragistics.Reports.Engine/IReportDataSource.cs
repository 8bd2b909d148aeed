namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The records of one data source of the report, plain or grouped, as the planner and the processors read them.
    /// </summary>
    internal interface IReportDataSource
    {
        IReportDataSource GetProcessedDataSource(IDataRequirements dataRequirements, IServiceModelManager serviceModel);

        IReportDataSourceCursor GetCursor();

        DataSource CurrentModelDataSource { get; }

        Guid ReportDataSourceId { get; }

        IEnumerator GetEnumerator { get; }

        IEnumerable<IGroupItem> GetGroupedRecords();

        IQueryable GetRecordsList();
    }
}
