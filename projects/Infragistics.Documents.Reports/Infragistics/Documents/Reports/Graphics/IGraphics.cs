
/*
 * Declares a drawing surface. The current pen, brush, font and text position are settable state.
 * Shape calls come in Draw, Fill and Clip families that share argument shapes, and paths are built
 * with MoveTo, LineTo, CurveTo and ClosePath. The surface also offers state and clip saving,
 * coordinate transforms, text measurement and output, and hyperlink areas. Arrays of Point stand
 * for polylines, polygons, Bézier runs and curves.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public interface IGraphics
	{
		/// <summary>
		/// AlternateFill is a plain boolean switch; no member of this interface takes a FillMode.
		/// </summary>
		bool AlternateFill { get; set; }
		Brush Brush { get; set; }
		float CharSpacing { get; set; }
		Font Font { get; set; }
		FontMetrics FontMetrics { get; }
		/// <summary>
		/// Both hyperlink flags have no setter here; StartHyperlink, PauseHyperlink,
		/// ResumeHyperlink and EndHyperlink are the members named for changing them.
		/// </summary>
		bool HyperlinkPaused { get; }
		bool HyperlinkStarted { get; }
		Pen Pen { get; set; }
		Point TextPosition { get; set; }
		/// <summary>
		/// Transformation has no setter; Rotate, Scale, Shear, Skew, Translate and Transform are
		/// the members that take transform arguments, and SaveState and RestoreState the ones named
		/// for keeping and bringing back state.
		/// </summary>
		Matrix Transformation { get; }
		/// <summary>
		/// AddHyperlinkArea takes a rectangle as x, y, width and height, the same shape the
		/// rectangle drawing and clipping calls use.
		/// </summary>
		void AddHyperlinkArea(float x, float y, float width, float height);
		/// <summary>
		/// GetCharWidth measures one character and GetStringWidth a whole string, both as float.
		/// </summary>
		float GetCharWidth(char ch);
		/// <summary>
		/// Each Clip member takes the same arguments as the Draw and Fill members of that shape,
		/// but never a PaintMode.
		/// </summary>
		void ClipArc(float x, float y, float width, float height, float startAngle, float endAngle);
		void ClipBeziers(Point[] points);
		void ClipChord(float x, float y, float width, float height, float startAngle, float endAngle);
		void ClipClosedCurve(Point[] points, float tension);
		void ClipEllipse(float x, float y, float width, float height);
		void ClipPie(float x, float y, float width, float height, float startAngle, float endAngle);
		void ClipPolygon(Point[] points);
		void ClipRectangle(float x, float y, float width, float height);
		void ClipRoundedRect(float x, float y, float width, float height, float ew, float eh);
		void ClosePath();
		/// <summary>
		/// CurveTo takes three coordinate pairs against one for LineTo and MoveTo; together with
		/// ClosePath these four match the values of CommandType.
		/// </summary>
		void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3);
		void DrawArc(float x, float y, float width, float height, float startAngle, float endAngle);
		/// <summary>
		/// Overloads with a trailing PaintMode exist for arc, Béziers, chord, closed curve,
		/// ellipse, pie, polygon, rectangle and rounded rectangle; DrawLine, DrawLines, DrawCurve
		/// and DrawBezier have none.
		/// </summary>
		void DrawArc(float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode);
		/// <summary>
		/// DrawBezier takes four explicit points, while DrawBeziers takes its points as one array.
		/// </summary>
		void DrawBezier(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4);
		void DrawBeziers(Point[] points);
		void DrawBeziers(Point[] points, PaintMode mode);
		void DrawChord(float x, float y, float width, float height, float startAngle, float endAngle);
		void DrawChord(float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode);
		/// <summary>
		/// tension is a bare float in every curve call; the interface sets no range for it.
		/// </summary>
		void DrawClosedCurve(Point[] points, float tension);
		void DrawClosedCurve(Point[] points, float tension, PaintMode mode);
		void DrawCurve(Point[] points, float tension);
		void DrawEllipse(float x, float y, float width, float height);
		void DrawEllipse(float x, float y, float width, float height, PaintMode mode);
		/// <summary>
		/// The four DrawImage overloads add a transparentColor, an alpha, or both, to the target
		/// rectangle.
		/// </summary>
		void DrawImage(Image image, float x, float y, float width, float height);
		void DrawImage(Image image, float x, float y, float width, float height, Color transparentColor);
		void DrawImage(Image image, float x, float y, float width, float height, float alpha);
		void DrawImage(Image image, float x, float y, float width, float height, Color transparentColor, float alpha);
		void DrawLine(float x1, float y1, float x2, float y2);
		void DrawLines(Point[] points);
		void DrawPie(float x, float y, float width, float height, float startAngle, float endAngle);
		void DrawPie(float x, float y, float width, float height, float startAngle, float endAngle, PaintMode mode);
		void DrawPolygon(Point[] points);
		void DrawPolygon(Point[] points, PaintMode mode);
		void DrawRectangle(float x, float y, float width, float height);
		void DrawRectangle(float x, float y, float width, float height, PaintMode mode);
		void DrawRoundedRect(float x, float y, float width, float height, float ew, float eh);
		void DrawRoundedRect(float x, float y, float width, float height, float ew, float eh, PaintMode mode);
		/// <summary>
		/// DrawSpacing and the one-argument DrawString take no position, leaving TextPosition as
		/// the settable place for one.
		/// </summary>
		void DrawSpacing(float width);
		void DrawString(string text);
		void DrawString(float x, float y, string text);
		void EndHyperlink();
		void EndShape();
		void FillArc(float x, float y, float width, float height, float startAngle, float endAngle);
		void FillBeziers(Point[] points);
		void FillChord(float x, float y, float width, float height, float startAngle, float endAngle);
		void FillClosedCurve(Point[] points, float tension);
		void FillEllipse(float x, float y, float width, float height);
		void FillPie(float x, float y, float width, float height, float startAngle, float endAngle);
		void FillPolygon(Point[] points);
		void FillRectangle(float x, float y, float width, float height);
		void FillRoundedRect(float x, float y, float width, float height, float ew, float eh);
		void Flush();
		void LineTo(float x, float y);
		void MoveTo(float x, float y);
		void PauseHyperlink();
		void RestoreClip();
		void RestoreState();
		void ResumeHyperlink();
		void Rotate(float centerX, float centerY, float angle);
		/// <summary>
		/// SaveClip takes a rectangle, while RestoreClip and RestoreState take nothing.
		/// </summary>
		void SaveClip(float x, float y, float width, float height);
		void SaveState();
		void Scale(float scaleX, float scaleY);
		void Shear(float shearX, float shearY);
		void Skew(float skewX, float skewY);
		void StartHyperlink(string reference);
		void StartHyperlink(int pageIndex, float x, float y);
		/// <summary>
		/// StartShape takes a PaintMode and optionally clipToBounds; EndShape takes nothing and is
		/// the member named to end the shape.
		/// </summary>
		void StartShape(PaintMode mode);
		void StartShape(PaintMode mode, bool clipToBounds);
		float GetStringWidth(string text);
		void Transform(Matrix matrix);
		void Translate(float offsetX, float offsetY);
	}
}
