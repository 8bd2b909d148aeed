/*
 * Turns the data source's row and column area items, its measures and the last query result into
 * trees of VisualMember nodes, then flattens those trees into an MDX axis made of sets. CreateAxis
 * picks the area item list and result axis by index. BuildVisualMembers walks the result's tuple
 * index while the area items still match it, and otherwise falls back to the area items' own
 * members. The nested MdxAxisBuilder emits one set per root, plus extra sets for forks and
 * expanded members. ExtendAxis rebuilds only the path to SourceState.SwitchAxisMemberResult's
 * tuple member and returns the sets for that member's children, while building reads the filter
 * view models' IsDirty flags and clears them at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Olap.Data;
using Infragistics.Olap.Core;
using Infragistics.Olap.Data.Base;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Builds a visual representation of available visual members
    /// </summary>
    public class MdxDimensionAxisProvider : IMdxDimensionAxisProvider
	{
        /// <summary>
        /// A single set Mdx element
        /// </summary>
        private enum FilterElementType
        {
            /// <summary>
            /// Single yields one member element and Children yields a children-collection element.
            /// Tree has no branch of its own in CreateMdxElement, so it falls back to a single
            /// element there.
            /// </summary>
            Single,
            Children,
            Tree
        }
        
        /// <summary>
        /// Stateless helpers that flatten a VisualMember tree into sets, one element per nested
        /// area item along a path. Each branch among a member's HierarchyRoots forks a new set
        /// cloned from the prefix built so far. Sets made by AddChildrenSetToAxis and
        /// AddElementToSet are added to the axis passed in and are also collected in the list
        /// handed back.
        /// </summary>
        private static class MdxAxisBuilder
        {
            /// <summary>
            /// Creates the mdx axis based on the provided visual members
            /// </summary>
            /// <param name="members">The root visual members collection</param>
            /// <param name="axisIndex">Query axis index</param>
            /// <param name="mdxSettings">MdxAxis settings</param>
            /// <returns>MDX axis instance</returns>
            public static IMdxAxis CreateAxis(IEnumerable<VisualMember> members, int axisIndex, MdxDimensionAxisSettings mdxSettings) 
            {
                MdxAxis mdxAxis;
                mdxAxis = new MdxAxis(axisIndex, mdxSettings);

                // Each root visual member starts its own set, whose first element is that member.
                // The member's HierarchyRoots are then appended, and any forks among them become
                // extra sets on the same axis.
                foreach (VisualMember member in members)
                {
                    MdxSet mdxSet = new MdxSet { MdxSettings = mdxSettings.MdxSetSettings };
                    mdxAxis.AddSet(mdxSet);

                    IMdxElement mdxElement = CreateMdxElement(member, FilterElementType.Single);
                    mdxSet.AddElement(mdxElement);

                    // Collects forked and children sets made below this root; they are already on
                    // mdxAxis, so the list is not read afterwards.
                    IList<IMdxSet> newSets = new List<IMdxSet>();
                    AddElementToSet(mdxAxis, mdxSet, member, newSets);
                    
                    // An expanded root also gets a set with a children element after its own set.
                    // The returned list is ignored because those sets are already on mdxAxis.
                    if (member.IsExpanded)
                    {
                        AddChildrenSetToAxis(mdxAxis, member);
                    }
                }

                return mdxAxis;
            }

            /// <summary>
            /// Gets the new sets.
            /// </summary>
            /// <param name="mdxAxis">The MDX axis.</param>
            /// <param name="visualMember">The visual member.</param>
            /// <returns>The created sets.</returns>
            public static IList<IMdxSet> AddChildrenSetToAxis(IMdxAxis mdxAxis, VisualMember visualMember) 
            {
                // mdxSet starts as a prefix with one single element per enclosing member from
                // earlier area items, outermost first, so the children set stays tied to the tuple
                // the member sits in.
                MdxSet mdxSet = new MdxSet();
                IList<IMdxSet> acc = new List<IMdxSet>();

                Stack<VisualMember> hierarchyMembers = new Stack<VisualMember>();
                // The helper pushes innermost first, so popping yields outermost first. Example: C
                // whose hierarchy root hangs under B, and B's under A: B then A is pushed, A then
                // B is popped, giving the prefix [A, B].
                FillVisualMemberParentHierarchy(visualMember, hierarchyMembers);
                while (hierarchyMembers.Count > 0)
                {
                    VisualMember hierarchyMember = hierarchyMembers.Pop();
                    IMdxElement mdxParentElement = CreateMdxElement(hierarchyMember, FilterElementType.Single);
                    mdxSet.AddElement(mdxParentElement);
                }

                // The prefix is cloned before the children element is added, so each expanded
                // child below can start again from the bare prefix.
                MdxSet hierarchySet = (MdxSet)mdxSet.Clone();

                // One children-collection element stands for all of visualMember's children, so a
                // single set covers the whole expansion of this member.
                IMdxElement mdxElement = CreateMdxElement(visualMember, FilterElementType.Children);
                mdxSet.AddElement(mdxElement);
                mdxAxis.AddSet(mdxSet);
                acc.Add(mdxSet);

                // Passing true stops AddElementToSet from calling AddChildrenSetToAxis for
                // expanded hierarchy roots, so this pass only extends the children set with the
                // member's HierarchyRoots.
                AddElementToSet(
                    (MdxAxis)mdxAxis, 
                    mdxSet, 
                    visualMember, 
                    acc,
                    true);

                // The children element already covers the children themselves. This loop looks
                // deeper: expanded hierarchy roots below each child get their own children sets,
                // and an expanded child recurses to get a set for its own children.
                if (visualMember.IsExpanded)
                {
                    foreach (var member in visualMember.Children)
                    {
                        MdxSet wipMdxSet = (MdxSet)hierarchySet.Clone();
                        AddHierarchyChildrenToSet((MdxAxis)mdxAxis, wipMdxSet, member, acc);

                        if (member.IsExpanded)
                        {
                            // These sets are already on the axis; they are copied into acc so the
                            // caller, such as ExtendAxis, receives every set this expansion
                            // produced.
                            IList<IMdxSet> childSets = AddChildrenSetToAxis(mdxAxis, member);
                            foreach (var childSet in childSets)
                            {
                                acc.Add(childSet);
                            }
                        }
                    }
                }

                return acc;
            }

            private static void AddElementToSet(
                MdxAxis currentAxis, 
                MdxSet mdxSet, 
                VisualMember parent, 
                IList<IMdxSet> newSets, 
                bool isChildrenSubSet = false)
            {
                // Example: member M with roots A and B, where A has roots X and Y, starting from
                // set [M]. A is appended, giving [M,A]. Recursing on A appends X, then forks [M,A]
                // and appends Y. Back at M, the fork [M] gets B. The axis ends up with [M,A,X],
                // [M,A,Y] and [M,B].
                if (parent.HierarchyRoots.Count > 0)
                {
                    // Snapshot taken before any root is appended; every fork restarts from it, so
                    // sibling roots never share elements after the prefix.
                    MdxSet initialSet = (MdxSet)mdxSet.Clone();
                    var wipSet = mdxSet;
                    bool isMultiple = parent.HierarchyRoots.Count > 1;
                    int c = 1;
                    foreach (var hr in parent.HierarchyRoots)
                    {
                        int levelDepth = 0;
                        var hrFilterMember = hr.RegisterKey as IFilterMember;
                        if (hrFilterMember != null)
                        {
                            // The level depth comes from an IFilterMember's Member; other register
                            // keys use depth 0.
                            levelDepth = hrFilterMember.Member.LevelDepth;
                        }

                        MdxSingleElement mdxElement = new MdxSingleElement(hr.RegisterKey.UniqueName, hr.RegisterKey.UniqueName, levelDepth);

                        wipSet.AddElement(mdxElement);
                        // Expanded roots get their own children set unless this call is itself
                        // building a children subset.
                        if (hr.IsExpanded && !isChildrenSubSet)
                        {
                            IList<IMdxSet> childNewSets = AddChildrenSetToAxis(currentAxis, hr);
                            foreach (IMdxSet set in childNewSets)
                            {
                                newSets.Add(set);
                            }
                        }

                        // The recursion appends this root's own HierarchyRoots to the same working
                        // set, so one set holds a full path through the nested area items.
                        AddElementToSet(
                            currentAxis, 
                            wipSet, 
                            hr, 
                            newSets, 
                            isChildrenSubSet);

                        // c counts the roots handled so far. After every root except the last, a
                        // fresh clone of initialSet is added to the axis and to newSets and
                        // becomes the working set for the next root.
                        if (isMultiple && c < parent.HierarchyRoots.Count)
                        {
                            c++;
                            MdxSet newSet = (MdxSet)initialSet.Clone();
                            currentAxis.AddSet(newSet);
                            newSets.Add(newSet);
                            wipSet = newSet;
                        }
                    }
                }
            }

            private static void FillVisualMemberParentHierarchy(VisualMember visualMember, Stack<VisualMember> hiearchy)
            {
                // Recursion stops at a hierarchy root without a Parent. Every member along the
                // chain must have HierarchyRoot set, which the builders below do when they create
                // members.
                if (visualMember.HierarchyRoot.Parent == null)
                {
                    return;
                }

                hiearchy.Push(visualMember.HierarchyRoot.Parent);
                FillVisualMemberParentHierarchy(visualMember.HierarchyRoot.Parent, hiearchy);
            }

            private static void AddHierarchyChildrenToSet(
                MdxAxis currentAxis, 
                MdxSet mdxSet, 
                VisualMember parent, 
                IList<IMdxSet> newSets)
            {
                // Walks the HierarchyRoots tree below parent depth first. Each expanded root gets
                // a children set through AddChildrenSetToAxis, and those sets are collected in
                // newSets.
                if (parent.HierarchyRoots.Count > 0)
                {
                    MdxSet initialSet = (MdxSet)mdxSet.Clone();
                    var wipMdxSet = mdxSet;
                    bool isMultiple = parent.HierarchyRoots.Count > 1;
                    int c = 1;
                    foreach (var hr in parent.HierarchyRoots)
                    {
                        if (hr.IsExpanded)
                        {
                            IList<IMdxSet> childNewSets = AddChildrenSetToAxis(currentAxis, hr);
                            foreach (IMdxSet set in childNewSets)
                            {
                                newSets.Add(set);
                            }
                        }

                        AddHierarchyChildrenToSet(
                            currentAxis, 
                            wipMdxSet, 
                            hr,
                            newSets);

                        if (isMultiple && c < parent.HierarchyRoots.Count)
                        {
                            c++;
                            MdxSet newSet = (MdxSet)initialSet.Clone();
                            wipMdxSet = newSet;
                        }
                    }
                }
            }

            private static IMdxElement CreateMdxElement(
                VisualMember visualMember, 
                FilterElementType? filterElementType = null)
            {
                // ICoreMember is tested first, so an element that is also a calculated element is
                // treated as a member. A null or Tree element type produces a single element.
                var filterMember = visualMember.RegisterKey as ICoreMember;
                if (filterMember != null)
                {
                    if (filterElementType != null && filterElementType == FilterElementType.Single)
                    {
                        return new MdxSingleElement(
                                   filterMember.UniqueName,
                                   filterMember.UniqueName,
                                   filterMember.LevelDepth);
                    }
                    else if (filterElementType != null && filterElementType == FilterElementType.Children)
                    {
                        var mdxChildrenCollectionElement = new MdxChildrenCollectionElement(
                                   filterMember.UniqueName,
                                   filterMember.UniqueName,
                                   filterMember.LevelDepth,
                                   filterMember.HierarchyUniqueName);
                        return mdxChildrenCollectionElement;
                    }
                    else
                    {
                        return new MdxSingleElement(
                                   filterMember.UniqueName,
                                   filterMember.UniqueName,
                                   filterMember.LevelDepth);
                    }
                }

                // Calculated elements put their expression where members put their unique name,
                // with depth 0 and the Calculated type.
                var calculatedElement = visualMember.RegisterKey as ICoreCalculatedElement;
                if (calculatedElement != null)
                {
                    return new MdxSingleElement(
                               calculatedElement.Expression,
                               calculatedElement.UniqueName,
                               0,
                               MdxElementType.Calculated);
                }
                
                // Any other register key is referenced by its unique name at depth 0.
                return new MdxSingleElement(visualMember.RegisterKey.UniqueName, visualMember.RegisterKey.UniqueName, 0);
            }
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="MdxDimensionAxisProvider"/> class.
		/// </summary>
		/// <param name="sourceState">State of the source.</param>
		/// <param name="hierarchyExpansionMode">The hierarchy expansion mode.</param>
		public MdxDimensionAxisProvider(DataSourceBase.DataSourceState sourceState, HierarchyExpansionMode hierarchyExpansionMode, MdxDimensionAxisSettings mdxSettings)
		{
			SourceState = sourceState;
			HierarchyExpansionMode = hierarchyExpansionMode;
            // All three values are read on every CreateAxis or ExtendAxis call; only MdxSettings
            // can be replaced after construction.
            MdxSettings = mdxSettings;
		}

		/// <summary>
		/// Gets the state of the source.
		/// </summary>
		/// <value>The state of the source.</value>
		public DataSourceBase.DataSourceState SourceState
		{
			get;
			private set;
		}
        
        /// <summary>
        /// Gets the type of the hierarchy expansion the provider is generating visual members for.
        /// </summary>
        public HierarchyExpansionMode HierarchyExpansionMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the mdx settings.
        /// </summary>
        /// <value>The mdx settings.</value>
        public MdxDimensionAxisSettings MdxSettings
        {
            get;
            set;
        }

        #region IMdxAxisProvider Members

        /// <summary>
        /// Creates an axis to query from the specified OLAP source.
        /// </summary>
        /// <param name="axisIndex">The index of the result axis to query.</param>
        public virtual IMdxAxis CreateAxis(int axisIndex)
        {
            IList<IAreaItemViewModel> visualMembers;
            IResultAxis actualAxis;

            // Axis 0 reads the column area items and the result's ColumnAxis, and axis 1 reads the
            // rows and RowAxis. Any other index produces no axis.
            switch (axisIndex)
            {
                case 0:
                    visualMembers = SourceState.Columns;
                    actualAxis = SourceState.RawResult.ColumnAxis;
                    break;
                case 1:
                    visualMembers = SourceState.Rows;
                    actualAxis = SourceState.RawResult.RowAxis;
                    break;
                            
                default:
                    return null;
            }

            IList<VisualMember> members = BuildVisualMembers(
                                        actualAxis, 
                                        visualMembers,
                                        SourceState.Measures);
            // No visual members, for example when the area has no items, yields null instead of an
            // empty axis.
            if (members.Count > 0)
            {
                
                IMdxAxis mdxAxis = MdxAxisBuilder.CreateAxis(members, axisIndex, MdxSettings);
                return mdxAxis;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Extends the axis with new results from the specified OLAP source.
        /// </summary>
        /// <param name="axisToExtend">The axis that will be extended.</param>
        /// <param name="axisIndex">The index of the result axis to query.</param>
        public virtual IMdxAxis ExtendAxis(IMdxAxis axisToExtend, int axisIndex)
        {
            IList<IAreaItemViewModel> visualMembers;
            switch (axisIndex)
            {
                case 0:
                    visualMembers = SourceState.Columns;
                    break;
                case 1:
                    visualMembers = SourceState.Rows;
                    break;
                default:
                    // Indexes other than 0 and 1 return the axis unchanged.
                    return axisToExtend;
            }

            // Only the path to the switched tuple member is rebuilt, with the next area item's
            // members hung below it.
            VisualMember visualMember = BuildVisualMember(
                SourceState.SwitchAxisMemberResult.TupleMember,
                visualMembers,
                SourceState.Measures);
            // The builder casts the axis to MdxAxis, so axisToExtend must be that type. The new
            // sets are also appended to axisToExtend itself.
            IList<IMdxSet> newSets = MdxAxisBuilder.AddChildrenSetToAxis(axisToExtend, visualMember);

            // The returned axis keeps the original index but takes the current MdxSettings and
            // holds only the sets made for this expansion.
            IMdxAxis newAxis = new MdxAxis(axisToExtend.AxisIndex, MdxSettings);
            foreach (var set in newSets)
            {
                newAxis.AddSet(set);
            }

            return newAxis;
        }

        #endregion

        #region Build visual members

        private bool ValidateAreaItem(ResultAxis resultAxis, IList<IAreaItemViewModel> areaItems, int itemIndex)
        {
            // itemIndex must be valid in both lists. The result is true when the result axis was
            // built for the same area item at this position (compared with ==) and, for a filter,
            // when that filter is not flagged IsDirty. Callers use it to choose between result
            // data and metadata.
            bool isEqual = resultAxis.AxisAreaItems[itemIndex] == areaItems[itemIndex];
            if (isEqual)
            {
                var filterVM = areaItems[itemIndex] as IFilterViewModel;
                if (filterVM != null)
                {
                    return !filterVM.IsDirty;
                }
            }

            return isEqual;
        }
        
        /// <summary>
        /// Builds the visual members.
        /// </summary>
        /// <param name="resultAxis">The result axis.</param>
        /// <param name="areaItems">The area items.</param>
        /// <param name="measures">The measures.</param>
        /// <returns></returns>
        private IList<VisualMember> BuildVisualMembers(
            IResultAxis resultAxis,
            IList<IAreaItemViewModel> areaItems,
            IList<IAreaItemViewModel> measures
            )
        {
            IList<VisualMember> visualMembers = new List<VisualMember>();

            // No area items means no members, even when a result exists.
            if (areaItems.Count == 0)
            {
                return visualMembers;
            }

            if (resultAxis != ResultAxis.Empty)
            {
                var rootItem = areaItems[0];
                var measureResultItem = rootItem as IMeasureListViewModel;
                var filterResultItem = rootItem as IFilterViewModel;
                // The result's tuple index is used only if area item 0 still matches the one the
                // result was built for.
                if (ValidateAreaItem((ResultAxis)resultAxis, areaItems, 0))
                {
	                var rootNode = ((ResultAxis)resultAxis).TupleResolver.RootTupleIndexInfo;
	                // Root members are the entries of the root node at its shallowest position
	                // depth.
	                var rootMembers = from tii in rootNode.Values
	                                  where tii.PositionItemDepth == rootNode.PositionItemDepthMin
	                                  select tii.PositionItem;
	                var rootLevelMembers = rootMembers.OfType<IMember>();
	
	                foreach (var levelMember in rootLevelMembers)
	                {
	                    // For a measure list, result members whose caption is not among the
	                    // current measures are skipped.
	                    if (measureResultItem != null)
	                    {
	                        var measure = SourceState.Measures.FirstOrDefault(m => m.Caption == levelMember.Caption);
	                        if (measure == null)
	                        {
	                            continue;
	                        }
	                    }
	
	                    // For a filter, members with no filter member or with IsSelected false are
	                    // skipped; a null IsSelected passes.
	                    if (filterResultItem != null)
	                    {
	                        var filterMember = filterResultItem.GetFilterMember(levelMember);
	                        if (filterMember == null)
	                        {
	                            continue;
	                        }
	
	                        if (filterMember.IsSelected == false)
	                        {
	                            continue;
	                        }
	                    }
	
	                    var visualMember = BuildVisualMembers(resultAxis, levelMember, rootNode, areaItems, measures);
	                    visualMembers.Add(visualMember);
	                }
	
	                // Measures with no root member of the same caption in the result are added
	                // from metadata, so every current measure appears.
	                if (measureResultItem != null)
	                {
	                    foreach (IMeasureViewModel measureViewModel in measures)
	                    {
	                        var rootMeasureMember = rootLevelMembers.FirstOrDefault(
	                            m => (m.Caption == measureViewModel.Measure.Caption)
	                        );
	                        if (rootMeasureMember == null)
	                        {
	                            var coreMeasure = measureViewModel.Measure as ICoreOlapElement;
	                            var visualMember = this.BuildVisualMember(coreMeasure, areaItems, measures, 0);
	                            visualMembers.Add(visualMember); 
	                        }
	                    }
	                }
                }
                else
                {
                    // Area item 0 no longer matches the result, so the members are built from the
                    // area items alone.
                    var items = this.BuildVisualMembers(areaItems, measures, 0);
                    foreach (var item in items)
                    {
                        visualMembers.Add(item);
                    }
                }
                
            }
            else if (areaItems.Count > 0)
            {
                var items = this.BuildVisualMembers(areaItems, measures, 0);
                foreach (var item in items)
                {
                    visualMembers.Add(item);
                }
            }

            // Flags are cleared only after building, because ValidateAreaItem and the metadata
            // builder read IsDirty. The cast requires filter view models to derive from
            // FilterViewModelBase.
            foreach (var resultItem in areaItems)
            {
                var filterVM = resultItem as IFilterViewModel;
                if (filterVM != null)
                {
                    ((FilterViewModelBase)filterVM).IsDirty = false;
                }
            }

            return visualMembers;
        }

        private VisualMember BuildVisualMember(
            IMember tupleMember,
            IList<IAreaItemViewModel> areaItems,
            IList<IAreaItemViewModel> measures
            )
        {
            Stack<VisualMember> stack = new Stack<VisualMember>();
            // tupleMember must be in its own tuple's Members. index is its position and also the
            // area item index of its hierarchy.
            int index = tupleMember.Tuple.Members.IndexOf(tupleMember);
            var tuple = tupleMember.Tuple;
            // Example: tuple [A,B,C] with tupleMember B (index 1). A is created and pushed, B is
            // created, attached under A and pushed, then at i = 2 the members of area item 2 are
            // hung below B and the loop ends.
            for (int i = 0; i < tuple.Members.Count; i++)
            {
                // if member is child member (mdx children, not multilevel)
                VisualMember hierarchyRoot;
                if (i > index)
                {
                    // The top of the stack is the visual member for tupleMember.
                    hierarchyRoot = stack.Peek();

                    // Every filter member is attached here as a hierarchy root, without the
                    // IsSelected check used elsewhere.
                    var filterItem = areaItems[i] as IFilterViewModel;
                    if (filterItem != null)
                    {
                        foreach (var mem in filterItem.FilterMembers.OfType<ICoreMember>())
                        {
                            var filterMember = this.BuildVisualMember(mem, areaItems, measures, i);
                            hierarchyRoot.AddChild(filterMember, true);
                        }
                    }
                    
                    var measureItem = areaItems[i] as IMeasureListViewModel;
                    if (measureItem != null)
                    {
                        foreach (var coreMeasure in measures.Select(m => ((IMeasureViewModel)m).Measure).OfType<ICoreOlapElement>())
                        {
                            var measure = this.BuildVisualMember(coreMeasure, areaItems, measures, i);
                            hierarchyRoot.AddChild(measure, true);
                        }
                    }
                    
                    var calculatedVM = areaItems[i] as ICalculatedItemViewModel;
                    if (calculatedVM != null)
                    {
                        var calculatedMember = BuildVisualMember((ICoreCalculatedElement)calculatedVM.Member, areaItems, measures, i);
                        hierarchyRoot.AddChild(calculatedMember, true);
                    }

                    // Only the area item directly after tupleMember is attached; later items are
                    // reached through the metadata builder's own recursion.
                    break;
                }
                else
                {
                    // Positions up to index become a chain in which each member is attached to the
                    // previous one as a hierarchy root.
                    hierarchyRoot = CreateVisualMember(
                                                   i,
                                                   tuple.Members[i],
                                                   areaItems,
                                                   measures);

                    if (stack.Count > 0)
                    {
                        var parent = stack.Peek();
                        parent.AddChild(hierarchyRoot, true); 
                    }
                    
                    stack.Push(hierarchyRoot);
                }
            }

            while (stack.Count > index + 1) 
            {
                stack.Pop();
            }
            // The last member pushed is the one for tupleMember.
            return stack.Pop();
        }

        private VisualMember CreateVisualMember(
            int i,
            IMember member,
            IList<IAreaItemViewModel> areaItems,
            IList<IAreaItemViewModel> measures
            )
        {
            VisualMember tmpVm = new VisualMember();

            // The register key comes from the area item at the same position; Name uses that
            // element's unique name.
            var source = GetOlapSourceElement(member, areaItems[i]);
            tmpVm.RegisterKey = source;
            tmpVm.Name = source.UniqueName;
            tmpVm.IsHierarchyRoot = true;
            tmpVm.HierarchyRoot = tmpVm;

            // Only the Auto and Custom expansion modes fill an expanded member from GetChildren.
            // Each child is built with tmpVm as parent, so it also receives the next area item's
            // members.
            if (this.HierarchyExpansionMode == HierarchyExpansionMode.Auto ||
                this.HierarchyExpansionMode == HierarchyExpansionMode.Custom)
            {
                var expandedEl = tmpVm.RegisterKey as ICoreMember;
                if (expandedEl != null && expandedEl.IsExpanded)
                {
                    foreach (var child in expandedEl.GetChildren())
                    {
                        this.BuildVisualMember(child, areaItems, measures, i, tmpVm);
                    }

                    if (tmpVm.Children.Count > 0)
                    {
                        tmpVm.IsLoaded = true;
                    }

                    // Reached only when expandedEl.IsExpanded is true, so the member is always
                    // marked expanded here.
                    tmpVm.IsExpanded = expandedEl.IsExpanded;
                }
            }
            
            return tmpVm;
        }

        /// <summary>
        /// Gets the OLAP source element.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <param name="areaItemViewModel">The area item view model.</param>
        /// <returns></returns>
        private ICoreOlapElement GetOlapSourceElement(IMember member, IAreaItemViewModel areaItemViewModel)
        {
            var calculatedVM = areaItemViewModel as ICalculatedItemViewModel;
            // A calculated item matches only when the unique names agree; otherwise the checks
            // below are tried.
            if (calculatedVM != null && calculatedVM.Member.UniqueName == member.UniqueName)
            {
                return (ICoreCalculatedElement)calculatedVM.Member;
            }

            var resultItem = areaItemViewModel as IFilterViewModel;
            if (resultItem != null)
            {
                // The filter's hierarchy must have a level at the member's LevelDepth.
                var resultItemLevel = resultItem.Hierarchy.Levels[member.LevelDepth];
                IMember expandedMember;
                // If the member is not found on that level, control falls through to the measure
                // check and then to the exception.
                if (resultItemLevel.TryGetMember(member.UniqueName, out expandedMember))
                {
                    return (ICoreOlapElement)resultItem.GetFilterMember(expandedMember);
                }
            }

            var measureItem = areaItemViewModel as IMeasureListViewModel;
            if (measureItem != null)
            {
                // FirstOrDefault gives null when no measure has that unique name.
                var vmMeasure = measureItem.Measures.FirstOrDefault(m => m.UniqueName == member.UniqueName);
                return (ICoreOlapElement)vmMeasure;
            }

            // Thrown for any area item type not handled above, including calculated or filter
            // items whose lookup did not match.
            throw new InvalidOperationException("Not supported area item type");
        }

        private VisualMember BuildVisualMembers(
            IResultAxis resultAxis,
            IMember member,
            TupleIndexInfo tupleIndexInfo,
            IList<IAreaItemViewModel> areaItems,
            IList<IAreaItemViewModel> measures,
            VisualMember parent = null)
        {
            VisualMember visualMember = new VisualMember();
            
            // HierarchyDepth + 1 is the area item index for members stored in this tuple index
            // node.
            var source = GetOlapSourceElement(member, areaItems[tupleIndexInfo.HierarchyDepth + 1]);
            visualMember.RegisterKey = source;
            visualMember.Name = member.UniqueName;
            // Without a parent the member roots its own hierarchy; otherwise it joins the parent's
            // hierarchy as an ordinary child.
            if (parent == null)
            {
                // setting the hierarchy root
                visualMember.HierarchyRoot = visualMember;
                visualMember.IsHierarchyRoot = true;
            }
            else
            {
                visualMember.HierarchyRoot = parent.HierarchyRoot;
                parent.AddChild(visualMember);
            }

            if (member.LevelDepth < tupleIndexInfo.PositionItemDepthMax)
            {
                // Drill-down within one hierarchy. Example: a member at level 1 in a node with
                // PositionItemDepthMax 3 looks for level 2 entries whose ParentKey is the member's
                // unique name, and each of them recurses the same way.
                var children = from tii in tupleIndexInfo.Values
                               where tii.PositionItemDepth == member.LevelDepth + 1
                                     && tii.ParentKey == member.UniqueName
                               select tii.PositionItem;

                var levelMembers = children.OfType<IMember>();
                foreach (var levelMember in levelMembers)
                {
                    BuildVisualMembers(resultAxis, levelMember, tupleIndexInfo, areaItems, measures, visualMember);
                }

                // Loaded and expanded are set only when the result actually contains children.
                if (visualMember.Children.Count > 0)
                {
                    visualMember.IsLoaded = true;
                    visualMember.IsExpanded = true;
                }
            }

            // The sub-node holds the tuples that continue after this member into the next
            // hierarchy; the indexer must contain the member's unique name.
            var memberTupleIndexInfo = (TupleIndexInfo)tupleIndexInfo[member.UniqueName];

            // The next area item is handled only when there is one.
            if (memberTupleIndexInfo.HierarchyDepth + 1 < areaItems.Count)
            {
                bool isValid = false;
                // Result data is used only if the tuples reach the next depth and the area item
                // there still matches the result; otherwise isValid stays false and metadata is
                // used.
                if (memberTupleIndexInfo.HierarchyDepth + 1 < memberTupleIndexInfo.MembersCount)
                {
                    isValid = this.ValidateAreaItem((ResultAxis)resultAxis, areaItems, memberTupleIndexInfo.HierarchyDepth + 1);
                }

                if (isValid)
                {
                    // A valid but empty sub-node attaches nothing.
                    if (memberTupleIndexInfo.Count > 0)
                    {
                        var measureResultItem = areaItems[memberTupleIndexInfo.HierarchyDepth + 1] as IMeasureListViewModel;
                        var filterResultItem = areaItems[memberTupleIndexInfo.HierarchyDepth + 1] as IFilterViewModel;
                        var rootNode = memberTupleIndexInfo.Values.Where(tii => tii.PositionItemDepth == memberTupleIndexInfo.PositionItemDepthMin)
                                                                  .Select(tii => tii.PositionItem)
                                                                  .OfType<IMember>();
                        // Same filtering as at the root: unknown measures and unselected or
                        // unmatched filter members are skipped.
                        foreach (var levelMember in rootNode)
                        {
                            if (measureResultItem != null)
                            {
                                var measure = SourceState.Measures.FirstOrDefault(m => m.Caption == levelMember.Caption);
                                if (measure == null)
                                {
                                    continue;
                                }
                            }

                            if (filterResultItem != null)
                            {
                                var filterMember = filterResultItem.GetFilterMember(levelMember);
                                if (filterMember == null)
                                {
                                    continue;
                                }

                                if (filterMember.IsSelected == false)
                                {
                                    continue;
                                }
                            }

                            // Each subtree root starts without a parent and is attached as a
                            // hierarchy root, starting a new hierarchy below this member.
                            var subTreeRoot = BuildVisualMembers(resultAxis, levelMember, memberTupleIndexInfo,
                                                                 areaItems, measures);
                            visualMember.AddChild(subTreeRoot, true);
                        }

                        // Measures missing from the result are added from metadata, as at the
                        // root.
                        if (measureResultItem != null)
                        {
                            foreach (IMeasureViewModel measureViewModel in measures)
                            {
                                var rootMeasureMember = rootNode.FirstOrDefault(
                                    m => (m.Caption == measureViewModel.Measure.Caption)
                                );
                                if (rootMeasureMember == null)
                                {
                                    var measureChildVm = this.BuildVisualMember((ICoreOlapElement)measureViewModel.Measure, areaItems, measures, memberTupleIndexInfo.HierarchyDepth + 1);
                                    visualMember.AddChild(measureChildVm, true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The next area item does not match the result, so its members come from
                    // metadata instead.
                    var items = this.BuildVisualMembers(areaItems, measures, memberTupleIndexInfo.HierarchyDepth + 1);
                    foreach (var item in items)
                    {
                        visualMember.AddChild(item, true);
                    }
                }
            }

            return visualMember;
        }

	    private IList<VisualMember> BuildVisualMembers(
            IList<IAreaItemViewModel> areaItems,
            IList<IAreaItemViewModel> measures,
            int itemIndex,
            VisualMember parent = null)
        {
            IList<VisualMember> visualMembers = new List<VisualMember>();
            var areaItem = areaItems[itemIndex];
            
            // A calculated item contributes exactly one member.
            var calculatedResultItem = areaItem as ICalculatedItemViewModel;
            if (calculatedResultItem != null)
            {
                var calculatedVm = this.BuildVisualMember(calculatedResultItem.Member as ICoreOlapElement, areaItems, measures, itemIndex, parent);
                visualMembers.Add(calculatedVm);
                return visualMembers;
            }

            var measureResultItem = areaItem as IMeasureListViewModel;
            if (measureResultItem != null)
            {
                // One member per entry of measures, in that list's order.
                foreach (var vmMeasure in measures)
                {
                    var measureVm = (IMeasureViewModel)vmMeasure;
                    var measure = this.BuildVisualMember(measureVm.Measure as ICoreOlapElement, areaItems, measures, itemIndex, parent);
                    visualMembers.Add(measure);
                }

                return visualMembers;
            }

            var filterResultItem = areaItem as IFilterViewModel;
         	if (filterResultItem != null)
            {
                // If the members are not available yet but are loading, the call waits for them to
                // load.
                if (filterResultItem.FilterMembers == null && filterResultItem.IsLoadingMembers)
                {
                    ((FilterViewModelBase)filterResultItem).WaitToLoad();
                }

                foreach (var filteredMember in filterResultItem.FilterMembers.OfType<ICoreMember>())
                {
                    // IsSelected != false keeps selected members and those whose selection is
                    // null.
                    if (filteredMember.IsSelected != false)
                    {
                        var filterMember = this.BuildVisualMember(filteredMember, areaItems, measures, itemIndex, parent);
                        visualMembers.Add(filterMember); 
                    }
                }

                return visualMembers;
            }

            // Other area item types contribute nothing.
            return visualMembers;
        }
        
        /// <summary>
        /// Builds the visual member.
        /// </summary>
        /// <param name="olapElement">The olap member.</param>
        /// <param name="areaItems">The area items.</param>
        /// <param name="measures">The measures.</param>
        /// <param name="itemIndex">Index of the item.</param>
        /// <returns>The created VisualMember</returns>
        private VisualMember BuildVisualMember(
            ICoreOlapElement olapElement,
            IList<IAreaItemViewModel> areaItems,
            IList<IAreaItemViewModel> measures,
            int itemIndex,
            VisualMember parent = null
            )
        {
            VisualMember visualMember = new VisualMember();
            visualMember.RegisterKey = olapElement;
            visualMember.Name = olapElement.UniqueName;
            
            // Without a parent this member roots its own hierarchy; otherwise it joins the
            // parent's hierarchy as a plain child.
            if (parent == null)
            {
                // setting the hierarchy root
                visualMember.HierarchyRoot = visualMember;
                visualMember.IsHierarchyRoot = true;
            }
            else
            {
                visualMember.HierarchyRoot = parent.HierarchyRoot;
                parent.AddChild(visualMember);
            }

            var filterElement = olapElement as IFilterMember;
            if (filterElement != null)
            {
                // Filter members are expanded for the first area item, for a dirty filter, or in
                // Auto or Custom mode.
                if (itemIndex == 0 || filterElement.FilterViewModel.IsDirty || HierarchyExpansionMode == HierarchyExpansionMode.Auto || HierarchyExpansionMode == HierarchyExpansionMode.Custom)
                {
                    if (filterElement.FilterMembers != null)
                    {
                        foreach (var subElement in filterElement.FilterMembers.OfType<ICoreMember>())
                        {
                            // Nested filter members keep the same itemIndex, so each of them also
                            // receives the next area item's members.
                            this.BuildVisualMember(subElement, areaItems, measures, itemIndex, visualMember);
                        }
                    }

                    if (visualMember.Children.Count > 0)
                    {
                        visualMember.IsLoaded = true;
                    }

                    // IsExpanded follows the element even when it has no children.
                    visualMember.IsExpanded = filterElement.IsExpanded;
                }
            }

            // Each member gets its own fresh copy of the next area item's members as hierarchy
            // roots. Example: a filter with A and B followed by measures M1 and M2 gives A→M1,
            // A→M2, B→M1 and B→M2.
            if (itemIndex + 1 < areaItems.Count)
            {
                // new args for children
                var children = this.BuildVisualMembers(areaItems, measures, itemIndex + 1);
                foreach (var item in children)
                {
                    visualMember.AddChild(item, true);
                }
            }
            
            return visualMember;
        }
        #endregion
    }
}
