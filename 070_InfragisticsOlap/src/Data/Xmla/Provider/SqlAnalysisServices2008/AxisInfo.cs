/*
 * Describes an axis by name, together with the hierarchy descriptions on it, each listing its
 * property names and types.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class AxisInfo
    {
        public AxisInfo(string name, IEnumerable<HierarchyInfo> hierarchies)
        {
            Hierarchies = hierarchies;
            Name = name;
        }

        public IEnumerable<HierarchyInfo> Hierarchies { get; private set; }

        public string Name { get; private set; }
    }
}
