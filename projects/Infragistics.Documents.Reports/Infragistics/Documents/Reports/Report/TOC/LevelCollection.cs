/*
 * A plain list of table-of-contents levels, appended to by AddLevel.
 */
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.TOC;

namespace Infragistics.Documents.Reports.Report.TOC
{
	internal class LevelCollection : List<Level>
	{
		public LevelCollection()
		{
		}
	}
}
