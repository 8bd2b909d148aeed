/*
 * A list of Line items with no members beyond those of List<Line>.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	internal class LineCollection : List<Line>
	{
	}
}
