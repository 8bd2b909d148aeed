/*
 * An ISetType that holds several nested set types, shaped like CrossProduct but kept as a separate
 * type.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Union : ISetType
    {
        public Union(IEnumerable<ISetType> setTypes)
        {
            SetTypes = setTypes;
        }

        public IEnumerable<ISetType> SetTypes { get; private set; }
    }
}
