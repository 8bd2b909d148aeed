
/*
 * A page with its size, graphics surface, thumbnail and document membership.
 */
namespace Infragistics.Documents.Reports.PDF
{
	public interface IPdfPage
	{
		IPdfGraphics Graphics { get; }
		float Height { get; }
		float Width { get; }
		void AttachThumbnail(Graphics.Image image);
		PdfDocument Document { get; set; }
		int Id { get; set; }
		void AddNotify();
	}
}
