/*
 * An ordered list of Line objects with no added behaviour.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.QuickText
{
    internal class LineCollection : List<Line>
    { }
}
