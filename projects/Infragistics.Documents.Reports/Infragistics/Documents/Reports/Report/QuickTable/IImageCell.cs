/*
 * Declares a quick-table cell that shows a single image. The image is read-only once the cell
 * exists, and the cell has alpha and transparency settings. The transparent colour can be set
 * either as a Color through the property or as a string through SetTransparentColor. Width,
 * alignment, borders and column span work as they do in the other cell kinds.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
	public interface IImageCell
	{
		float Alpha { get; set; }
		Graphics.Image Image { get; }
		IQuickTableRow Parent { get; }
		Color TransparentColor { get; set; }
		void InitializeParent(IQuickTableRow parent);
		void SetTransparentColor(string value);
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
