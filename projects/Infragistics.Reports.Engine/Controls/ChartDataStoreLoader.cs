/*
 * Hands loaded data back to a chart's series: each dictionary key is a series index and its
 * enumerable becomes that series' data source; non-chart items are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine.Controls
{
	internal class ChartDataStoreLoader : IDataStoreLoader
	{
		public void LoadDataRequirements( Instance.ReportItem reportItem, IDictionary<string, IEnumerable> dataPerRequirement )
		{
			Instance.Chart chart = reportItem as Instance.Chart;
			if ( chart == null )
			{
				return;
			}
			foreach ( KeyValuePair<string, IEnumerable> keyValuePair in dataPerRequirement )
			{
				// Keys are parsed invariantly, mirroring how the requirements side formats them.
				int index = int.Parse( keyValuePair.Key, CultureInfo.InvariantCulture );
				ChartSeries chartSeries = chart.ChartSeries[index];

				chartSeries.DataSource = keyValuePair.Value;
			}
		}
	}
}
