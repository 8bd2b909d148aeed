/*
 * A plain List of ListItem with no added behavior.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.List
{
    internal class ItemCollection : List<ListItem>
    {
        public ItemCollection()
        {
        }
    }
}
