/*
 * Declares a rectangle placed by X, Y, Width and Height, with a Radius and an Angle. It is drawn
 * with a Pen and a Brush, and GetCenter returns a Point.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Shapes
{
	public interface IRectangle
	{
		float Angle { get; set; }
		Brush Brush { get; set; }
		float Height { get; set; }
		Pen Pen { get; set; }
		float Radius { get; set; }
		float Width { get; set; }
		float X { get; set; }
		float Y { get; set; }
		Graphics.Point GetCenter();
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
