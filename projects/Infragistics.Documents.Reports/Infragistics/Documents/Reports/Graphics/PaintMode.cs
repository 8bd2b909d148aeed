namespace Infragistics.Documents.Reports.Graphics
{
	public enum PaintMode
	{
		Clip,
		Fill,
		FillStroke,
		Stroke,
		// The names the report's areas draw with: a clipping path, a stroked outline and a filled, outlined shape.
		ClipPath = Clip,
		Draw = Stroke,
		Paint = Stroke,
		PaintFill = FillStroke,
	}
}
