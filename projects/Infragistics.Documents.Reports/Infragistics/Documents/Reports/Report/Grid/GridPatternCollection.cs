/*
 * A list of GridPattern items; all storage and lookup behavior comes unchanged from
 * List<GridPattern>.
 */
using System.Collections.Generic;
using System.Windows;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Grid
{
	internal class GridPatternCollection : System.Collections.Generic.List<GridPattern>
	{
		public GridPatternCollection( )
		{
		}
	}
}
