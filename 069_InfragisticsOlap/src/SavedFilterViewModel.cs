/*
 * Records the hierarchy name and the expand and selection state of a filter member tree as three
 * lists of unique names. The constructor that takes a filter view model walks each top-level
 * member and its descendants depth first. A flag passed down the walk becomes true once the member
 * or any ancestor is collapsed, and that flag decides which states are kept.
 */
using System.Collections.Generic;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    internal class SavedFilterViewModel
    {
        internal SavedFilterViewModel()
        {
            this.FilterMembersToExpand = new List<string>();
            this.FilterMembersToUnSelect = new List<string>();
            this.NullSelectedMembers = new List<string>();
        }

        internal SavedFilterViewModel(IFilterViewModel fvm)
            : this()
        {
            this.HierarchyUniqueName = fvm.Hierarchy.UniqueName;
            foreach (IFilterMember fm in fvm.FilterMembers)
            {
                this.SaveSubFilterTreeMembersStates(fm, false);
            }
        }

        internal string HierarchyUniqueName { get; set; }

        internal List<string> FilterMembersToExpand { get; set; }

        internal List<string> FilterMembersToUnSelect { get; set; }

        internal List<string> NullSelectedMembers { get; set; }

        private void SaveSubFilterTreeMembersStates(IFilterMember filterMember, bool hasCollapsedParent)
        {
            // True when this member or any ancestor is collapsed; its children receive this value
            // as their hasCollapsedParent.
            bool subChildrenSelection = hasCollapsedParent || !filterMember.IsExpanded;
            if (filterMember.IsExpanded && filterMember.FilterMembers.Count > 0 && !hasCollapsedParent)
            {
                FilterMembersToExpand.Add(filterMember.UniqueName);
            }

            // An unselected member is listed for unselecting only when its parent is selected or
            // has a null selection.
            if (filterMember.IsSelected == false && filterMember.ParentMember != null &&
                (filterMember.ParentMember.IsSelected == true || filterMember.ParentMember.IsSelected == null))
            {
                FilterMembersToUnSelect.Add(filterMember.UniqueName);
            }
            else if (filterMember.IsSelected == null)
            {
                // A member with a null selection is kept only inside a collapsed branch, for
                // example when it or an ancestor is collapsed, but not when it and all its
                // ancestors are expanded.
                if (subChildrenSelection)
                {
                    NullSelectedMembers.Add(filterMember.UniqueName);
                }
            }

            if (filterMember.FilterMembers != null && filterMember.FilterMembers.Count > 0)
            {
                // to optimize the query we ignore children of a selected parent unless it is expanded.
                if (filterMember.IsExpanded || filterMember.IsSelected != true)
                {
                    foreach (IFilterMember fm in filterMember.FilterMembers)
                    {
                        this.SaveSubFilterTreeMembersStates(fm, subChildrenSelection);
                    }
                }
            }
        }
    }
}
