/*
 * Declares a path shape built through MoveTo, LineTo, CurveTo and ClosePath calls. Data exposes
 * the resulting Graphics.Path read-only.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Shapes
{
	public interface IPath
	{
		Brush Brush { get; set; }
		Graphics.Path Data { get; }
		Pen Pen { get; set; }
		void ClosePath();
		/// <summary>
		/// Takes three points as x, y pairs: (x1, y1), (x2, y2) and (x3, y3).
		/// </summary>
		void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3);
		void LineTo(float x, float y);
		void MoveTo(float x, float y);
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
