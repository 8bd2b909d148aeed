/*
 * A plain generic list of Style objects with no added members.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Text
{
  class StyleCollection : List<Style>
  {
  }
}
