/*
 * A list of FlowPattern items that adds nothing beyond the behavior of List<FlowPattern>.
 */
using System.Collections.Generic;
using System.Windows;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Flow
{
	internal class FlowPatternCollection : System.Collections.Generic.List<FlowPattern>
	{
		public FlowPatternCollection()
		{
		}
	}
}
