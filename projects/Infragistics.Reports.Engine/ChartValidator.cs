/*
 * Checks a chart report item and returns its errors. It resolves the chart's data source, falling
 * back to the report's own source when the chart names none, and reports any reference that cannot
 * be resolved. It then parses the chart's bindings and checks the member paths of each series. The
 * parser's shared ReplaceMembersWithAggregates flag is saved, cleared and restored around this
 * work, and ValidateBindings saves and restores it again inside that span. Each parse result is
 * written back onto its binding, so validation also changes the bindings it visits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Reports.Expressions;

namespace Infragistics.Reports.Engine
{
	internal class ChartValidator : GroupValidatorBase, IReportItemValidator
	{
		readonly ReportItem _item;
		/// <summary>
		/// Supplies the report model used for data source lookups and the parser whose ParseContext
		/// is shared state that this class changes and restores.
		/// </summary>
		readonly IControlModelManager _controlModel;

		internal ChartValidator(ReportItem item, IControlModelManager controlModel)
			: base(item, controlModel)
		{
			this._item = item;
			this._controlModel = controlModel;
		}

		public IEnumerable<EngineError> Validate()
		{
			Chart chart = this._item as Chart;
			// A non-chart item produces no errors.
			if (chart == null)
			{
				return Enumerable.Empty<EngineError>();
			}

			var errors = new List<EngineError>();

			DataSource chartDataSource = null;
			// This may be null, and it serves both as the fallback source and as the reference for
			// deciding invoice mode.
			DataSource reportDataSource = this._controlModel
				.ReportModel
				.GetDataSourceByName(this._controlModel.ReportModel.ReportDataSourceName);

			if (!string.IsNullOrEmpty(chart.DataSourceName))
			{
				chartDataSource = this._controlModel.ReportModel.GetDataSourceByName(chart.DataSourceName);
				// A name that does not resolve leaves chartDataSource null, so invoice mode is
				// false below.
				if (chartDataSource == null)
				{
					errors.Add(
						new InvalidDataSourceReferenceEngineError(chart, chart.DataSourceName, ErrorSeverity.Error));
				}
			}
			else
			{
				// With no name of its own, the chart uses the report's source, and it is an error
				// only when that source is missing too.
				chartDataSource = reportDataSource;
				if (chartDataSource == null)
				{
					errors.Add(new EmptyDataSourceEngineError(chart, ErrorSeverity.Error));
				}
			}

			// Valid cell contents in invoice mode, when in DetailSection or GroupSection
			// and chart's DataSource is the same as report's datasource
			bool invoiceMode = chartDataSource != null
				&& chartDataSource == reportDataSource
				&& (chart.Parent is DetailSection || chart.Parent is GroupSection);
			// The caller's flag value is kept so that ValidateBindings can OR it back in; series
			// checks then run with the flag off.
			bool previousReplaceMembersWithAggregates =
				this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates;
			this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates = false;
			errors.AddRange(this.ValidateBindings(chart, previousReplaceMembersWithAggregates));

			// validate series
			errors.AddRange(ValidateSeries(chart, invoiceMode));

			this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates =
				previousReplaceMembersWithAggregates;

			return errors;
		}

		[ControlValidatorFactory(typeof(Chart))]
		internal static IReportItemValidator ChartValidatorFactory(ReportItem item, IControlModelManager controlModel)
		{
			return new ChartValidator((Chart)item, controlModel);
		}

		static IEnumerable<EngineError> ValidateSeries(Chart chart, bool invoiceMode)
		{
			var errors = new List<EngineError>();
			foreach (Series series in chart.ChartSeries)
			{
				// Every series gets the chart and the invoice mode before its paths are checked,
				// whether or not any error follows.
				series.ReportItem = chart;
				series.InvoiceMode = invoiceMode;
				var priceSeries = series as FinancialPriceSeries;
				if (priceSeries != null)
				{
					var memberPaths = new HashSet<string>
										  {
											  priceSeries.CloseMemberPath,
											  priceSeries.HighMemberPath,
											  priceSeries.LowMemberPath,
											  priceSeries.OpenMemberPath
										  };

					// The set removes duplicates. For example, Open "O", High "H", Low "L" and
					// Close "O" give the set {O, H, L}, a count of 3, so one error is added. Any
					// empty path also adds one error.
					if (memberPaths.Count() < 4 || memberPaths.Contains(String.Empty))
					{
						errors.Add(new ChartMemberPathEngineError(chart, ErrorSeverity.Error));
					}
				}

				var columnSeries = series as ColumnSeries;
                // Column, area and line series each need a non-empty ValueMemberPath, and the
                // error points to the chart rather than to the series.
                if (columnSeries != null && string.IsNullOrEmpty(columnSeries.ValueMemberPath))
                {
                    errors.Add(new ChartInvalidValueMemberPathEngineError(chart, ErrorSeverity.Error));
                }

				var areaSeries = series as AreaSeries;
				if (areaSeries != null && string.IsNullOrEmpty(areaSeries.ValueMemberPath))
				{
					errors.Add(new ChartInvalidValueMemberPathEngineError(chart, ErrorSeverity.Error));
				}

				var lineSeries = series as LineSeries;
				if (lineSeries != null && string.IsNullOrEmpty(lineSeries.ValueMemberPath))
				{
					errors.Add(new ChartInvalidValueMemberPathEngineError(chart, ErrorSeverity.Error));
				}
			}

			return errors;
		}

		private IEnumerable<EngineError> ValidateBindings(ReportItem reportItem, bool membersToAggregates)
		{
			var errors = new List<EngineError>();
			bool previousReplaceMembersWithAggregates =
				this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates;
			// OR-ing means a flag that is already on stays on, and membersToAggregates can only
			// turn it on.
			this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates |=
				membersToAggregates;
			foreach (Binding binding in reportItem.Bindings)
			{
				ParseResult parseResult = this._controlModel.Parser.ParseExpression(binding.Source, false);
				errors.AddRange(from error in parseResult.Errors
								select new ParseExpressionEngineError(binding.Source, error.Message, reportItem,
									ErrorSeverity.Error));

				// The parse result is stored even when it contains errors.
				Binding.SetExpression(binding, parseResult);
			}

			this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates =
				previousReplaceMembersWithAggregates;

			return errors;
		}
	}
}
