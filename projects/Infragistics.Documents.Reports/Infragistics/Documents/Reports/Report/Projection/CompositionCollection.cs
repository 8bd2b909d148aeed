/*
 * A plain typed list of Composition objects; each ProjectionPage keeps one.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Projection
{
    internal class CompositionCollection : List<Composition>
    {
    }
}
