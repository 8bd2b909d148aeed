using System.Collections.Generic;


namespace Infragistics.Documents.Reports.XPS
{
    /// <summary>
    /// Child bookmarks in the order they were added.
    /// </summary>
    internal class BookmarkCollection : List<Bookmark>
    {
    }
}
