using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Table
{
	/// <summary>
	/// This class is used to store collections of TableCells
	/// in a more strongly-typed manner.
	/// </summary>
	internal class TableCellCollection : List<TableCell>
	{
	}
}
