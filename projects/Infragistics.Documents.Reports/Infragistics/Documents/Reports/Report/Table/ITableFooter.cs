/*
 * Declares a table footer with cells from AddCell, a Repeat flag and VerticalMargins. It has a
 * read-only ActiveHeight beside its settable Height, and its Parent is an ITable.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Table
{
	public interface ITableFooter
	{
		bool Repeat { get; set; }
		float ActiveHeight { get; }
		Height Height { get; set; }
		bool KeepSolid { get; set; }
		bool KeepWithNext { get; set; }
		ITable Parent { get; }
		VerticalMargins Margins { get; set; }
		ITableCell AddCell();
		void InitializeParent(ITable parent);
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
