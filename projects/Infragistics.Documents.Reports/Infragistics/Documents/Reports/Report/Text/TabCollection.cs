/*
 * A plain generic list of Tab objects with no added members.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Text
{
  class TabCollection : List<Tab>
  {
  }
}
