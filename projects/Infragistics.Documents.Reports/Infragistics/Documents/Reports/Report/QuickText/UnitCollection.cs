/*
 * An ordered list of Unit values, used as the contents of a Line.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.QuickText
{
    internal class UnitCollection : List<Unit>
    { }
}
