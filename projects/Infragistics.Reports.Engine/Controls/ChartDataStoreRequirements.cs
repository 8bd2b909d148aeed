/*
 * Builds one data request per chart series, in series order. Each request names the series' data
 * source, an index string that the loader later parses back, and the fields the series reads. The
 * field set takes the series' value path, or the four price paths for a financial price series. It
 * also takes the label of the chart's first axis whenever the chart has any axes.
 */
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine.Controls
{
	internal class ChartDataStoreRequirements : IDataStoreRequirements
	{
		private readonly Instance.Chart _chart;

		public ChartDataStoreRequirements( Instance.ReportItem chart )
		{
			// The as cast leaves the field null when the item is not a chart.
			_chart = chart as Instance.Chart;
		}

		public DataStoreRequirement[] GetDataRequirements()
		{
			var result = new List<DataStoreRequirement>();
			var index = 0;

			foreach ( var chartSeries in _chart.ChartSeries )
			{
				var requirement = new DataStoreRequirement()
				    {
				        ReportDataSourceId = chartSeries.ReportDataSourceId,
				        Expression = index.ToString(CultureInfo.InvariantCulture),
				        RequiredFields = new HashSet<string>()
				    };

				var columnSeries = chartSeries.RelatedSeries as Infragistics.Reports.ColumnSeries;
				if (columnSeries != null)
				{
					requirement.RequiredFields.Add(columnSeries.ValueMemberPath);
				}

				var areaSeries = chartSeries.RelatedSeries as Infragistics.Reports.AreaSeries;
				if (areaSeries != null)
				{
					requirement.RequiredFields.Add(areaSeries.ValueMemberPath);
				}

				var lineSeries = chartSeries.RelatedSeries as Infragistics.Reports.LineSeries;
				if (lineSeries != null)
				{
					requirement.RequiredFields.Add(lineSeries.ValueMemberPath);
				}

				var financialPriceSeries = chartSeries.RelatedSeries as
				                           Infragistics.Reports.FinancialPriceSeries;
				if (financialPriceSeries != null)
				{
					requirement.RequiredFields.Add(financialPriceSeries.OpenMemberPath);
					requirement.RequiredFields.Add(financialPriceSeries.CloseMemberPath);
					requirement.RequiredFields.Add(financialPriceSeries.HighMemberPath);
					requirement.RequiredFields.Add(financialPriceSeries.LowMemberPath);
				}

				if ( _chart.RelatedChart.Axes.Count > 0 )
				{
					var axis = _chart.RelatedChart.Axes[0];
					requirement.RequiredFields.Add(axis.Label);
				}
				
				result.Add(requirement);
				
				index++;
			}

			return result.ToArray();
		}
	}
}
