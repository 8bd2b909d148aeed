/*
 * Describes how one report item's data is processed: its source, region, group, sorts, filters and
 * aggregates. Child schemes form a tree under a parent. The planner walks this tree to build data
 * requirements and to request the sources named by external aggregates.
 */
namespace Infragistics.Reports.Engine
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Reflection.Emit;
	using System.Windows;
	using Infragistics.Reports.Engine.Data;
	using Infragistics.Reports.Expressions;

	class DataProcessingScheme : IDataProcessingScheme
	{
		private readonly IList<IDataProcessingScheme> _childDataProcessingItems = new List<IDataProcessingScheme>();

		public IDataProcessingScheme Parent { get; set; }

		public IDataRegion DataRegionItem { get; set; }

		public DataSource ReportDataSource { get; set; }

		public Group Group { get; set; }

		public SortExpression[] SortExpressions { get; set; }

		public Filter[] Filters { get; set; }

		public IEnumerable<IDataProcessingScheme> ChildDataProcessingItems
		{
			get { return this._childDataProcessingItems; }
		}

        public bool ConsiderAggregates { get; set; }

        public IDictionary<DataSource, ICollection<FunctionCallExpression>> ExternalAggregateExpressions { get; set; }

        public IEnumerable<FunctionCallExpression> AggregateExpressions { get; set; }
        public void AddChildProcessingItem(IDataProcessingScheme dataProcessingItem)
		{
			this._childDataProcessingItems.Add(dataProcessingItem);
		}
	    /// <summary>
	    /// Appends every call from aggregatesToAdd to the list stored under the same source in
	    /// aggregatesToBeMergedWith, creating that list on first use, and keeps duplicates. For
	    /// example, a target of {A:[f]} merged with {A:[g], B:[]} gives {A:[f, g]}, and B gets no
	    /// entry because a list is only created inside the inner loop.
	    /// </summary>
	    internal static void MergeExternalAggregates(
	        IDictionary<DataSource, ICollection<FunctionCallExpression>> aggregatesToBeMergedWith,
	        IDictionary<DataSource, ICollection<FunctionCallExpression>> aggregatesToAdd)
	    {
	        ICollection<FunctionCallExpression> newFunctionCallExpressions;
	        foreach (var aggregateKeyValuePair in aggregatesToAdd)
	        {
	            foreach (var functionCall in aggregateKeyValuePair.Value)
	            {
	                if (!aggregatesToBeMergedWith.TryGetValue(aggregateKeyValuePair.Key, out newFunctionCallExpressions))
	                {
	                    aggregatesToBeMergedWith[aggregateKeyValuePair.Key] = newFunctionCallExpressions = new List<FunctionCallExpression>();
	                }
	                newFunctionCallExpressions.Add(functionCall);
	            }
	        }
	    }
	}
}
