/*
 * Pairs a list of saved filter expressions, created empty and never replaced, with the logical
 * operator and group type applied to them.
 */
using System.Collections.Generic;

namespace Infragistics.Olap
{
    internal class SavedFilterExpressionGroup
    {
        internal SavedFilterExpressionGroup()
        {
            this.Expressions = new List<SavedFilterExpressionBase>();
        }

        internal LogicalFilterExpressionGroupOperator Operator { get; set; }

        internal List<SavedFilterExpressionBase> Expressions { get; private set; }

        internal SavedFilterExpressionGroupType GroupType { get; set; }
    }
}
