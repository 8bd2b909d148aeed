/*
 * Declares a table. Rows are added through AddRow, while Header, Footer and Divider are read-only
 * and already belong to the table rather than being added. Pattern has no setter, so a
 * TablePattern reaches the table only through ApplyPattern.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Table
{
	public interface ITable
	{
		ITableDivider Divider { get; }
		ITableFooter Footer { get; }
		ITableHeader Header { get; }
		bool KeepSolid { get; set; }
		object Parent { get; }
		TablePattern Pattern { get; }
		bool Stretch { get; set; }
		ITableRow AddRow();
		void ApplyPattern(TablePattern pattern);
		void InitializeParent(object parent);
		Background Background { get; set; }
		Borders Borders { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		Width Width { get; set; }
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
