/*
 * List of table rows in layout order; Table indexes it by position to resume after a break.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Table
{
  class TableRowCollection : List<TableRow>
  {
    public TableRowCollection()
    {
    }
  }
}
