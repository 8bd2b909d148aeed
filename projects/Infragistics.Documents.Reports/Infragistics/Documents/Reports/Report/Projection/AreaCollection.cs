/*
 * A plain typed list of Area objects with no added behavior.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Projection
{
    internal class AreaCollection : List<Area>
    {
    }
}
