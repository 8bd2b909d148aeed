/*
 * Builds MDX top-value filters. Every call gets a wrapper, built with the filter's hierarchy
 * index. CreateFilterParts emits "Generate(<base set> AS <FilterSetName>, <wrapper expression>)"
 * at each filter's recorded slot. The base set comes from GetBaseSetExpression over the matching
 * axis. On the filtered hierarchy it takes the level at Depth - 1 from Levels; on each earlier
 * hierarchy it takes the bottom visible level reported by SupportFilters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    internal class MdxTopValueFiltersBuilder : FiltersBuilder
    {
        public MdxTopValueFiltersBuilder(IList<IHierarchy> rowHierarchies, IList<IHierarchy> columnHierarchies, ISupportFilters supportFilters)
            : base(rowHierarchies, columnHierarchies, supportFilters)
        {
        }

        public override void CreateFilterParts(IList<IMdxElement> filterParts)
        {
            // The first pass renders each top-value wrapper once, keyed by the wrapper.
            var validFilters = new Dictionary<MdxTopValueFilterWrapper, string>();
            for (int i = 0; i < this.AllLevelFilters.Count; i++)
            {
                var topFilterPart = this.AllLevelFilters[i] as MdxTopValueFilterWrapper;
                if (topFilterPart != null)
                {
                    string topFilterMdx = topFilterPart.GetMdxExpression();
                    validFilters.Add(topFilterPart, topFilterMdx);
                }
            }

            // With no top-value wrappers, filterParts is left unchanged.
            if (validFilters.Count == 0)
            {
                return;
            }

            for (int i = 0; i < this.AllLevelFilters.Count; i++)
            {
                var valueFilterWrapper = this.AllLevelFilters[i] as MdxTopValueFilterWrapper;
                int hierarchyIndex;
                if (valueFilterWrapper != null && TryGetHierarchyIndex(valueFilterWrapper.Level.ParentHierarchy, out hierarchyIndex))
                {
                    IList<IHierarchy> hierarchies = null;
                    // The stored index does not say which axis it came from, so the row list is
                    // tried first by bounds and name, then the column list.
                    if (hierarchyIndex < this.RowHierarhies.Count && this.RowHierarhies[hierarchyIndex].UniqueName == valueFilterWrapper.Level.ParentHierarchy.UniqueName)
                    {
                        hierarchies = this.RowHierarhies;
                    }

                    if (hierarchies == null)
                    {
                        if (this.ColumnHierarhies[hierarchyIndex].UniqueName == valueFilterWrapper.Level.ParentHierarchy.UniqueName)
                        {
                            hierarchies = this.ColumnHierarhies;
                        }
                    }

                    if (hierarchies != null)
                    {
                        var filterMdx = new StringBuilder();
                        filterMdx.Append("Generate" + System.Environment.NewLine);
                        filterMdx.Append("(" + System.Environment.NewLine);
                        // The base set covers the axis hierarchies 0 through hierarchyIndex,
                        // combined with CrossJoin.
                        var baseSet = this.GetBaseSetExpression(hierarchies, hierarchyIndex, valueFilterWrapper);
                        filterMdx.Append(baseSet + System.Environment.NewLine);
                        // The base set is named with the wrapper's FilterSetName, followed by a
                        // comma and the wrapper's expression as the second Generate argument.
                        filterMdx.Append(System.Environment.NewLine + "AS " + valueFilterWrapper.FilterSetName);
                        filterMdx.Append("," + validFilters[valueFilterWrapper]);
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
            int hierarchyIndex = this.ResolveHierarchyIndex(level.ParentHierarchy);
            // There is no type check here. Unlike the label and value builders, this never returns
            // null, so every AddFilterExpression call is recorded.
            return new MdxTopValueFilterWrapper(filterExpressions, level, measure, hierarchyIndex);
        }

        protected override string GetLevelExpressionForHierarchy(FilterExpressionWrapper filterWrapper, IList<IHierarchy> hierarchies, int hierarchyIndex)
        {
            ILevel level;
            var hierarchy = hierarchies[hierarchyIndex];
            // Compares references. The filtered hierarchy uses a level chosen by depth, and any
            // other hierarchy uses its bottom visible level.
            if (hierarchy == filterWrapper.Level.ParentHierarchy)
            {
                // Picks the level one before Depth in the Levels list; a filter level with Depth 3
                // uses Levels[2].
                var getLevel = hierarchy.Levels[filterWrapper.Level.Depth - 1];
                level = getLevel;
            }
            else
            {
                hierarchy = hierarchies[hierarchyIndex];
                level = this.SupportFilters.GetMostBottomVisibleLevelForHierarchy(hierarchy);
            }

            // Produces, for example, "Hierarchize([Date].[Year].MEMBERS)".
            return "Hierarchize(" + level.UniqueName + ".MEMBERS)";
        }
    }
}
