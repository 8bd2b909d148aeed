/*
 * A plain generic list of Target objects with no added members.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  class TargetCollection : List<Target>
  {
  }
}
