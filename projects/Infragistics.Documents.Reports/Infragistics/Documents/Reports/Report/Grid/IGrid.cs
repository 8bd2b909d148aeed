/*
 * Declares the public grid element. Columns and rows are created through AddColumn and AddRow, and
 * Header, Footer and Divider expose the grid's sections. The box and measuring members match those
 * of the other report elements.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Grid
{
	public interface IGrid
	{
		IGridDivider Divider { get; }
		IGridFooter Footer { get; }
		IGridHeader Header { get; }
		bool KeepSolid { get; set; }
		object Parent { get; }
		GridPattern Pattern { get; }
		bool Stretch { get; set; }
		IGridColumn AddColumn();
		IGridRow AddRow();
		void ApplyPattern(GridPattern pattern);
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
