using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Custom drawing of a background: called with the area's bounds when the area is drawn.
	/// </summary>
	public interface IDrawing
	{
		void OnDraw(IGraphics graphics, float left, float top, float width, float height);
	}
}
