/*
 * Describes what one data region needs from its source: grouping, sort and filter expressions, the
 * source and the region. Child requirements are linked into a tree in the order they are added,
 * and the planner builds one node per processing scheme.
 */
namespace Infragistics.Reports.Engine.Data
{
	using System.Collections.Generic;

	using Infragistics.Reports;
	using Infragistics.Reports.Expressions;

	class DataRequirements : IDataRequirements
    {
		private readonly IList<IDataRequirements> _childDataRequirementsItems = new List<IDataRequirements>();

        public Expression[] ExpressionsToGroupBy { get; set; }

        public DataSource ReportDataSource { get; set; }

        public IDataRegion DataRegionItem { get; set; }

        public ISortDataRequirement[] SortExpressions { get; set; }

        public Expression[] Filters { get; set; }

        public IEnumerable<IDataRequirements> ChildDataRequirementsItems
        {
            get { return this._childDataRequirementsItems; }
        }

        public void AddChildDataRequirementsItem(IDataRequirements dataRequirements)
        {
            this._childDataRequirementsItems.Add(dataRequirements);
        }
    }
}
