/*
 * Builds the data-processing plan for a label. The scheme's data region and data source come from
 * walking the label's ancestors, and the label's bindings are then parsed for aggregate function
 * calls. Aggregates whose scope resolves to a DataSource are grouped per source as external
 * aggregates, and all others go into the local aggregate list. ConsiderAggregates is set as soon
 * as any parseable binding holds an aggregate, which lets a report-level planner merge these lists
 * into its group schemes.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Reports.Expressions;

namespace Infragistics.Reports.Engine.Controls
{
	internal class LabelPlanBuilder : IReportItemPlanner
	{
		private readonly Infragistics.Reports.Label _label;
		private readonly IControlModelManager _controlModel;

		internal LabelPlanBuilder(Infragistics.Reports.Label label, IControlModelManager controlModel)
		{
			DataContract.NotNull(label, "label");
			DataContract.NotNull(controlModel, "controlModel");

			_label = label;
			_controlModel = controlModel;
		}

		#region IReportItemPlanner Members
        /// <summary>
        /// Creates the processing plan.
        /// </summary>
		public IDataProcessingScheme GetProcessingPlan()
		{
			// Both collections are referenced by the scheme before the loop fills them, so items
			// added below appear in the returned scheme.
			var aggregateExpressions = new List<FunctionCallExpression>();
			var externalAggregateExpressions = new Dictionary<DataSource, ICollection<FunctionCallExpression>>();

			var scheme = new DataProcessingScheme
			             	{
								DataRegionItem = GetDataRegion(),
								ReportDataSource = GetDataSource(),
								AggregateExpressions = aggregateExpressions,
								ExternalAggregateExpressions = externalAggregateExpressions,
			             	};

			foreach (var labelBinding in _label.Bindings)
			{
				ParseResult result = Infragistics.Reports.Binding.GetExpression(labelBinding) as ParseResult;
				// Bindings that don't yield a ParseResult, or whose parse has errors, add nothing
				// to the plan.
				if (result == null || result.Errors.Any())
					continue;

				// continue if there are no Aggregates
				if (!result.AggregateExpressions.Any())
					continue;

				scheme.ConsiderAggregates = true;

				foreach (FunctionCallExpression aggregate in result.AggregateExpressions)
				{
                    // Scopes are resolved against all of the report's data sources.
                    var scopeResolver = new ScopeResolver(_controlModel.ReportModel.ReportDataSources);
                    var ds = scopeResolver.Resolve(aggregate.Scope) as DataSource;
					// A scope that doesn't resolve to a DataSource makes the aggregate local to
					// this label's data region.
					if (ds == null)
					{
						aggregateExpressions.Add(aggregate);
						continue;
					}

					// if not in the Data Exchanges - include it here
					ICollection<FunctionCallExpression> expressions;
					// Aggregates scoped to the same source share one list, so two of them scoped
					// to one source yield a single entry holding two expressions.
					if (!externalAggregateExpressions.TryGetValue(ds, out expressions))
					{
						externalAggregateExpressions[ds] = expressions = new List<FunctionCallExpression>();
					}

					expressions.Add(aggregate);
				}
			}

			return scheme;
		}

		#endregion

		#region Factory

		[ControlPlannerFactoryAttribute(typeof(Infragistics.Reports.Label))]
		internal static IReportItemPlanner LabelPlannerFactory(Infragistics.Reports.ReportItem item, IControlModelManager controlModel)
		{
			return new LabelPlanBuilder((Infragistics.Reports.Label)item, controlModel);
		}
		#endregion

		#region Private stuff

		/// <summary>
		/// Searches from the label's grandparent upward, because the direct parent is stepped over
		/// before the first test; returns null when no ancestor is an IDataRegion.
		/// </summary>
		private IDataRegion GetDataRegion()
		{
            //find the datasource for the container: the parent is probably a datapresenter, groupsection or chart
            ModelItem parent = _label.Parent;
            while (parent != null)
            {
                parent = parent.Parent;

                var region = parent as IDataRegion;
                if (region != null)
                {
                    return region;
                }
            }

            return null;
		}

		/// <summary>
		/// The name can stay empty when no region is found, and that empty name is still passed to
		/// the lookup at the end.
		/// </summary>
		private DataSource GetDataSource()
		{
            var dataRegion = GetDataRegion();
			var name = dataRegion == null ? string.Empty : dataRegion.DataSourceName;
            if (string.IsNullOrEmpty(name))
            {
                // With no name so far, the ancestors are walked again and the first IDataRegion
                // found supplies the name.
                var parent = _label.Parent;
                while (parent != null)
                {
                    parent = parent.Parent;

                    dataRegion = parent as IDataRegion;
                    if (dataRegion != null && string.IsNullOrEmpty(name))
                    {
                        name = dataRegion.DataSourceName;
                        break;
                    }
                }

            }

            return _controlModel.ReportModel.GetDataSourceByName(name);
		}
		
		#endregion
	}
}
