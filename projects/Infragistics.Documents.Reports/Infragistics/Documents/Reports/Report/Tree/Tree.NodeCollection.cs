/*
 * A plain list of child nodes, kept in the order AddNode appends them.
 */
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.Tree
{
	internal class NodeCollection : List<Node>
	{
		public NodeCollection()
		{
		}
	}
}
