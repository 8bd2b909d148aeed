/*
 * Holds Heading objects as a plain generic list with nothing added.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Headings
{
  class HeadingCollection : List<Heading>
  {
  }
}
