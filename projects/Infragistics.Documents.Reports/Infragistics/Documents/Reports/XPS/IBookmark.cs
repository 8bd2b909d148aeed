
/*
 * Declares a titled bookmark that holds child bookmarks added by page index and position.
 */
namespace Infragistics.Documents.Reports.XPS
{
	public interface IBookmark
	{
		string Title { get; }
		IBookmark AddBookmark(int pageIndex, float x, float y, string title);
	}
}
