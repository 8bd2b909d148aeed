/*
 * Checks a table report item. It resolves the table's data source, works out invoice mode and
 * stores it on the table. Only when a source is found does it parse filters, sort expressions and
 * groups, report rows that name an unknown group, parse the table's bindings and run each cell's
 * own validator. The parser context's ReplaceMembersWithAggregates and ActiveDataSource are saved,
 * set for the table and restored afterwards. ValidateCells also turns aggregate replacement on for
 * cells that sit in group header or footer rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Reports.Expressions;

namespace Infragistics.Reports.Engine
{
	internal class TableValidator : GroupValidatorBase, IReportItemValidator
	{
		readonly ReportItem _item;
		readonly IControlModelManager _controlModel;

		internal TableValidator(ReportItem item, IControlModelManager controlModel)
			: base(item, controlModel)
		{
			this._item = item;
			this._controlModel = controlModel;
		}

		public IEnumerable<EngineError> Validate()
		{
			var table = this._item as Table;
			// A non-table item produces no errors.
			if (table == null)
			{
				return Enumerable.Empty<EngineError>();
			}

			var errors = new List<EngineError>();

			DataSource tableDataSource = null;

			DataSource reportDataSource = this._controlModel
				.ReportModel
				.GetDataSourceByName(this._controlModel.ReportModel.ReportDataSourceName);

			// Valid cell contents in invoice mode, when in DetailSection or GroupSection
			// and table's DataSource is the same as report's datasource

			// If table has no DataSource, but has cells with bindings,
			// we use report's data source as the control's data source and check for invoice mode
			if (!string.IsNullOrEmpty(table.DataSourceName))
			{
				tableDataSource = this._controlModel.ReportModel.GetDataSourceByName(table.DataSourceName);
				// An unresolved name adds an error and leaves the source null, so everything
				// inside the later data source block is skipped.
				if (tableDataSource == null)
				{
					errors.Add(
						new InvalidDataSourceReferenceEngineError(table, table.DataSourceName, ErrorSeverity.Error));
				}
			}
			else if (table.Cells.Any(cell => cell.Bindings.Any()))
			{
				// An unnamed table with no bound cells gets no source, so its filters, groups,
				// bindings and cells are not validated at all.
				tableDataSource = reportDataSource;
			}

			// For example, an unnamed table with bound cells inside a DetailSection, where the
			// report source resolves, is in invoice mode. The same table naming a different source
			// is not.
			table.InvoiceMode =
				tableDataSource != null
				&& tableDataSource == reportDataSource
				&& (table.Parent is DetailSection || table.Parent is GroupSection);

			if (tableDataSource != null)
			{
				bool previousReplaceMembersWithAggregates =
					this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates;
				DataSource previousActiveDataSource = this._controlModel.Parser.ParseContext.ActiveDataSource;

				this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates = false;
				// Filter, sort, group, binding and cell expressions are parsed against the table's
				// source while it is active.
				this._controlModel.Parser.ParseContext.ActiveDataSource = tableDataSource;

				this.ParseFilters(table.Filters);
				this.ParseSortExpressions(table.SortExpressions);
				errors.AddRange(table.RowsDefinition.Groups.SelectMany(this.ParseGroup));
				// Rows with an empty group name are skipped; any other name missing from
				// ValidGroupNames adds one error. This check runs after the groups have been
				// parsed.
				errors.AddRange(
					table.RowsDefinition.Items.Where(
						row =>
						!string.IsNullOrEmpty(row.GroupName) && !this.ValidGroupNames.Contains(row.GroupName)).
						Select(row => new InvalidGroupReferenceEngineError(row.GroupName, table, ErrorSeverity.Error)).Cast
						<EngineError>());

				// Passing the caller's saved flag lets table bindings parse with it, while filters
				// and groups were parsed with it off.
				errors.AddRange(this.ValidateBindings(table, previousReplaceMembersWithAggregates));
				errors.AddRange(this.ValidateCells(table));

				this._controlModel.Parser.ParseContext.ActiveDataSource = previousActiveDataSource;
				this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates =
					previousReplaceMembersWithAggregates;
			}

			return errors;
		}

		[ControlValidatorFactory(typeof(Table))]
		internal static IReportItemValidator TableValidatorFactory(ReportItem item, IControlModelManager controlModel)
		{
			return new TableValidator(item, controlModel);
		}

		private IEnumerable<EngineError> ValidateBindings(ReportItem reportItem, bool membersToAggregates)
		{
			var errors = new List<EngineError>();
			bool previousReplaceMembersWithAggregates =
				this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates;
			this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates |=
				membersToAggregates;
			foreach (Binding binding in reportItem.Bindings)
			{
				ParseResult parseResult = this._controlModel.Parser.ParseExpression(binding.Source, false);
				errors.AddRange(from error in parseResult.Errors
								select new ParseExpressionEngineError(binding.Source, error.Message, reportItem,
									ErrorSeverity.Error));

				Binding.SetExpression(binding, parseResult);
			}

			this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates =
				previousReplaceMembersWithAggregates;

			return errors;
		}

		private IEnumerable<EngineError> ValidateCells(Tabular table)
		{
			var errors = new List<EngineError>();
			foreach (ReportItem control in table.Cells)
			{
				int row = Cell.GetRow(control);

				bool replaceMembersOnAggregates = false;
				bool previousReplaceMembersWithAggregates =
					this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates;
				// A cell whose row index is past the defined rows leaves the flag unchanged.
				if (row < table.RowsDefinition.Items.Count)
				{
					TabularRow tableRow = table.RowsDefinition.Items[row];
					// For example, a cell in row 0, where that row is a GroupHeaderRow, is
					// validated with the flag on, while a cell in a detail row keeps the current
					// value.
					replaceMembersOnAggregates = tableRow is GroupHeaderRow || tableRow is GroupFooterRow;
				}

				this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates |=
					replaceMembersOnAggregates;
				// The control model picks the validator for each cell, and the flag is the only
				// context setting changed for each cell.
				errors.AddRange(this._controlModel.ControlModel.GetValidator(control).Validate());
				this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates =
					previousReplaceMembersWithAggregates;
			}

			return errors;
		}
	}
}
