
/*
 * A bookmark level whose Opened flag can be read and set.
 */
namespace Infragistics.Documents.Reports.Report.Bookmarks
{
	public interface IBookmarkLevel
	{
		bool Opened { get; set; }
	}
}
