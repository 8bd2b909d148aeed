/*
 * A plain list of table-of-contents entries, kept in the order they are added.
 */
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.TOC;

namespace Infragistics.Documents.Reports.Report.TOC
{
	internal class ItemCollection : List<Item>
	{
		public ItemCollection()
		{
		}
	}
}
