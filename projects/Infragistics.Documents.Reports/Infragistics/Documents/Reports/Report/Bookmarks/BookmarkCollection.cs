/*
 * List of bookmark nodes; each Bookmark owns one as its children.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Bookmarks
{
    internal class BookmarkCollection : List<Bookmark>
    { 

    }
}
