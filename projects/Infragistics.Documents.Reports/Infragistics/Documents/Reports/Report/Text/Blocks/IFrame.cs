
/*
 * Declares a frame with a fixed type, alignment, indents, hyperlink and style. Its settable values
 * are Y, Ascent, Height, Width and ExtraWidth.
 */
namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	public interface IFrame
	{
		FrameType Type { get; }
		FrameAlignment Alignment { get; }
		Indents Indents { get; }
		float Y { get; set; }
		float ExtraWidth { get; set; }
		Hyperlink Hyperlink { get; }
		Style Style { get; }
		void Reset();
		float Ascent { get; set; }
		float Height { get; set; }
		float Width { get; set; }
	}
}
