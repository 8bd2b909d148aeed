using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel.Channels;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;

using Infragistics;
using Infragistics.Olap;
using Infragistics.Olap.Data;







namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// A cache of calculated members. The cache's purpose is to avoid adding duplicate calculated members to the MDX query.
    /// </summary>
    public class MdxCalculatedMembersCache
    {
        /// <summary>
        /// Lookup by unique name is a linear scan over this list, so CheckCacheMember and AddMember
        /// cost grows with the number of calculated members.
        /// </summary>
        private IList<string> _registeredMembers = new List<string>();
        private IDictionary<string, string> _memberExpression = new Dictionary<string, string>();

        /// <summary>
        /// Adds the calculated member with its expression and alias to the cache.
        /// </summary>
        /// <param name="uniqueName">The unique name of the calculated member.</param>
        /// <param name="queryAlias">The alias for this calculated member that is used in the query.</param>
        /// <param name="expression">The expression of the calculated member.</param>
        public virtual void AddMember(string uniqueName, string queryAlias, string expression)
        {
            // The unique-name list and the alias dictionary are deduplicated separately. A member
            // can therefore be registered by name while its expression is stored under a different
            // alias, or not stored at all if that alias was already taken.
            if (!_registeredMembers.Contains(uniqueName))
            {
                _registeredMembers.Add(uniqueName);
            }

            // Deduplication is by alias, independent of the unique-name list above. A second call
            // with the same alias keeps the first expression and silently drops the new one, even
            // if the unique name differs.
            if (!_memberExpression.ContainsKey(queryAlias))
            {
                _memberExpression.Add(queryAlias, expression);
            }
        }

        /// <summary>
        /// Gets the collection of calculated members with their expressions and their query aliases
        /// using the MDX WITH MEMBER ... AS ... syntax.
        /// </summary>
        public static string GetCalculatedMembers(MdxCalculatedMembersCache calculatedMembersCache)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> memberAliasExpressionPair in calculatedMembersCache.GetMemberAliasExpressionPairs())
            {
                AddCalculatedMemberWithClause(stringBuilder, memberAliasExpressionPair.Key, memberAliasExpressionPair.Value);
            }

            return stringBuilder.ToString();
        }

        private static void AddCalculatedMemberWithClause(StringBuilder stringBuilder, string alias, string expression)
        {
            // Each member is emitted as "MEMBER alias AS", followed by a newline, the expression
            // and another newline. The leading WITH keyword is not written here, so the caller
            // must prefix it. For an empty cache the result is an empty string.
            stringBuilder.Append("MEMBER " + alias + " AS" + Environment.NewLine);
            stringBuilder.Append(expression);
            stringBuilder.Append(Environment.NewLine);
        }

        /// <summary>
        /// Gets the iterator for all members in the cache.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<string, string>> GetMemberAliasExpressionPairs()
        {
            // Iterates the alias-to-expression dictionary, so the order of the WITH clause follows
            // the dictionary's enumeration order. A caller must not add members while iterating,
            // because the underlying enumerator is live and the dictionary would throw on the next
            // MoveNext.
            IEnumerator<KeyValuePair<string, string>> enumerator = _memberExpression.GetEnumerator();

            while (enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }
        }

        /// <summary>
        /// Determines whether a member exists in this instance of <see cref="MdxCalculatedMembersCache"/>.
        /// </summary>
        /// <param name="uniqueName">The unique name of the calculated member</param>
        public bool CheckCacheMember(string uniqueName)
        {
            return _registeredMembers.Contains(uniqueName);
        }
    }
}

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Creates a cache of calculated members.
    /// </summary>
    public class MdxCalculatedMembersCacheProvider : IMdxCalculatedMembersCacheProvider
    {
        private MdxCalculatedMembersCache _membersCache;

        /// <summary>
        /// Creates an instance of the <see cref="MdxCalculatedMembersCacheProvider"/> using the provided collections of <see cref="IAreaItemViewModel"/>.
        /// </summary>
        /// <param name="columns">The collection of <see cref="IAreaItemViewModel"/>s that are in the columns area.</param>
        /// <param name="rows">The collection of <see cref="IAreaItemViewModel"/>s that are in the rows area.</param>
        /// <param name="filters">The collection of <see cref="IAreaItemViewModel"/>s that are in the filters area.</param>
        /// <param name="measures">The collection of <see cref="IAreaItemViewModel"/>s that are in the measures area.</param>
        public MdxCalculatedMembersCacheProvider(IList<IAreaItemViewModel> columns, IList<IAreaItemViewModel> rows, IList<IAreaItemViewModel> filters, IList<IAreaItemViewModel> measures)
        {
            _membersCache = MdxCalculatedMembersCacheBuilder.CreateCalculatedMembersCache(columns, rows, filters, measures);    
        }

        /// <summary>
        /// Gets the calculated members cache.
        /// </summary>
        public MdxCalculatedMembersCache GetCalculatedMembersCache()
        {
            return _membersCache;
        }

        private static class MdxCalculatedMembersCacheBuilder
        {
            /// <summary>
            /// Creates a new instance of the class <see cref="MdxCalculatedMembersCache"/> based on OLAP elements in the provided
            /// <see cref="IAreaItemViewModel"/> collections.
            /// </summary>
            /// <param name="columns">The column area items.</param>
            /// <param name="rows">The row area items.</param>
            /// <param name="filters">The filter area items.</param>
            /// <param name="measures">The measure area items.</param>
            public static MdxCalculatedMembersCache CreateCalculatedMembersCache(
                IList<IAreaItemViewModel> columns, IList<IAreaItemViewModel> rows, IList<IAreaItemViewModel> filters, IList<IAreaItemViewModel> measures)
            {
                MdxCalculatedMembersCache cache = new MdxCalculatedMembersCache();

                // Areas are scanned in the order columns, rows, filters, measures. When the same
                // alias appears in several areas, the first area's expression wins, because
                // AddMember keeps the first entry.
                ExtractCalculatedMembers(columns, cache);
                ExtractCalculatedMembers(rows, cache);
                ExtractCalculatedMembers(filters, cache);
                ExtractCalculatedMembers(measures, cache);

                return cache;
            }

            private static void ExtractCalculatedMembers(IList<IAreaItemViewModel> areaItemsCollection, MdxCalculatedMembersCache calculatedMembersCache)
            {
                foreach (IAreaItemViewModel itemVM in areaItemsCollection)
                {
                    // Only calculated items contribute to the cache. Regular members and measures
                    // are skipped.
                    ICalculatedItemViewModel ci = itemVM as ICalculatedItemViewModel;
                    if (ci != null)
                    {
                        ICalculatedOlapElement olapElement = ci.Member;
                        // The unique name doubles as the query alias, so two items referring to
                        // the same calculated element collapse into one WITH MEMBER entry.
                        calculatedMembersCache.AddMember(olapElement.UniqueName, olapElement.UniqueName, olapElement.Expression);
                    }
                }
            }
        }
    }
}


namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Base class for all MDX elements.
    /// </summary>
    public abstract class MdxElement : IMdxItemElement
    {
        #region Constructor

        protected MdxElement()
        {
            // Subclasses override this default. MdxSingleElement always sets Member or Calculated.
            ElementType = MdxElementType.UserDefined;
        }
        
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the <see cref="MdxElementType"/> of this MDX element.
        /// </summary>
        public MdxElementType ElementType { get; protected set; }

        /// <summary>
        /// Gets the MDX expression of the source item.
        /// </summary>
        public string SourceItemExpression { get; protected set; }

        /// <summary>
        /// Gets the MDX string expression of this element.
        /// </summary>
        public abstract string MdxExpression { get; }

        #endregion
        #region Public Methods

        /// <summary>
        /// This is a no-op by default, because the base element has no cached text to refresh.
        /// </summary>
        public virtual void RebuildExpression()
        {
            // do nothing here
        }
        #endregion
    }
}


namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a single <see cref="MdxElement"/>.
    /// </summary>
    public class MdxSingleElement : MdxElement
    {
        #region Constructor

        public MdxSingleElement(string elementExpression, string elementUniqueName, int memberDepth)
            : this(elementExpression, elementUniqueName, memberDepth, MdxElementType.Member)
        {
        }

        public MdxSingleElement(string elementExpression, string elementUniqueName, int memberDepth, MdxElementType elementType)
        {
            MemberDepth = memberDepth;

            // Only Member and Calculated are accepted, so a single element never carries the
            // Collection or UserDefined type set by the base constructor. Any other value throws
            // before the properties are assigned.
            switch (elementType)
            {
                case MdxElementType.Member:
                case MdxElementType.Calculated:
                    SourceItemExpression = elementExpression;
                    ElementUniqueName = elementUniqueName;
                    ElementType = elementType;
                    break;
                default:
                    throw new ArgumentException("Element type could be MdxElementType.Member or MdxElementType.Calculated", "elementType");
            }
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the MDX string expression of this element.
        /// </summary>
        public override string MdxExpression
        {
            get
            {
                return SourceItemExpression;
            }
        }

        /// <summary>
        /// Gets the unique name of the element associated with this instance 
        /// of <see cref="MdxSingleElement"/>.
        /// </summary>
        public string ElementUniqueName { get; private set; }

        /// <summary>
        /// Gets the zero-based depth of the element associated with this instance
        /// of <see cref="MdxSingleElement"/> within the hierarchy tree.
        /// </summary>
        public int MemberDepth { get; private set; }

        #endregion
    }
}


namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a regular OLAP member returned by the underlying provider. 
    /// </summary>
    /// <remarks>This member is created as a result of a user selection in the object browser.</remarks>
    public class MdxDimensionMember : MdxSingleElement
    {
        #region Constructor
        public MdxDimensionMember(string elementExpression, string elementUniqueName, int memberDepth, string parentHierarchyUniqueName, MdxDimensionMember parent)
            : base(elementExpression, elementUniqueName, memberDepth)
        {
            ParentHierarchyUniqueName = parentHierarchyUniqueName;
            Parent = parent;
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the unique name of the hierarchy the associated member belongs to.
        /// </summary>        
        public string ParentHierarchyUniqueName { get; private set; }

        /// <summary>
        /// Gets the parent member of the associated member.
        /// </summary>        
        public MdxDimensionMember Parent { get; private set; }

        #endregion
    }
}


namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a collection of children of a dimension member.
    /// </summary>
    public class MdxChildrenCollectionElement : MdxDimensionMember
    {
        #region Constructor
        public MdxChildrenCollectionElement(string elementExpression, string elementUniqueName, int memberDepth, string parentHierarchyUniqueName, MdxDimensionMember parent)
            : base(elementExpression, elementUniqueName, memberDepth, parentHierarchyUniqueName,parent)
        {
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the MDX string expression of this element.
        /// </summary>
        public override string MdxExpression
        {
            get
            {
                // The stored source expression is the member itself, and ".Children" is appended
                // only when the query text is produced. For example, "[Date].[2010]" yields
                // "[Date].[2010].Children".
                return SourceItemExpression + ".Children";
            }
        }
        #endregion
    }
}


namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a solid expression e.g. "Measures.[Sales].[SUM]".
    /// </summary>
    public class MdxConstantElement : IMdxElement
    {
        #region Constructor

        public MdxConstantElement(string mdxExpression)
        {
            MdxExpression = mdxExpression;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the type of the expression.
        /// </summary>
        public MdxElementType ElementType
        {
            get { return MdxElementType.UserDefined; }
        }
        
        /// <summary>
        /// Gets the MDX expression represented by this instance of the class <see cref="MdxConstantElement"/>.
        /// </summary>
        public string MdxExpression { get; private set; }

        #endregion
        #region Public Methods

        public virtual void RebuildExpression()
        {
            // do nothing here
        }
        #endregion
    }
}


namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a composite MDX expression.
    /// </summary>
    /// <remarks>It can contain a collection of another <see cref="IMdxCollectionElement">MdxElementCollectionElements</see> or a <see cref="MdxSingleElement">MdxSingleElement</see> collection.</remarks>
    public class MdxElementCollectionElement : IMdxCollectionElement
    {
        #region Members

        private IList<IMdxElement> _collectionElementsList;

        private bool _isExpressionReady;

        private string _expression;
        
        /// <summary>
        /// Holds the brackets of the collection
        /// </summary>
        private string[] _wrapExpressionWithBrackets;
        
        #endregion Members

        #region Constructor

        public MdxElementCollectionElement()
        {
            _collectionElementsList = new List<IMdxElement>();
            CollectionElements = new ReadOnlyCollection<IMdxElement>(_collectionElementsList);
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Specifies the tags that wrap the expression
        /// inside the collection
        /// </summary>
        public string[] WrapExpressionWithBrackets
        {
            get
            {
                return _wrapExpressionWithBrackets;
            }

            set
            {
                // This is a reference comparison. Assigning a new array with the same contents
                // still invalidates the cached expression.
                if (_wrapExpressionWithBrackets != value)
                {
                    // force reinitialization of expression
                    _isExpressionReady = false;
                    _wrapExpressionWithBrackets = value;
                }

            }
        }        
        
        /// <summary>
        /// Gets all elements in this instance of <see cref="MdxElementCollectionElement"/>.
        /// </summary>
        public ReadOnlyCollection<IMdxElement> CollectionElements { get; private set; }

        /// <summary>
        /// Gets <see cref="MdxElementType.Collection"/>.
        /// </summary>
        public MdxElementType ElementType
        {
            get { return MdxElementType.Collection; }
        }

        /// <summary>
        /// Gets the MDX string expression of this element.
        /// </summary>
        public virtual string MdxExpression
        {
            get
            {
                // The text is cached until an element is added or the brackets change. Changes
                // inside child elements are not detected, so callers must use RebuildExpression to
                // refresh after mutating a child.
                if (!_isExpressionReady)
                {
                    _expression = GetMdxExpression();
                    _isExpressionReady = true;
                }
                return _expression;
            }
        }
        #endregion
        #region Public Methods

        public void RebuildExpression()
        {
            _expression = GetMdxExpression();
            _isExpressionReady = true;
        }

        /// <summary>
        /// Adds a new element expression to the expression collection.
        /// </summary>
        /// <param name="mdxElement">The element being added.</param>
        public void AddElement(IMdxElement mdxElement)
        {
            _collectionElementsList.Add(mdxElement);

            // Braces are added only once a second element arrives, so a single element is emitted
            // bare. After that, the braces stay set for the life of this instance.
            if (CollectionElements.Count > 1)
            {
                WrapExpressionWithBrackets = new string[2] { "{", "}" };
            }
            // Any addition invalidates the cached text. MdxExpression rebuilds it lazily on the
            // next read.
            _isExpressionReady = false;
        }

        #endregion
        #region Private Methods

        private string GetMdxExpression()
        {
            // An empty collection renders as an empty string, without braces, even if brackets
            // were set.
            if (CollectionElements.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder stringBuilder = new StringBuilder();

            // Despite its name, this flag is false only for the first element. It is used so a
            // comma and newline are placed between elements rather than before the first one. For
            // example, A and B render as "{A,\nB}".
            bool isFirstTime = false;            
            foreach (IMdxElement mdxElement in CollectionElements)
            {
                if (isFirstTime)
                {     
                    stringBuilder.Append(",");
                    stringBuilder.Append(Environment.NewLine);
                }
                stringBuilder.Append(mdxElement.MdxExpression);


                isFirstTime = true;
            }

            // does not wrap the expression if it has one value
            // if there are more than one values it wrap them with brackets
            if (WrapExpressionWithBrackets != null && WrapExpressionWithBrackets.Length == 2)
            {
                stringBuilder.Insert(0, WrapExpressionWithBrackets[0]);
                stringBuilder.Append(WrapExpressionWithBrackets[1]);
            }

            return stringBuilder.ToString();
        }

        #endregion
    }
}


namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Creates instances of the class <see cref="MdxSlicerAxis"/>.
    /// </summary>
    public class MdxSlicerAxisProviderBase : IMdxAxisProvider
    {
        private IEnumerable<IPivotDataSlicer> _externalSlicers;
        
        public MdxSlicerAxisProviderBase(DataSourceBase.DataSourceState sourceState, MdxSlicerAxisSettings mdxSettings)
           :this(sourceState, mdxSettings, null)
        {
        }
        public MdxSlicerAxisProviderBase(DataSourceBase.DataSourceState sourceState, MdxSlicerAxisSettings mdxSettings, IEnumerable<IPivotDataSlicer> slicers) 
        {
            SourceState = sourceState;
            MdxSettings = mdxSettings;
            _externalSlicers = slicers;
        }

        #region DataSource

        /// <summary>
        /// Gets the <see cref="DataSourceBase.DataSourceState"/> object.
        /// </summary>
        public DataSourceBase.DataSourceState SourceState { get; private set; }
        /// <summary>
        /// Gets the <see cref="MdxSlicerAxisSettings"/> object.
        /// </summary>
        public MdxSlicerAxisSettings MdxSettings { get; private set; }

        #endregion

        #region Create MdxAxis

        /// <summary>
        /// Creates an instance of the class <see cref="MdxSlicerAxis"/>.
        /// </summary>
        /// <param name="axisIndex">The axis index.</param>
        public virtual IMdxAxis CreateAxis(int axisIndex)
        {
            MdxSlicerAxis slicerAxis = new MdxSlicerAxis(MdxSettings);
            slicerAxis.AxisIndex = axisIndex;

            // Only the filters area receives the external slicers. Columns and rows are filtered
            // by their own selections alone.
            slicerAxis.ColumnsFilter = MdxSlicerAxisBuilder.CreateFilterElement(SourceState.Columns, slicerAxis, null);
            slicerAxis.RowsFilter = MdxSlicerAxisBuilder.CreateFilterElement(SourceState.Rows, slicerAxis, null);
            slicerAxis.FiltersFilter = MdxSlicerAxisBuilder.CreateFilterElement(SourceState.Filters, slicerAxis, _externalSlicers);
            // Each of the four filter properties may be null when its area contributes nothing to
            // the slicer.
            slicerAxis.MeasureFilter = MdxSlicerAxisBuilder.CreateMeasureFilterElement(SourceState.Measures, slicerAxis);

            return slicerAxis;
        }

        static class MdxSlicerAxisBuilder
        {
            #region Measure
            /// <summary>
            /// Creates a new instance of the class <see cref="MdxAxisFilterElement"/> based on OLAP elements in the provided
            /// member area collection.
            /// </summary>
            /// <param name="areaItemsCollection">The collection of the measures along with some additional settings for the measure area.</param>
            /// <param name="slicerAxis">The MDX object that contains this filter element.</param>
            public static MdxAxisFilterElement CreateMeasureFilterElement(IList<IAreaItemViewModel> areaItemsCollection, IMdxAxis slicerAxis)
            {
                // An empty measure area yields null and registers nothing on the axis. A non-empty
                // area that contains no measure view models still adds a set with an empty
                // collection.
                if (areaItemsCollection.Count == 0)
                {
                    return null;
                }
                
                MdxAxisFilterElement filterElement = new MdxAxisFilterElement();
                MdxElementCollectionElement measureFilterCollection = new MdxElementCollectionElement();
                                
                foreach (IAreaItemViewModel areaItemVM in areaItemsCollection)
                {
                    IMeasureViewModel measureViewModel = areaItemVM as IMeasureViewModel;
                    if (measureViewModel != null)
                    {
                        IMeasure measure = measureViewModel.Measure;
                        MdxSingleElement mdxMeasureElement =
                            new MdxSingleElement(measure.UniqueName,
                                                            measure.UniqueName,
                                                            /* MemberDepth */ 0);                        
                        measureFilterCollection.AddElement(mdxMeasureElement);
                    }
                }

                // The set is attached to the axis before the filter part is added, because the
                // axis holds the same filter element instance.
                MdxSlicerSet mdxSlicerSet = new MdxSlicerSet();
                mdxSlicerSet.AddElement(filterElement);
                slicerAxis.AddSet(mdxSlicerSet);

                filterElement.AddFilterPart(measureFilterCollection, /*useCrossJoin*/ true);
                return filterElement;
            }
            #endregion

            #region Filters
            /// <summary>
            /// Creates a new instance of the class <see cref="MdxAxisFilterElement"/> based on OLAP elements in the provided
            /// member area collection.
            /// </summary>
            /// <param name="areaItemsCollection">The member area collection.</param>
            /// <param name="slicerAxis">The MDX object that contains this filter element.</param>
            /// <param name="slicers">External slicers that will be added to the MdxAxisFilterElement.</param>
            public static MdxAxisFilterElement CreateFilterElement(IList<IAreaItemViewModel> areaItemsCollection, IMdxAxis slicerAxis, IEnumerable<IPivotDataSlicer> slicers)
            {
                bool hasExternalSlicers = slicers != null;
                MdxAxisFilterElement filterElement = new MdxAxisFilterElement();            

                foreach (IAreaItemViewModel areaItemVM in areaItemsCollection)
                {
                    IFilterViewModel filterVM = areaItemVM as IFilterViewModel;

                    if (filterVM != null && filterVM.FilterMembers != null)
                    {
                        MdxElementCollectionElement filterElementCollection = new MdxElementCollectionElement();
                        IDictionary<string, MdxDimensionMember> addedMembers = new Dictionary<string, MdxDimensionMember>();
                        
                        foreach (IFilterMember filterMember in filterVM.FilterMembers)
                        {
                            if (!filterMember.Member.IsCalculated)
                            {
                                MdxDimensionMember parent;
                                // Each unique name gets one dimension member per filter. A
                                // repeated filter member reuses the same instance rather than
                                // adding a duplicate parent.
                                if (!addedMembers.TryGetValue(filterMember.UniqueName, out parent))
                                {
                                    parent = new MdxDimensionMember(
                                        filterMember.UniqueName,
                                        filterMember.UniqueName,
                                        filterMember.Member.LevelDepth,
                                        filterVM.Hierarchy.UniqueName, null);
                                    addedMembers.Add(filterMember.UniqueName, parent);
                                }
                                if (filterMember.IsSelected == true)
                                {
                                    // When every member of the hierarchy is selected and there are
                                    // no external slicers, selected members are skipped entirely,
                                    // because the full set does not narrow the result. With
                                    // slicers present, they are kept so the selection can be
                                    // combined with the slicer filters.
                                    if (!hasExternalSlicers && filterVM.IsAllSelected == true)
                                    {
                                        continue;
                                    }
                                    filterElementCollection.AddElement(parent);
                                }
                                else if (filterMember.IsSelected == null)
                                {
                                    FillFilterElement(filterMember, filterElementCollection, parent);
                                }
                            }
                        }
                        // The part is added even if the collection is empty, for example when
                        // everything was selected. Cross join is used only when external slicers
                        // exist.
                        filterElement.AddFilterPart(filterElementCollection, /*useCrossJoin*/ hasExternalSlicers);
                    }
                }

                if (hasExternalSlicers)
                {
                    // Add Filters from external pivot data slicers
                    var slicersGroups = from s in slicers
                                        group s by s.GetTargetHierarchy();

                    // Slicers targeting the same hierarchy are merged into one collection, so
                    // their members form a single set instead of separate cross-joined parts.
                    foreach (var group in slicersGroups)
                    {
                        var filterElementCollection = new MdxElementCollectionElement();
                        foreach (var slicer in group)
                        {
                            // A slicer is ignored when its target hierarchy is already filtered in
                            // this area, so the area filter takes precedence over the slicer for
                            // that hierarchy.
                            if (areaItemsCollection.Where(ai => ai is IFilterViewModel && ((IFilterViewModel)ai).Hierarchy == slicer.GetTargetHierarchy()).Count() <= 0)
                            {
                                // Both selected and partially selected (null) items count as
                                // chosen. Only an explicit false excludes an item.
                                var DimMembers = slicer.Items.Where(si => si.FilterSource.IsSelected != false).ToList();
                                // A slicer that has nothing chosen, or everything chosen, adds no
                                // members, because neither case narrows the query. For example, 3
                                // of 5 items chosen adds 3 members, while 5 of 5 adds none.
                                if (DimMembers.Count > 0 && DimMembers.Count < slicer.Items.Count())
                                {
                                    foreach (var m in DimMembers)
                                    {
                                        if (!m.FilterSource.Member.IsCalculated)
                                        {
                                            MdxSingleElement member = new MdxSingleElement(
                                                                    m.FilterSource.Member.UniqueName,
                                                                    m.FilterSource.Member.UniqueName,
                                                                    m.FilterSource.Member.LevelDepth);

                                            filterElementCollection.AddElement(member);
                                        }
                                    }
                                }
                            }
                        }
                        // Groups that contribute no members are dropped, so no empty set is
                        // emitted for them.
                        if (filterElementCollection.CollectionElements.Count > 0)
                        {
                            filterElement.AddFilterPart(filterElementCollection, /*useCrossJoin*/ false);
                        }
                    }
                }
                // When nothing was added, no set is registered on the axis and the caller receives
                // null.
                if (filterElement.FilterCollection.Count == 0 && filterElement.SingleFilterElements.Count == 0)
                {
                    return null;
                }
                // The set is registered on the axis only after the filter is known to be
                // non-empty.
                MdxSlicerSet mdxSlicerSet = new MdxSlicerSet();
                mdxSlicerSet.AddElement(filterElement);
                slicerAxis.AddSet(mdxSlicerSet);
                return filterElement;
            }

            private static void FillFilterElement(IFilterMember filterMember, MdxElementCollectionElement filterElementCollection, MdxDimensionMember parent)
            {
                // This recurses through the partial-selection tree. Each child is linked to its
                // parent member. Fully selected children are added directly, partial ones are
                // expanded further, and deselected branches are dropped.
                foreach (IFilterMember childFilterMember in filterMember.FilterMembers)
                {
                    MdxDimensionMember mdxMember = new MdxDimensionMember(
                        childFilterMember.UniqueName,
                        childFilterMember.UniqueName, 
                        childFilterMember.Member.LevelDepth,
                        filterMember.FilterViewModel.Hierarchy.UniqueName, parent);                    

                    if (childFilterMember.IsSelected == true)
                    {                        
                        filterElementCollection.AddElement(mdxMember);
                    }
                    else if (childFilterMember.IsSelected == null)
                    {
                        FillFilterElement(childFilterMember, filterElementCollection, mdxMember);
                    }
                }
            }
            #endregion
        }
        #endregion
    }

}
