
/*
 * A document bookmark with an Id that can add further bookmarks at a page index and position.
 */
namespace Infragistics.Documents.Reports.PDF
{
	public interface IBookmark
	{
		IBookmark AddBookmark(int pageIndex, float x, float y, string title, bool opened);
		PdfDocument Document { get; set; }
		int Id { get; set; }
		void AddNotify();
	}
}
