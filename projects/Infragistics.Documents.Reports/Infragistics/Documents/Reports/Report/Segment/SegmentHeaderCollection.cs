/*
 * A named list of SegmentHeader objects; it adds no behavior to List<SegmentHeader>.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Segment
{
    internal class SegmentHeaderCollection : List<SegmentHeader>
    {
        #region SegmentHeaderCollection

        public SegmentHeaderCollection()
        {
        }

        #endregion //SegmentHeaderCollection
    }
}
