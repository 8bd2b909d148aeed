/*
 * Declares a grid column, which holds only horizontal sizing: a Width, horizontal margins and a
 * settable ActiveWidth, together with the shared measuring members.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Grid
{
	public interface IGridColumn
	{
		float ActiveWidth { get; set; }
		IGrid Parent { get; }
		HorizontalMargins Margins { get; set; }
		Width Width { get; set; }
		void InitializeParent(IGrid parent);
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
