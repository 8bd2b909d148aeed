/*
 * Declares a quick image element: a Graphics.Image value with alpha, stretch and transparent-color
 * settings, margins, a parent set through InitializeParent, and the shared measure and reset
 * members.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	public interface IQuickImage
	{
		float Alpha { get; set; }
		object Parent { get; }
		bool Stretch { get; set; }
		Color TransparentColor { get; set; }
		Graphics.Image Value { get; }
		void InitializeParent(object parent);
		void SetTransparentColor(string value);
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
