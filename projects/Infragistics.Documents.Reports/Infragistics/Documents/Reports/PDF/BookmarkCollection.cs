/*
 * List of Bookmark items; adds only a parameterless constructor to List<Bookmark>.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.PDF
{
    internal class BookmarkCollection : List<Bookmark>
    {
        public BookmarkCollection()
        {
        }
    }
}
