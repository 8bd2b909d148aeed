/*
 * Declares a grid header, a section that holds cells through AddCell and has only vertical
 * margins. Height is settable while ActiveHeight is read-only, and Repeat is a plain flag.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Grid
{
	public interface IGridHeader
	{
		bool Repeat { get; set; }
		float ActiveHeight { get; }
		Height Height { get; set; }
		bool KeepSolid { get; set; }
		bool KeepWithNext { get; set; }
		IGrid Parent { get; }
		VerticalMargins Margins { get; set; }
		IGridCell AddCell();
		void InitializeParent(IGrid parent);
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
