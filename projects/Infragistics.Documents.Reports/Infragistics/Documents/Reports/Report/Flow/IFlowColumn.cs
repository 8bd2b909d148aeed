/*
 * Declares a flow column: width, active width, alignment, box styling, an IFlow parent and
 * measuring members.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Flow
{
	public interface IFlowColumn
	{
		float ActiveWidth { get; set; }
		ContentAlignment Alignment { get; set; }
		Background Background { get; set; }
		Borders Borders { get; set; }
		Paddings Paddings { get; set; }
		IFlow Parent { get; }
		Margins Margins { get; set; }
		Width Width { get; set; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
