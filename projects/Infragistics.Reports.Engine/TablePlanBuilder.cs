/*
 * Builds the data processing plan for a table: one root scheme for the table's data source,
 * filters and sorts, with a child scheme for each row group, nested to match the group tree.
 * GetProcessingPlan has to run first, because it creates the root scheme and fills the two group
 * dictionaries that the row lookups read. Aggregates found in cell plans are then merged into the
 * scheme of the row each cell sits in. Rows whose group is unknown fall back to the root scheme.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Reports.Expressions;

namespace Infragistics.Reports.Engine
{

	internal class TablePlanBuilder : IReportItemPlanner
	{
		readonly Table _table;
		readonly IControlModelManager _controlModel;

		readonly IDictionary<string, Group> _groups;
		readonly IDictionary<Group, IDataProcessingScheme> _groupProcessingSchemes;
		IDataProcessingScheme _tableDataProcessingScheme;

		public TablePlanBuilder(Table table, IControlModelManager controlModel)
		{
			_table = table;
			_controlModel = controlModel;
			_groupProcessingSchemes = new Dictionary<Group, IDataProcessingScheme>();
			_groups = new Dictionary<string, Group>();
		}

		public IDataProcessingScheme GetProcessingPlan()
		{
			_tableDataProcessingScheme = new DataProcessingScheme
				{
					DataRegionItem		 = _table,
					ReportDataSource     = GetDataSource(),
					AggregateExpressions = Enumerable.Empty<FunctionCallExpression>(),
					ExternalAggregateExpressions = new Dictionary<DataSource, ICollection<FunctionCallExpression>>(),
					Filters              = _table.Filters.ToArray(),
					SortExpressions      = _table.SortExpressions.ToArray()
				};


			foreach (Group groupRow in _table.RowsDefinition.Groups)
				CreateProcessingSchemeFor(groupRow, _tableDataProcessingScheme);

			// This runs only after every group is registered, because
			// GetGroupDataProcessingSchemeFor looks rows up in _groups.
			ExtractAggregatesFromCells(_table.Cells);

			return _tableDataProcessingScheme;
		}

		[ControlPlannerFactory(typeof(Table))]
		internal static IReportItemPlanner TablePlannerFactory(ReportItem item, IControlModelManager controlModel)
		{
			return new TablePlanBuilder((Table)item, controlModel);
		}

		//  helper method for constructing the data processing scheme structure 
		void CreateProcessingSchemeFor(Group group, IDataProcessingScheme parentScheme)
		{
			// new data processing scheme for this group
			var groupDataProcessingScheme = new DataProcessingScheme
			{
				DataRegionItem = _table,
				ReportDataSource = GetDataSource(),
				Parent = parentScheme,
				Group = new Group {Name = group.Name},
				AggregateExpressions = Enumerable.Empty<FunctionCallExpression>(),
				ExternalAggregateExpressions = new Dictionary<DataSource, ICollection<FunctionCallExpression>>()
			};
			// The scheme gets a new Group that holds only the name, with filters, group
			// expressions and sort expressions copied into it, so these calls add nothing to the
			// definition's own group.
			groupDataProcessingScheme.Group.Filters.AddRange(group.Filters);
			groupDataProcessingScheme.Group.GroupExpressions.AddRange(group.GroupExpressions);
			groupDataProcessingScheme.Group.SortExpressions.AddRange(group.SortExpressions);
			foreach (Group childGroup in group.Children)
				CreateProcessingSchemeFor(childGroup, groupDataProcessingScheme);

			// Child schemes are attached before this scheme joins its parent, so each subtree is
			// already complete when it is added.
			parentScheme.AddChildProcessingItem(groupDataProcessingScheme);

			// store references to the newly created structures.
			_groupProcessingSchemes[group] = groupDataProcessingScheme;
			// Lookup by name for rows; if two groups share a name, the last one visited wins.
			_groups[group.Name] = group;
		}

		void ExtractAggregatesFromCells(IEnumerable<ReportItem> reportItems)
		{
			foreach (ReportItem reportItem in reportItems)
			{
				// The row index can fall outside the row definitions;
				// GetGroupDataProcessingSchemeFor clamps it.
				int row = Cell.GetRow(reportItem);
				var planner = _controlModel.ControlModel.GetPlanner(reportItem);
				IDataProcessingScheme itemPlan = planner.GetProcessingPlan();

				// we are only interested on those elements that might yield aggregates.
				if (!itemPlan.ConsiderAggregates)
					continue;

				// if the plan (data source) is not provided by the cell then it gets assigned 
				// to the data processing scheme that the row belongs to.
				IDataProcessingScheme rowDataProcessingScheme = GetGroupDataProcessingSchemeFor(row);
				if (rowDataProcessingScheme != null)
				{
					rowDataProcessingScheme.ConsiderAggregates		= true; // ensure the flag is true
					// Union drops expressions that earlier cells of the same row scheme already
					// contributed, using default equality.
					rowDataProcessingScheme.AggregateExpressions	= rowDataProcessingScheme.AggregateExpressions.Union(itemPlan.AggregateExpressions);

					// now merge the external aggregate expressions hierarchically
                    DataProcessingScheme.MergeExternalAggregates(rowDataProcessingScheme.ExternalAggregateExpressions, itemPlan.ExternalAggregateExpressions);
				}

			}
		}

		IDataProcessingScheme GetGroupDataProcessingSchemeFor(int itemRow)
		{
			// make sure itemRow isn't out of range if so resize it to fit.
			int processingRow = itemRow < 0 ? 0 :
				itemRow >= _table.RowsDefinition.Items.Count ? _table.RowsDefinition.Items.Count - 1 :
					itemRow;

			TabularRow tabularRow = _table.RowsDefinition.Items[processingRow];
			Group group;
			// A row whose group name matches no registered group, such as a row outside all
			// groups, uses the table's root scheme.
			if (_groups.TryGetValue(tabularRow.GroupName, out group))
				return _groupProcessingSchemes[group];
			return _tableDataProcessingScheme;
		}

		DataSource GetDataSource()
		{

			string dsName = _table.DataSourceName;
			// In invoice mode, a table with no data source name of its own takes the name from an
			// enclosing data region.
			if (string.IsNullOrEmpty(dsName) && _table.InvoiceMode)
			{
				ModelItem p = _table.Parent;
				while (p != null)
				{
					// The step up comes before the test, so the first ancestor examined is the
					// table's grandparent. Reaching null ends the loop.
					p = p.Parent;
					IDataRegion dataRegion = p as IDataRegion;
					if (dataRegion != null && string.IsNullOrEmpty(dsName))
					{
						dsName = dataRegion.DataSourceName;
						break;
					}
				}
			}
			// If no name was found, the empty or null name is passed to the lookup unchanged.
			return _controlModel.ReportModel.GetDataSourceByName(dsName);
		}
	}
}
