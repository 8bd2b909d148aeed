namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// What a data region asks of its data source: filters, sorting and grouping, with the requirements of nested regions.
    /// </summary>
    internal interface IDataRequirements
    {
        Expression[] ExpressionsToGroupBy { get; set; }

        DataSource ReportDataSource { get; set; }

        IDataRegion DataRegionItem { get; set; }

        ISortDataRequirement[] SortExpressions { get; set; }

        Expression[] Filters { get; set; }

        IEnumerable<IDataRequirements> ChildDataRequirementsItems { get; }

        void AddChildDataRequirementsItem(IDataRequirements dataRequirements);
    }
}
