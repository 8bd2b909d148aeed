/*
 * Declares a quick text element: read-only content styled with an alignment, brush, font, indent
 * and interval. Its parent is typed as object and is attached through InitializeParent, and the
 * element has a settable Margins beside a get-only MarginsResolved.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.QuickText
{
	public interface IQuickText
	{
		TextAlignment Alignment { get; set; }
		Graphics.Brush Brush { get; set; }
		string Content { get; }
		Graphics.Font Font { get; set; }
		float Indent { get; set; }
		float Interval { get; set; }
		bool KeepSolid { get; set; }
		object Parent { get; }
		void InitializeParent(object parent);
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
