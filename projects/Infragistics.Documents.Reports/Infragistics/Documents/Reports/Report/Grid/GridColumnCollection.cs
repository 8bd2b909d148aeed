/*
 * A plain list of grid columns with no added behavior.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Grid
{
    internal class GridColumnCollection : List<GridColumn>
	{
		public GridColumnCollection()
		{
		}
    }
}
