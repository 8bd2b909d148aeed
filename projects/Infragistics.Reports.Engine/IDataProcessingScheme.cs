namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// The data plan of a report item: its data source, grouping, filters, sorting and aggregates, with those of the
    /// items nested in it.
    /// </summary>
    internal interface IDataProcessingScheme
    {
        IDataProcessingScheme Parent { get; set; }

        IDataRegion DataRegionItem { get; set; }

        DataSource ReportDataSource { get; set; }

        Group Group { get; set; }

        SortExpression[] SortExpressions { get; set; }

        Filter[] Filters { get; set; }

        IEnumerable<IDataProcessingScheme> ChildDataProcessingItems { get; }

        bool ConsiderAggregates { get; set; }

        IDictionary<DataSource, ICollection<FunctionCallExpression>> ExternalAggregateExpressions { get; set; }

        IEnumerable<FunctionCallExpression> AggregateExpressions { get; set; }

        void AddChildProcessingItem(IDataProcessingScheme dataProcessingItem);
    }
}
