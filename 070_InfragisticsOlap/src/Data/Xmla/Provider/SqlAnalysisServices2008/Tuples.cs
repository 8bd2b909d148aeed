/*
 * An ISetType holding the tuples of one Tuples element; Deserializer produces one per Tuples child
 * of an Axis.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Tuples : ISetType
    {
        public const string TagName = "Tuples";

        public Tuples(IEnumerable<Tuple> tuples)
        {
            Children = tuples;
        }

        public IEnumerable<Tuple> Children { get; private set; }
    }
}
