/*
 * Wraps a sequence of axis descriptions, each naming an axis and the hierarchies it carries.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class AxesInfo
    {
        public AxesInfo(IEnumerable<AxisInfo> axes)
        {
            this.Axes = axes;
        }

        public IEnumerable<AxisInfo> Axes { get; private set; }
    }
}
