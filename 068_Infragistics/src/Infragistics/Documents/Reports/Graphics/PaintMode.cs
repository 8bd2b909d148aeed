namespace Infragistics.Documents.Reports.Graphics
{
	public enum PaintMode
	{
		Clip,
		ClipPath,
		Draw,
		Fill,
		FillStroke,
		Paint,
		PaintFill,
		Stroke,
	}
}
