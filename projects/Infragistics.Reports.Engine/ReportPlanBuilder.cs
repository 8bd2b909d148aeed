/*
 * Builds the report's data-processing plan as a tree. A root scheme carries report-level filters
 * and sort expressions over the report's data source. Below it sits a scheme for the first group,
 * with a scheme for each nested group created recursively, and each scheme holds a fresh Group
 * copied from its definition. Every group is recorded by name and by definition, and
 * ExtractAggregatesFromSections uses those records to merge the aggregates reported by the
 * planners of group-section items into the matching group's scheme. The tree must be built before
 * extraction, since the lookups rely on both dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Reports.Expressions;

namespace Infragistics.Reports.Engine
{
	internal class ReportPlanBuilder : IReportItemPlanner
	{
		#region Members

		private readonly Report _reportDefinition;
		private readonly IControlModelManager _controlModel;
		/// <summary>
		/// Keyed by group name, so a group registered later with the same name replaces an earlier
		/// one.
		/// </summary>
		private readonly IDictionary<string, Group> _groups = new Dictionary<string, Group>();
		/// <summary>
		/// Maps each definition group to the scheme built for it.
		/// </summary>
		private readonly IDictionary<Group, IDataProcessingScheme> _groupProcessingSchemes = new Dictionary<Group, IDataProcessingScheme>();

		#endregion // Members

		#region Ctor.

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportPlanBuilder"/> class.
		/// </summary>
		/// <param name="reportDefinition">The report definition.</param>
		/// <param name="controlModel">The control model.</param>
		public ReportPlanBuilder(Report reportDefinition, IControlModelManager controlModel)
		{
			DataContract.NotNull(reportDefinition, "reportDefinition");
			DataContract.NotNull(controlModel, "controlModel");

			_reportDefinition = reportDefinition;
			_controlModel = controlModel;
		}

		#endregion // Ctor.

		#region IReportItemPlanner Members

		/// <summary>
		/// Creates the processing plan.
		/// </summary>
		public IDataProcessingScheme GetProcessingPlan()
		{
			// The root data source is chosen by the report model's configured data source name.
			var reportDataSource = _controlModel.ReportModel.GetDataSourceByName(_controlModel.ReportModel.ReportDataSourceName);

			var dataProcessingScheme = new DataProcessingScheme
			{
				AggregateExpressions = Enumerable.Empty<FunctionCallExpression>(),
				ExternalAggregateExpressions = new Dictionary<DataSource, ICollection<FunctionCallExpression>>(0),
				Group = null,
				Filters = _reportDefinition.Filters.ToArray(),
				SortExpressions = _reportDefinition.SortExpressions.ToArray(),
				ReportDataSource = reportDataSource,
			};

			// The first entry of Groups is the top of the group tree, and deeper groups are
			// reached only through Children.
			var detailGroup = _reportDefinition.Groups[0];

			var detailGroupScheme = new DataProcessingScheme
			                        	{
											DataRegionItem = _reportDefinition,
											ReportDataSource = reportDataSource,
											AggregateExpressions = Enumerable.Empty<FunctionCallExpression>(),
											ExternalAggregateExpressions = new Dictionary<DataSource, ICollection<FunctionCallExpression>>(0),
											Group = new Group { Name = detailGroup.Name, IsDetail = detailGroup.IsDetail },
											Parent = dataProcessingScheme,
			                        	};

			detailGroupScheme.Group.GroupExpressions.AddRange(detailGroup.GroupExpressions);
			detailGroupScheme.Group.Filters.AddRange(detailGroup.Filters);
			detailGroupScheme.Group.SortExpressions.AddRange(detailGroup.SortExpressions.ToArray());

			dataProcessingScheme.AddChildProcessingItem(detailGroupScheme);

			foreach (var childGroup in detailGroup.Children)
			{
				CreateProcessingSchemeFor(childGroup, detailGroupScheme);
			}

			// Each group is registered after its descendants, so when an ancestor and a descendant
			// share a name, the name maps to the ancestor.
			_groupProcessingSchemes[detailGroup] = detailGroupScheme;
			_groups[detailGroup.Name] = detailGroup;

			// Runs last because it looks up schemes in dictionaries filled while the tree was
			// built.
			ExtractAggregatesFromSections();

			return dataProcessingScheme;
		}

		#endregion // IReportItemPlanner Members

		#region Planners Factory

		[ControlPlannerFactoryAttribute(typeof(Report))]
		internal static IReportItemPlanner ReportPlannerFactory(ReportItem item, IControlModelManager controlModel)
		{
			return new ReportPlanBuilder((Report)item, controlModel);
		}

		#endregion // Planners Factory

		#region Private Methods.

		private void CreateProcessingSchemeFor(Group group, IDataProcessingScheme parentScheme)
		{
			// A child scheme inherits its parent's data source, and its data region is the report
			// itself.
			var dataProcessingScheme = new DataProcessingScheme
			{
				DataRegionItem = _reportDefinition,
				ReportDataSource = parentScheme.ReportDataSource,
				AggregateExpressions = Enumerable.Empty<FunctionCallExpression>(),
				ExternalAggregateExpressions = new Dictionary<DataSource, ICollection<FunctionCallExpression>>(0),
				Group = new Group { Name = group.Name, IsDetail = group.IsDetail },
				Parent = parentScheme
			};

			dataProcessingScheme.Group.GroupExpressions.AddRange(group.GroupExpressions);
			dataProcessingScheme.Group.Filters.AddRange(group.Filters);
			dataProcessingScheme.Group.SortExpressions.AddRange(group.SortExpressions);

			foreach (var childGroup in group.Children)
			{
				CreateProcessingSchemeFor(childGroup, dataProcessingScheme);
			}

			// Attached to the parent only after its own subtree is complete.
			parentScheme.AddChildProcessingItem(dataProcessingScheme);
			_groupProcessingSchemes[group] = dataProcessingScheme;
			_groups[group.Name] = group;
		}

		private void ExtractAggregatesFromSections()
		{
			// Only group sections are scanned, so items in other section kinds contribute no
			// aggregates here.
			var groupSections = _reportDefinition.Sections.OfType<GroupSection>();
			foreach (var section in groupSections)
			{
				var childReportItems = section.Children.OfType<ReportItem>();
				foreach (var reportItem in childReportItems)
				{
					// Only direct ReportItem children of the section are planned, each with its
					// own planner.
					IReportItemPlanner planner = _controlModel.ControlModel.GetPlanner(reportItem);
					IDataProcessingScheme plan = planner.GetProcessingPlan();
					if (plan.ConsiderAggregates)
					{
						IDataProcessingScheme dataProcessingScheme = GetGroupDataProcessingSchemeFor(section);
						if (dataProcessingScheme != null)
						{
							dataProcessingScheme.ConsiderAggregates = true;
							// Union drops repeated expressions under their equality, so an
							// aggregate reported by two items is kept once.
							dataProcessingScheme.AggregateExpressions = dataProcessingScheme.AggregateExpressions.Union(plan.AggregateExpressions);
							DataProcessingScheme.MergeExternalAggregates(dataProcessingScheme.ExternalAggregateExpressions, plan.ExternalAggregateExpressions);
						}
					}
				}
			}
		}

		private IDataProcessingScheme GetGroupDataProcessingSchemeFor(GroupSection section)
		{
			// The Dictionary indexer throws KeyNotFoundException when the section's GroupName
			// matches no group in the tree.
			Group group = _groups[section.GroupName];
			return _groupProcessingSchemes[group];
		}

		#endregion // Private Methods.
	}
}
