/*
 * Plain list of grid rows with no added behavior.
 */
using System.Collections.Generic;



namespace Infragistics.Documents.Reports.Report.Grid
{
	internal class RowCollection : List<GridRow>
	{
		public
		RowCollection()
		: base()
		{
		}
	}
}
