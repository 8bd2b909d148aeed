/*
 * A plain list type for stationeries, adding no members.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Section
    {
    class StationeryCollection : List<Stationery>
        {
        }
    }
