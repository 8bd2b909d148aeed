/*
 * A plain generic list of TextPattern objects with no added members.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Text
{
  class TextPatternCollection : List<TextPattern>
  {
  }
}
