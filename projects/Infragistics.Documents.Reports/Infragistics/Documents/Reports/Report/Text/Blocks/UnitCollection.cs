/*
 * A list of Unit items with no members beyond those of List<Unit>.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	internal class UnitCollection : List<Unit>
	{
	}
}
