/*
 * Contract for a filter-capable source: it lists the label, date, value and top-value conditions
 * it accepts, holds a settable sequence of filter expressions, and returns a level for a given
 * hierarchy.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data
{
    public interface ISupportFilters
    {
        IEnumerable<LabelFilterCondition> SupportedLabelConditions { get; }
        IEnumerable<DateFilterConditions> SupportedDateConditions { get; }
        IEnumerable<ValueFilterCondition> SupportedValueConditions { get; }
        IEnumerable<TopValueFilterCondition> SupportedTopValueConditions { get; }

        IEnumerable<IFilterExpression> FilterExpressions { get; set; }
        ILevel GetMostBottomVisibleLevelForHierarchy(IHierarchy hierarchy);
    }
}
