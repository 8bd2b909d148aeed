/*
 * Collects filter definitions, one wrapper per accepted call, and turns them into MDX filter
 * elements through subclass hooks. AddFilterExpression asks the subclass for a wrapper. For each
 * accepted wrapper it records two things: the index of its parent hierarchy among the row or
 * column hierarchies, and the slot the caller wants it to fill. Subclasses later run
 * CreateFilterParts. That method reads the recorded index back through TryGetHierarchyIndex,
 * builds sets with GetBaseSetExpression and GetLevelExpressionForHierarchy, and places each result
 * with AddFilterPart. So AddFilterExpression calls must come before CreateFilterParts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    internal abstract class FiltersBuilder
    {
        /// <summary>
        /// Maps a hierarchy to its position in the row or column list. Only the first index
        /// recorded for a hierarchy is kept.
        /// </summary>
        private IDictionary<IHierarchy, int> _hierarchyIndexes;
        /// <summary>
        /// Maps an index in AllLevelFilters to the caller-supplied slot in the filterParts list.
        /// </summary>
        private IDictionary<int, int> _filterPosition;
        public ISupportFilters SupportFilters { get; private set; }
        public IList<FilterExpressionWrapper> AllLevelFilters { get; private set; } 
        public IList<IHierarchy> RowHierarhies { get; private set; }
        public IList<IHierarchy> ColumnHierarhies { get; private set; }

        protected FiltersBuilder(IList<IHierarchy> rowHierarchies, IList<IHierarchy> columnHierarchies, ISupportFilters supportFilters)
        {
            _hierarchyIndexes = new Dictionary<IHierarchy, int>();
            _filterPosition = new Dictionary<int, int>();
            this.AllLevelFilters = new List<FilterExpressionWrapper>();
            this.RowHierarhies = rowHierarchies;
            this.ColumnHierarhies = columnHierarchies;
            this.SupportFilters = supportFilters;
        }

        public bool VerifyHierarchy(IHierarchy hierarchy)
        {
            // Matches by UniqueName, so a different instance with the same name still counts as
            // present.
            return RowHierarhies.Where(h => h.UniqueName == hierarchy.UniqueName).Count() > 0
                    || ColumnHierarhies.Where(h => h.UniqueName == hierarchy.UniqueName).Count() > 0;
        }

        public abstract void CreateFilterParts(IList<IMdxElement> filterParts);

        public virtual bool AddFilterExpression(IEnumerable<IFilterExpression> filterExpressions, ILevel level, IMeasure measure, int levelFilterPosition)
        {
            // Subclasses return null for expression sets they do not handle, and nothing is
            // recorded for that call.
            var filterWrapper = this.CreateFilterWrapper(filterExpressions, level, measure);
            if (filterWrapper == null)
            {
                return false;
            }

            // The resolved index does not say whether it came from the row list or the column
            // list; the builders check both lists by name later.
            int hierarchyIndex = ResolveHierarchyIndex(level.ParentHierarchy);
            if (!_hierarchyIndexes.ContainsKey(level.ParentHierarchy))
            {
                _hierarchyIndexes.Add(level.ParentHierarchy, hierarchyIndex);
            }

            // Count is read before Add, so the key equals the index the wrapper is about to
            // occupy.
            _filterPosition[this.AllLevelFilters.Count] = levelFilterPosition;
            this.AllLevelFilters.Add(filterWrapper);
            return true;
        }

        public bool TryGetHierarchyIndex(IHierarchy hierarchy, out int index)
        {
            return _hierarchyIndexes.TryGetValue(hierarchy, out index);
        }

        protected abstract FilterExpressionWrapper CreateFilterWrapper(IEnumerable<IFilterExpression> filterExpression, ILevel level, IMeasure measure);

        protected int ResolveHierarchyIndex(IHierarchy hierarchy)
        {
            // IndexOf returns -1 when the hierarchy is absent, so the larger result wins. For
            // example, row index 2 and column index -1 give 2. A hierarchy found in neither list
            // gives -1.
            return Math.Max(this.RowHierarhies.IndexOf(hierarchy), this.ColumnHierarhies.IndexOf(hierarchy));
        }

        /// <summary>
        /// Nests CrossJoin calls over hierarchies 0..hierarchyIndex. For index 2 the result is
        /// CrossJoin(CrossJoin(E0, E1), E2), where each Ei comes from
        /// GetLevelExpressionForHierarchy.
        /// </summary>
        protected string GetBaseSetExpression(IList<IHierarchy> hierarchies, int hierarchyIndex, FilterExpressionWrapper filterWrapper)
        {
            var baseSetExpression = new StringBuilder();
            var currentHierarchy = hierarchies[0];
            string levelExpressionForHierarchy = this.GetLevelExpressionForHierarchy(filterWrapper, hierarchies, 0);
            baseSetExpression.Append(levelExpressionForHierarchy);
            // Compares references. When the filter sits on the first hierarchy, only that
            // hierarchy's level expression is returned.
            if (filterWrapper.Level.ParentHierarchy != currentHierarchy)
            {
                for (int i = 1; i <= hierarchyIndex; i++)
                {
                    // Each pass wraps everything built so far as the first CrossJoin argument and
                    // then appends the next hierarchy as the second.
                    baseSetExpression.Insert(0, "CrossJoin(");
                    baseSetExpression.Insert("CrossJoin(".Length, System.Environment.NewLine);
                    baseSetExpression.Append(",");
                    baseSetExpression.Append(System.Environment.NewLine);
                    currentHierarchy = hierarchies[i];
                    levelExpressionForHierarchy = this.GetLevelExpressionForHierarchy(filterWrapper, hierarchies, i);
                    baseSetExpression.Append(levelExpressionForHierarchy);
                    baseSetExpression.Append(")");
                }
            }

            return baseSetExpression.ToString();
        }

        ///<summary>
        ///Gets the position of the specified filter expression in the filters collection.
        ///<param name="levelFilterIndex">Index of the specified filter in the collection of all filter expressions.</param>
        ///</summary>  
        protected int GetLevelFilterPosition(int levelFilterIndex)
        {
            int position;
            if (_filterPosition.TryGetValue(levelFilterIndex, out position))
            {
                return position;
            }

            // -1 means no slot was recorded for this filter index.
            return -1;
        }

        protected void AddFilterPart(MdxConstantElement mdxElement, int filterIndex, IList<IMdxElement> filterParts)
        {
            int levelFilterPosition = GetLevelFilterPosition(filterIndex);
            // A filter with no recorded slot produces no output.
            if (levelFilterPosition > -1)
            {
                //if the position in the current filter list is outside the list - add empty elements
                for (int i = filterParts.Count; i < levelFilterPosition + 1; i++)
                {
                    // Pads with nulls so the indexed assignment below stays in range. For example,
                    // with Count 1 and slot 3, nulls are added at 1, 2 and 3, then slot 3 is
                    // overwritten.
                    filterParts.Add(null);
                }

                filterParts[levelFilterPosition] = mdxElement;
            }
        }

        /// <summary>
        /// Returns the member set that one hierarchy contributes to the CrossJoin base set.
        /// </summary>
        protected abstract string GetLevelExpressionForHierarchy(FilterExpressionWrapper filterWrapper, IList<IHierarchy> hierarchies, int hierarchyIndex);
    }
}
