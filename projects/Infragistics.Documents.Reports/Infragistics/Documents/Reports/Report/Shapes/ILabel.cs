/*
 * Declares a text label drawn at X and Y with an Angle, using the given Font and Brush.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Shapes
{
	public interface ILabel
	{
		float Angle { get; set; }
		Brush Brush { get; set; }
		Font Font { get; set; }
		string Text { get; set; }
		float X { get; set; }
		float Y { get; set; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
