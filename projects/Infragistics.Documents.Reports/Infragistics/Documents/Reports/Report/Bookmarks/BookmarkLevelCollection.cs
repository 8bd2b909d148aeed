/*
 * List of bookmark levels, kept in creation order by Bookmarks.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Bookmarks
{
    internal class BookmarkLevelCollection : List<BookmarkLevel>
    { 

    }
}
