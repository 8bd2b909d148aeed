
/*
 * Adds bookmark levels, optionally with their Opened state given.
 */
namespace Infragistics.Documents.Reports.Report.Bookmarks
{
	public interface IBookmarks
	{
		IBookmarkLevel AddLevel();
		IBookmarkLevel AddLevel(bool opened);
	}
}
