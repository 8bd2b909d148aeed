/*
 * Declares a polyline given as a Point array; unlike IPolygon, it has a Pen but no Brush.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Shapes
{
	public interface IPolyline
	{
		Pen Pen { get; set; }
		Point[] Points { get; set; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
