/*
 * An ordered list of table rows that QuickTable lays out in order.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
    internal class QuickTableRowCollection : List<QuickTableRow>
    { }
}
