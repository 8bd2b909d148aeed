/*
 * Builds MDX value filters. A wrapper is created only when the expression set contains a
 * ValueConditionExpression. CreateFilterParts emits "Filter(<base set>, <condition>)" at each
 * filter's recorded slot. The base set comes from GetBaseSetExpression: CrossJoin over
 * hierarchized member sets of the axis hierarchies up to the filtered one. The filtered hierarchy
 * contributes the filter's own level, and each earlier hierarchy contributes its bottom visible
 * level. When no such level exists, the build throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    internal class MdxValueFiltersBuilder : FiltersBuilder
    {
        public MdxValueFiltersBuilder(IList<IHierarchy> rowHierarchies, IList<IHierarchy> columnHierarchies, ISupportFilters supportFilters)
            : base(rowHierarchies, columnHierarchies, supportFilters)
        {
        }

        public override void CreateFilterParts(IList<IMdxElement> filterParts)
        {
            // The first pass renders each value wrapper once, keyed by the wrapper; Dictionary.Add
            // throws on a repeated key.
            var validFilters = new Dictionary<MdxValueFilterWrapper, string>();
            for (int i = 0; i < this.AllLevelFilters.Count; i++)
            {
                var valueFilterWrapper = this.AllLevelFilters[i] as MdxValueFilterWrapper;
                if (valueFilterWrapper != null)
                {
                    string valueFilterMdx = valueFilterWrapper.GetMdxExpression();
                    validFilters.Add(valueFilterWrapper, valueFilterMdx);
                }
            }

            // With no value wrappers, filterParts is left unchanged.
            if (validFilters.Count == 0)
            {
                return;
            }

            for (int i = 0; i < this.AllLevelFilters.Count; i++)
            {
                var valueFilterWrapper = this.AllLevelFilters[i] as MdxValueFilterWrapper;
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

                    // If neither axis matches by name at that index, no part is emitted.
                    if (hierarchies != null)
                    {
                        var filterMdx = new StringBuilder();
                        filterMdx.Append("Filter" + System.Environment.NewLine);
                        filterMdx.Append("(" + System.Environment.NewLine);
                        // The base set covers the axis hierarchies 0 through hierarchyIndex,
                        // combined with CrossJoin.
                        var baseSet = this.GetBaseSetExpression(hierarchies, hierarchyIndex, valueFilterWrapper);
                        filterMdx.Append(baseSet + System.Environment.NewLine);
                        var validFilterExpression = validFilters[valueFilterWrapper];
                        // The result looks like "Filter", "(", the base set, ",[Measures].[Sales]
                        // > 100", then ")", with line breaks between them.
                        filterMdx.Append("," + validFilterExpression);
                        filterMdx.Append(")" + System.Environment.NewLine);
                        var constantElement = new MdxConstantElement(filterMdx.ToString());
                        this.AddFilterPart(constantElement, i, filterParts);
                    }
                }
            }
        }

        protected override string GetLevelExpressionForHierarchy(FilterExpressionWrapper filterWrapper, IList<IHierarchy> hierarchies, int hierarchyIndex)
        {
            var hierarchy = hierarchies[hierarchyIndex];
            // Compares references. Only the filtered hierarchy uses the filter's own level.
            if (hierarchy == filterWrapper.Level.ParentHierarchy)
            {
                return "Hierarchize(" + filterWrapper.Level.UniqueName + ".MEMBERS)";
            }

            hierarchy = hierarchies[hierarchyIndex];
            // Each earlier hierarchy in the CrossJoin contributes its lowest visible level.
            ILevel getLevel = this.SupportFilters.GetMostBottomVisibleLevelForHierarchy(hierarchy);
            if (getLevel != null)
            {
                return "Hierarchize(" + getLevel.UniqueName + ".MEMBERS)";
            }

            // Throws when SupportFilters reports no visible level, and the message names the
            // hierarchy and level captions.
            throw new InvalidOperationException(string.Format("Cannot create value filter for hierarchy {0} and level {1}", hierarchy.Caption, filterWrapper.Level.Caption));
        }

        protected override FilterExpressionWrapper CreateFilterWrapper(IEnumerable<IFilterExpression> filterExpressions, ILevel level, IMeasure measure)
        {
            // Tests the runtime type, so subclasses count. Sets without any value condition yield
            // null, and AddFilterExpression then records nothing.
            if (filterExpressions.Any(e => typeof(ValueConditionExpression).IsAssignableFrom(e.GetType())))
            {
                return new MdxValueFilterWrapper(filterExpressions, level, measure);
            }

            return null;
        }
    }
}
