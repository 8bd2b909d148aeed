/*
 * An ordered list of XpsPage objects that adds no members of its own.
 */
using System.Collections.Generic;
using Infragistics.Documents.Reports;

namespace Infragistics.Documents.Reports.XPS
{
	internal class XpsPageCollection : List<XpsPage>
	{
		public XpsPageCollection() { }
	}
}
