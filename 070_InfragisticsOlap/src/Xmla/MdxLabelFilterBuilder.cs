/*
 * Builds MDX label filters. It accepts any expression set that contains at least one
 * LabelConditionExpression. For each accepted wrapper whose hierarchy is found on the row or
 * column axis, CreateFilterParts emits a "Filter(...)" constant at that filter's recorded slot.
 * The set and conditions come entirely from the wrapper's own expression, not from
 * GetBaseSetExpression. That is why the level-expression hook is not supported here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    internal class MdxLabelFilterBuilder : FiltersBuilder
    {
        public MdxLabelFilterBuilder(IList<IHierarchy> rowHierarchies, IList<IHierarchy> columnHierarchies, ISupportFilters supportFilters)
            : base(rowHierarchies, columnHierarchies, supportFilters)
        {
        }

        public override void CreateFilterParts(IList<IMdxElement> filterParts)
        {
            // The first pass renders each wrapper once, keyed by the wrapper; Dictionary.Add
            // throws if the same key appears twice.
            var validFilters = new Dictionary<MdxLabelFilterWrapper, string>();
            for (int i = 0; i < this.AllLevelFilters.Count; i++)
            {
                var labelFiliterPart = this.AllLevelFilters[i] as MdxLabelFilterWrapper;
                if (labelFiliterPart != null)
                {
                    string labelFilterMdx = labelFiliterPart.GetMdxExpression();
                    validFilters.Add(labelFiliterPart, labelFilterMdx);
                }
            }

            // With no label wrappers, filterParts is left unchanged.
            if (validFilters.Count == 0)
            {
                return;
            }

            for (int i = 0; i < this.AllLevelFilters.Count; i++)
            {
                var labelFilterWrapper = this.AllLevelFilters[i] as MdxLabelFilterWrapper;
                int hierarchyIndex;
                if (labelFilterWrapper != null && TryGetHierarchyIndex(labelFilterWrapper.Level.ParentHierarchy, out hierarchyIndex))
                {
                    IList<IHierarchy> hierarchies = null;
                    // The stored index does not say which axis it came from. So the row list is
                    // tried first, with a bounds check and a name match at that index, then the
                    // column list.
                    if (hierarchyIndex < this.RowHierarhies.Count && this.RowHierarhies[hierarchyIndex].UniqueName == labelFilterWrapper.Level.ParentHierarchy.UniqueName)
                    {
                        hierarchies = this.RowHierarhies;
                    }

                    if (hierarchies == null)
                    {
                        if (this.ColumnHierarhies[hierarchyIndex].UniqueName == labelFilterWrapper.Level.ParentHierarchy.UniqueName)
                        {
                            hierarchies = this.ColumnHierarhies;
                        }
                    }

                    // If neither axis has a name match at that index, no part is emitted for this
                    // filter.
                    if (hierarchies != null)
                    {
                        var filterMdx = new StringBuilder();
                        // Example output: "Filter", "(", the wrapper text "[L].MEMBERS, (cond)",
                        // then ")", each on its own line.
                        filterMdx.Append("Filter" + System.Environment.NewLine);
                        filterMdx.Append("(" + System.Environment.NewLine);
                        var validFilterExpression = validFilters[labelFilterWrapper];
                        filterMdx.Append(validFilterExpression);
                        filterMdx.Append(")" + System.Environment.NewLine);
                        var constantElement = new MdxConstantElement(filterMdx.ToString());
                        // i is the AllLevelFilters index, which AddFilterPart maps to the caller's
                        // slot.
                        this.AddFilterPart(constantElement, i, filterParts);
                    }
                }
            }
        }

        protected override FilterExpressionWrapper CreateFilterWrapper(IEnumerable<IFilterExpression> filterExpressions, ILevel level, IMeasure measure)
        {
            // Tests the runtime type, so subclasses count. The whole set goes to the wrapper,
            // whose rendering keeps only the label conditions.
            if (filterExpressions.Any(e => typeof(LabelConditionExpression).IsAssignableFrom(e.GetType())))
            {
                return new MdxLabelFilterWrapper(filterExpressions, level);
            }

            return null;
        }

        protected override string GetLevelExpressionForHierarchy(FilterExpressionWrapper filterWrapper, IList<IHierarchy> hierarchies, int hierarchyIndex)
        {
            throw new NotSupportedException();
        }
    }
}
