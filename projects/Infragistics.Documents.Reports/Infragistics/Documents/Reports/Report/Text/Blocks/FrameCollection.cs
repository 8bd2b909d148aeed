/*
 * A plain list of frames inside a text block.
 */
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Text.Blocks;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	internal class FrameCollection : List<Frame>
	{
		public FrameCollection()
		{
		}
	}
}
