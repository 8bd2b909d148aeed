/*
 * An ISetType whose children are members directly, rather than tuples as in Tuples.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Members : ISetType
    {
        public Members(IEnumerable<Member> members)
        {
            Children = members;
        }

        public IEnumerable<Member> Children { get; private set; }
    }
}
