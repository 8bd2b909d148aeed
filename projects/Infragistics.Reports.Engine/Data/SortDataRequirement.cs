/*
 * One sort key for a data request: the expression to order by and whether it sorts descending.
 */
#region using
using Infragistics.Reports.Expressions;
#endregion using

namespace Infragistics.Reports.Engine.Data
{
    internal class SortDataRequirement : ISortDataRequirement
    {
        public Expression Expression { get; set; }
        public bool IsDesc { get; set; }
    }
}
