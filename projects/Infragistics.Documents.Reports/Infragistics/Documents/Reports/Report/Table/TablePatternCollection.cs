/*
 * A plain generic list of TablePattern objects with no added members.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Table
{
  class TablePatternCollection : List<TablePattern>
  {
  }
}
