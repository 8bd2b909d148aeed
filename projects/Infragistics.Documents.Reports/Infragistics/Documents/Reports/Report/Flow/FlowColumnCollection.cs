/*
 * Plain list of flow columns with no added behavior.
 */
using System.Collections.Generic;



namespace Infragistics.Documents.Reports.Report.Flow
{
	internal class FlowColumnCollection
	:	List<FlowColumn>
	{
		public
		FlowColumnCollection()
		:	base()
		{
		}
	}
}
