/*
 * Declares a rule element: a pen, vertical-only margins, and the shared measure and reset members.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	public interface IRule
	{
		Graphics.Pen Pen { get; set; }
		VerticalMargins Margins { get; set; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
