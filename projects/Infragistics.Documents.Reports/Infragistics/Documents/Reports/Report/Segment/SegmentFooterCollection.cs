/*
 * A named list of SegmentFooter objects; it adds no behavior to List<SegmentFooter>.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Segment
{
    internal class SegmentFooterCollection : List<SegmentFooter>
    {
        #region SegmentFooterCollection

        public SegmentFooterCollection()
        {
        }

        #endregion //SegmentFooterCollection
    }
}
