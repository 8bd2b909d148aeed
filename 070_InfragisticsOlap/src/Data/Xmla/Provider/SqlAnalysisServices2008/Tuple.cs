/*
 * One Tuple element: the members it holds, one per Member child, in document order.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Tuple
    {
        public const string TagName = "Tuple";

        public Tuple(IEnumerable<Member> members)
        {
            this.Members = members;
        }

        public IEnumerable<Member> Members { get; private set; }
    }
}
