/*
 * Builds the slicer axis for XMLA queries and attaches extra filter elements to it. CreateAxis
 * lets the base class build the axis. A nested AdvancedFilterBuilder then reads the filter
 * expressions of the data source and groups them by expression type, level and filter group. It
 * hands each group to a top-value, value or label builder that accepts the group's hierarchy, then
 * collects the MDX elements those builders emit. The elements are stored on the axis only when it
 * implements IMdxExtendedFilterInfo. MdxQueryBuilder.GetExtendedFilterInfoFromClause later wraps
 * the FROM clause in one nested subselect per element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents an <see cref="IMdxAxis"/> provider for the slicer axis.
    /// </summary>
    public class MdxSlicerAxisProvider : MdxSlicerAxisProviderBase
    {
        /// <summary>
        /// Works on the state and filters provider given to its constructor. GetFilterParts runs in
        /// three steps: group the expressions, feed the groups to builders, collect the output.
        /// </summary>
        private class AdvancedFilterBuilder
        {
            #region Local members

            /// <summary>
            /// Snapshot of the rows and columns used to find filtered hierarchies.
            /// </summary>
            DataSourceBase.DataSourceState _dataSourceState;
            /// <summary>
            /// Builders in creation order (top value, value, label); step 3 of GetFilterParts emits
            /// their elements in this same order.
            /// </summary>
            IList<FiltersBuilder> _builders;

            #endregion // Local members

            #region Properties

            private ISupportFilters FiltersProvider { get; set; }

            #endregion // Properties

            #region Constructor

            /// <summary>
            /// The hierarchy lists hold the Hierarchy of every row or column item that is an
            /// IFilterViewModel. Other items are ignored.
            /// </summary>
            public AdvancedFilterBuilder(DataSourceBase.DataSourceState dataSourceState, ISupportFilters filtersProvider)
            {
                _builders = new List<FiltersBuilder>();
                // get all of the row hierarchy names
                IList<IHierarchy> rowHierarchies =
                (from fvm in
                        (from f in dataSourceState.Rows
                         where f is IFilterViewModel
                         select (IFilterViewModel)f)
                 select fvm.Hierarchy).ToList();
                // get all of the column hierarchy names
                IList<IHierarchy> columnHierarchies =
                    (from fvm in
                         (from f in dataSourceState.Columns
                          where f is IFilterViewModel
                          select (IFilterViewModel)f)
                     select fvm.Hierarchy).ToList();

                // A builder is created only for condition kinds the provider supports. When, say,
                // no label conditions are supported, label groups find no builder and are dropped.
                if (filtersProvider.SupportedTopValueConditions.Count() > 0)
                    _builders.Add(new MdxTopValueFiltersBuilder(rowHierarchies, columnHierarchies, filtersProvider));
                if (filtersProvider.SupportedValueConditions.Count() > 0)
                    _builders.Add(new MdxValueFiltersBuilder(rowHierarchies, columnHierarchies, filtersProvider));
                if (filtersProvider.SupportedLabelConditions.Count() > 0)
                    _builders.Add(new MdxLabelFilterBuilder(rowHierarchies, columnHierarchies, filtersProvider));

                _dataSourceState = dataSourceState;
                FiltersProvider = filtersProvider;
            }

            #endregion // Constructor

            #region Private methods

            /// <summary>
            /// Returns the first builder of type T whose VerifyHierarchy accepts the hierarchy, or
            /// null when none does. The caller then skips the group.
            /// </summary>
            private T GetBuilderForHierarchy<T>(IHierarchy hierarchy) where T : FiltersBuilder
            {
                foreach (var filtersBuilder in _builders.OfType<T>())
                {
                    if (filtersBuilder.VerifyHierarchy(hierarchy))
                    {
                        return filtersBuilder;
                    }
                }
                return default(T);
            }

            #endregion // Private methods

            #region Public methods

            /// <summary>
            /// Returns null when the provider has no expressions. Otherwise it returns a list,
            /// which may be empty.
            /// </summary>
            public IList<IMdxElement> GetFilterParts()
            {
                if (FiltersProvider.FilterExpressions == null)
                    return null;

                List<IFilterViewModel> allFilters = new List<IFilterViewModel>();
                if (_dataSourceState.Rows != null)
                {
                    allFilters.AddRange(_dataSourceState.Rows.OfType<IFilterViewModel>());
                }
                if (_dataSourceState.Columns != null)
                {
                    allFilters.AddRange(_dataSourceState.Columns.OfType<IFilterViewModel>());
                }

                // Becomes true when any filtered row or column hierarchy has no AllMember and at
                // most one level. When true, step 1 creates no value-condition groups, so value
                // and top-value expressions contribute nothing.
                bool hasAllMembers = false;
                var filtersWithoutAllMembers = allFilters.Select(vm => vm.Hierarchy)
                    .Where(h => h.AllMember == null && h.Levels.Count <= 1);
                if (filtersWithoutAllMembers.Any())
                {
                    hasAllMembers = true;
                }

                IList<FilterExpressionsGroupBase> filterExpressionsGroups = new List<FilterExpressionsGroupBase>();

                // 1) group all exressions per hierarchy
                foreach (IFilterExpression filterExpression in FiltersProvider.FilterExpressions)
                {
                    Type expressionType = filterExpression.GetType();

                    // Groups by exact runtime type, by level compared with ==, and by filter
                    // group. Example: two ValueConditionExpressions on the same level and group
                    // share one group of two expressions, while a TopValueConditionExpression on
                    // that level gets a separate group.
                    FilterExpressionsGroupBase filterExpressionsGroup = filterExpressionsGroups.FirstOrDefault(eg =>
                            eg.ExpressionsType == expressionType
                            && eg.Level == filterExpression.Level
                            && eg.FilterExpressionGroup == filterExpression.Group
                    );

                    if (filterExpressionsGroup == null)
                    {
                        // The group takes the measure of the first expression that creates it.
                        // Later expressions that join the group do not change that measure.
                        if (typeof(ValueConditionExpressionBase).IsAssignableFrom(expressionType) && !hasAllMembers)
                        {
                            ValueConditionExpressionBase vce = (ValueConditionExpressionBase)filterExpression;
                            filterExpressionsGroup = new FilterExpressionsGroup<IMeasure>(filterExpression.Level, vce.Measure, filterExpression.Group, expressionType);
                        }

                        // A label group carries the parent hierarchy of the expression's level.
                        // The builder for the group is later looked up by that hierarchy.
                        if (typeof(LabelConditionExpression).IsAssignableFrom(expressionType))
                        {
                            LabelConditionExpression lce = (LabelConditionExpression)filterExpression;
                            filterExpressionsGroup = new FilterExpressionsGroup<IHierarchy>(filterExpression.Level, lce.Level.ParentHierarchy, filterExpression.Group, expressionType);
                        }

                        // Expressions that match neither branch leave the group null and are not
                        // collected.
                        if (filterExpressionsGroup != null)
                        {
                            filterExpressionsGroups.Add(filterExpressionsGroup);
                        }
                    }

                    if (filterExpressionsGroup != null)
                    {
                        filterExpressionsGroup.FilterExpressions.Add(filterExpression);
                    }
                }

                // 2) add all filters in one filter statement
                int counter = 0;
                // counter is the running index passed to builders. It grows only when a builder
                // accepts a group. Example: group A is accepted with index 0, B is rejected, and C
                // is accepted with index 1.
                foreach (FilterExpressionsGroupBase filterExpressionsGroup in filterExpressionsGroups)
                {
                    if (typeof(ValueConditionExpressionBase).IsAssignableFrom(filterExpressionsGroup.ExpressionsType))
                    {
                        FilterExpressionsGroup<IMeasure> measureFilterExpressionsGroup = (FilterExpressionsGroup<IMeasure>)filterExpressionsGroup;
                        
                        FiltersBuilder builder = null;
                        // Only the exact types TopValueConditionExpression and
                        // ValueConditionExpression select a builder. Any other
                        // ValueConditionExpressionBase subtype leaves builder null, and its group
                        // is skipped.
                        if (filterExpressionsGroup.ExpressionsType == typeof(TopValueConditionExpression))
                        {
                            builder = GetBuilderForHierarchy<MdxTopValueFiltersBuilder>(filterExpressionsGroup.Level.ParentHierarchy);
                        }
                        if (filterExpressionsGroup.ExpressionsType == typeof(ValueConditionExpression))
                        {
                            builder = GetBuilderForHierarchy<MdxValueFiltersBuilder>(filterExpressionsGroup.Level.ParentHierarchy);
                        }

                        if (builder != null)
                        {
                            if (builder.AddFilterExpression(filterExpressionsGroup.FilterExpressions, filterExpressionsGroup.Level, measureFilterExpressionsGroup.OlapElement, counter))
                            {
                                counter++;
                            } 
                        }
                    }
                    // Label groups are handled only when their type is exactly
                    // LabelConditionExpression. No measure is passed to the builder.
                    if (typeof(LabelConditionExpression).IsAssignableFrom(filterExpressionsGroup.ExpressionsType))
                    {
                        FilterExpressionsGroup<IHierarchy> hierarchFilterExpressionsGroup =
                            (FilterExpressionsGroup<IHierarchy>) filterExpressionsGroup;
                        if (filterExpressionsGroup.ExpressionsType == typeof (LabelConditionExpression))
                        {
                            FiltersBuilder builder = GetBuilderForHierarchy<MdxLabelFilterBuilder>(hierarchFilterExpressionsGroup.OlapElement);
                            if(builder != null)
                            {
                                if (builder.AddFilterExpression(filterExpressionsGroup.FilterExpressions, filterExpressionsGroup.Level, null, counter))
                                {
                                    counter++;
                                }
                            }
                        }
                    }
                }

                // 3) create the filter string
                {
                    // Every builder appends its elements to this one shared list, whether or not
                    // it received any group.
                    IList<IMdxElement> filters = new List<IMdxElement>();
                    foreach (FiltersBuilder filtersBuilder in _builders)
                    {
                        filtersBuilder.CreateFilterParts(filters);
                    }

                    return filters;
                }
            }

            #endregion // Public methods
        }

        /// <summary>
        /// Key and contents of one group: the level, the filter group, the runtime expression type
        /// and the expressions collected for that key.
        /// </summary>
        private class FilterExpressionsGroupBase
        {
            protected FilterExpressionsGroupBase(ILevel level, IFilterExpressionGroup filterExpressionGroup, Type expressionsType)
            {
                Level = level;
                FilterExpressionGroup = filterExpressionGroup;
                ExpressionsType = expressionsType;
                FilterExpressions = new List<IFilterExpression>();
            }

            public IFilterExpressionGroup FilterExpressionGroup { get; private set; }
            public Type ExpressionsType { get; private set; }
            public ILevel Level { get; private set; }
            public IList<IFilterExpression> FilterExpressions { get; private set; }
        }
        
        /// <summary>
        /// Adds the OLAP element the builder needs for the group: the measure for value groups, or
        /// the hierarchy for label groups.
        /// </summary>
        private class FilterExpressionsGroup<T> : FilterExpressionsGroupBase where T : IOlapElement
        {
            public FilterExpressionsGroup(ILevel level, T olapElement, IFilterExpressionGroup filterExpressionGroup, Type expressionsType)
                : base(level, filterExpressionGroup, expressionsType)
            {
                OlapElement = olapElement;
            }

            public T OlapElement { get; private set; }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxSlicerAxisProvider" /> with the specified parameters.
        /// </summary>
        public MdxSlicerAxisProvider(XmlaDataSource dataSourceBase,
            DataSourceBase.DataSourceState sourceState, MdxSlicerAxisSettings mdxSettings)
            : this(dataSourceBase, sourceState, mdxSettings, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxSlicerAxisProvider" /> with the specified parameters.
        /// </summary>
        public MdxSlicerAxisProvider(XmlaDataSource dataSourceBase,
            DataSourceBase.DataSourceState sourceState, MdxSlicerAxisSettings mdxSettings,
            IEnumerable<IPivotDataSlicer> slicers)
            : base(sourceState, mdxSettings, slicers)
        {
            this.DataSource = dataSourceBase;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets the datasource.
        /// </summary>
        public XmlaDataSource DataSource { get; private set; }

        #endregion // Properties

        #region Methods

        #region Overriden

        /// <summary>
        /// Creates and populates the axis for the specified axis index.
        /// </summary>
        /// <param name="axisIndex">The axis index for which to create an axis.</param>
        /// <returns>An <see cref="IMdxAxis"/> creates for the specified axis index.</returns>
        public override IMdxAxis CreateAxis(int axisIndex)
        {
            // The base axis is built first. A new AdvancedFilterBuilder reads the current
            // SourceState and DataSource on every call, so nothing is cached between axes.
            IMdxAxis mdxAxis = base.CreateAxis(axisIndex);

            AdvancedFilterBuilder advancedFilterBuilder = new AdvancedFilterBuilder(this.SourceState, this.DataSource);
            IList<IMdxElement> filterElements = advancedFilterBuilder.GetFilterParts();
            IMdxExtendedFilterInfo extendedFilterInfo = mdxAxis as IMdxExtendedFilterInfo;
            // If the axis does not implement IMdxExtendedFilterInfo, the computed elements are
            // discarded. A null result is passed through, and the FROM-clause builder treats null
            // like an empty list.
            if (extendedFilterInfo != null)
            {
                extendedFilterInfo.FilterElements = filterElements;
            }

            return mdxAxis;
        }

        #endregion // Overriden

        #endregion // Methods
    }
}
