namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// What a processor gets from the engine: the processors of nested items, the data cursors of data regions, and the
    /// evaluation of bindings.
    /// </summary>
    internal interface IReportItemProcessorHost
    {
        Report ReportDefinition { get; }

        double SystemDpi { get; }

        void RemoveDataSource(IDataRegion dataRegion);

        IReportItemProcessor GetReportItemProcessorFor(ReportItem reportItem, bool isNestedItem);

        Guid GetReportDataSourceId(IDataRegion dataRegionItem);

        IDataSourceCursor GetReportDataSourceCursor(ReportItem reportItem);

        IEnumerable<BindingEngineError> ResolveBindings(IBindable bindable);
    }

    /// <summary>
    /// Walks the records and groups of a data region along its processing scheme.
    /// </summary>
    internal interface IDataSourceCursor
    {
        bool PushGroup();

        void PopGroup();

        void Reset();

        bool MoveNextGroup();

        bool MoveNext();

        bool HasMoreGroups();
    }
}
