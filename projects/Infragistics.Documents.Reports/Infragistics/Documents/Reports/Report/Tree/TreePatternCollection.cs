/*
 * A plain generic list of TreePattern objects with no added members.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Tree
{
  class TreePatternCollection : List<TreePattern>
  {
  }
}
