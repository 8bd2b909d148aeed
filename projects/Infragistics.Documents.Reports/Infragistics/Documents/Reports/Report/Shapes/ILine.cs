/*
 * Declares a straight line from (X1, Y1) to (X2, Y2), drawn with a Pen, with measuring and reset
 * members.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Shapes
{
	public interface ILine
	{
		Pen Pen { get; set; }
		float X1 { get; set; }
		float X2 { get; set; }
		float Y1 { get; set; }
		float Y2 { get; set; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
