/*
 * A plain generic list of ReportTarget objects; Entry keeps its targets in one.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Targets
{
  class ReportTargetCollection : List<ReportTarget>
  {
  }
}
