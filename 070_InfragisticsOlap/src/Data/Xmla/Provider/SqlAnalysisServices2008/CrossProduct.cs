/*
 * An ISetType that holds other set types, so set types can nest inside one another as a tree.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class CrossProduct : ISetType
    {
        public CrossProduct(IEnumerable<ISetType> setTypes)
        {
            SetTypes = setTypes;
        }

        public IEnumerable<ISetType> SetTypes { get; private set; }
    }
}
