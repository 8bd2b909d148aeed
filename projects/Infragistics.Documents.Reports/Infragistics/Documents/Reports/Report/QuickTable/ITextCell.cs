/*
 * Declares a quick-table cell that shows plain text. The text content is read-only once the cell
 * exists, and the cell's font, brush, indent and line interval are settable. It shares the width,
 * alignment, borders and column-span settings of the other cell kinds, and its row is attached
 * through InitializeParent.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
	public interface ITextCell
	{
		Brush Brush { get; set; }
		string Content { get; }
		Font Font { get; set; }
		float Indent { get; set; }
		float Interval { get; set; }
		IQuickTableRow Parent { get; }
		void InitializeParent(IQuickTableRow parent);
		float ActiveWidth { get; set; }
		ContentAlignment Alignment { get; set; }
		Background Background { get; set; }
		Borders Borders { get; set; }
		int ColSpan { get; set; }
		Paddings Paddings { get; set; }
		Margins Margins { get; set; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
