/*
 * A plain list of quick-table cells, with nothing beyond List<QuickTableCell>.
 */
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
	internal class QuickTableCellCollection: List<QuickTableCell>
	{
		public QuickTableCellCollection() : base()
		{
		}
	}
}
