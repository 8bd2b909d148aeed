using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Olap.Data.Base
{
	/// <summary>
	/// A node in a filter tree that keeps two selection states: IsSelected is the pending value the
	/// user edits, and IFilterSource.IsSelected is the committed value. A null selection means the
	/// node is mixed, with children that differ.
	/// </summary>
	public class FilterMember : 
		IFilterMember, 
		IOlapElement, 
		ISupportTransactions, 
		IFilterSource, 
		INotifyPropertyChanged, 
		ICoreMember, 
		ICoreOlapElement
	{
		private readonly ObservableCollection<IFilterMember> _internalFilterMembers;
		private readonly ReadOnlyObservableCollection<IFilterMember> _filterMembers;

		private bool _isExpanded;
		private bool _isLoaded;

		private bool? _isSelected;
		private bool? _isSelectedOriginalValue;

		private IList<object> _listenersList = new List<object>();

		private bool _suppressPropertyChanged;

		private bool _isUpdatingChildrenState;

		private bool _skipChildrenUpdate;
		private bool _isFilterSourceSelectionChanged;
		private bool _isModifiedByHiearchyChange;


		private bool _commitsIsSelected;
		private const string FilterMembersPropertyName = "FilterMembers";
		private const string HasChildrenPropertyName = "HasChildren";
		private const string IsExpandedPropertyName = "IsExpanded";
		private const string IsLoadedPropertyName = "IsLoaded";
		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler<EventArgs> SelectionChanged;
		public event EventHandler<EventArgs> SelectionChangeCommited;

		// The child filter members are kept in two collections:
		// a) _filterMembers list (exposed read-only collection backed by b)
		// b) _internalFilterMembers (the internal backing around which we assert the append/remove/clear APIs)
		//
		// This way whenever we do our iterations we can use the exposed list and
		// change operations to the internal collection are prevented.
		public FilterMember(IFilterViewModel filterViewModel, IFilterMember parent, IMember member,
							IFilterSource filterSource)
		{
			this._internalFilterMembers = new ObservableCollection<IFilterMember>();
			this._filterMembers = new ReadOnlyObservableCollection<IFilterMember>(this._internalFilterMembers);

			// With no parent a new member starts selected and committed. A child copies its
			// parent's pending state, and a mixed parent (null) counts as selected.
			this._isSelected = this._isSelectedOriginalValue = true;
			
			this.FilterViewModel = filterViewModel;
			this.ParentMember = parent;
			this.Member = member;

			if (null != parent)
			{
				// When the parent has uncommitted edits, the child's committed value must come
				// from the parent's committed value and not its pending one. Otherwise a later
				// rollback would restore the child to a state that was never committed.
				if (((ISupportTransactions)parent).HasPendingChanges)
				{
					this._isSelected = parent.IsSelected != false;
					this._isSelectedOriginalValue = parent.FilterSource.IsSelected != false;
				}
				else
				{
					this._isSelected = parent.IsSelected != false;
					this._isSelectedOriginalValue = this._isSelected;
				}
			}
		}

		public IFilterSource FilterSource
		{
			get
			{
				return this;
			}
		}

		public bool HasPendingChanges
		{
			get
			{
				// We should compare the current value against the 
				// _isSelectedOriginal value.
				bool? currentValue = this.IsSelected;
				bool? originalValue = this.FilterSource.IsSelected;
				// A member that is pending mixed (null) but committed true still counts as
				// changed, because the nullable comparison treats null as different from true.
				return currentValue != originalValue;
			}
		}

		public string Name
		{
			get { return this.Member.Name; }
		}
		public string UniqueName
		{
			get { return this.Member.UniqueName; }
		}
		public string Caption
		{
			get { return this.Member.Caption; }
		}

		public IMember Member
		{
			get; private set;
		}

		


		public ReadOnlyObservableCollection<IFilterMember> FilterMembers
		{
			get { return this._filterMembers; }
		}

		public bool IsExpanded
		{
			get { return this._isExpanded; }
			set
			{
				if (this._isExpanded != value)
				{
					this._isExpanded = value;
					// Expanding a node also expands every ancestor in turn, so the node stays
					// visible. Collapsing a node does not touch its parent.
					if (this._isExpanded && this.ParentMember != null)
					{
						this.ParentMember.IsExpanded = true;
					}
					this.OnPropertyChanged(FilterMember.IsExpandedPropertyName);
				}
			}
		}


		public bool IsChangeSource
		{
			get;
			protected set;
		}




		bool? IFilterSource.IsSelected
		{
			get { return this._isSelectedOriginalValue; }
			set
			{
				if (this._isSelectedOriginalValue != value)
				{
					this._isSelectedOriginalValue = value;

					// An outside commit pushes the new committed value into the pending value as
					// well, so the two stay equal. During CommitChanges the pending value is
					// already the source, so this step is skipped.
					if (!this._commitsIsSelected)
					{
						// While this flag is set, the updates passed on to children and the parent
						// write their committed values, not their pending ones.
						this._isFilterSourceSelectionChanged = true;
						this.IsSelected = value;
						this._isFilterSourceSelectionChanged = false;
					}

					this.OnSelectionChangeCommited();
					this.OnPropertyChanged("IsSelected");
				}
			}
		}

		bool IFilterSource.IsReferenceExcluded
		{
			get
			{
				return this.IsReferenceExcluded;
			}
			set
			{
				this.IsReferenceExcluded = value;
			}
		}

		private bool _isReferenceExcluded;
		protected bool IsReferenceExcluded
		{
			get
			{
				return _isReferenceExcluded;
			}
			set
			{
				if (_isReferenceExcluded != value)
				{
					_isReferenceExcluded = value;
					this.OnPropertyChanged("IsReferenceExcluded");
				}
			}
		}

		IList<object> IFilterSource.FilterSourceListeners
		{
			get
			{
				return this._listenersList;
			}
		}

		public IOlapViewModel ViewModel
		{
			get { return FilterViewModel.ViewModel; }
		}

		void IFilterSource.AddFilterSourceListener(object listener)
		{
			if (!this._listenersList.Contains(listener))
			{
				this._listenersList.Add(listener);
			}
		}

		void IFilterSource.RemoveFilterSourceListener(object listener)
		{
			this._listenersList.Remove(listener);
		}

		public bool? IsSelected
		{
			get { return this._isSelected; }
			set
			{
				if (_isSelected != value)
				{
					// IsChangeSource is true only on the member the user changed directly. Members
					// changed by passing the state up or down the tree keep it false.
					if (!this._isModifiedByHiearchyChange)
						this.IsChangeSource = true;
					this._isSelected = value;
					this.OnSelectionChanged();
					this.OnPropertyChanged("IsSelected");
					if (null != this.SelectionChanged)
						this.SelectionChanged(this, EventArgs.Empty);
					this.IsChangeSource = false;
				}
			}
		}

		public bool IsLoaded
		{
			get { return this._isLoaded; }
			set
			{
				if (this._isLoaded != value)
				{
					this._isLoaded = value;
					this.OnPropertyChanged(FilterMember.IsLoadedPropertyName);
					this.OnPropertyChanged(FilterMember.HasChildrenPropertyName);
				}
			}
		}

		public bool HasChildren
		{
			get
			{
				// A member on the deepest level of its hierarchy never has children. For example,
				// with 3 levels, depth 2 is the last.
				if (this.Member.LevelDepth >= this.Member.ParentLevel.ParentHierarchy.Levels.Count - 1)
					return false;

				// Before the children are loaded, the member reports that it has children so that
				// the tree can offer to expand it.
				if (!this.IsLoaded)
					return true;
				return this.FilterMembers != null && this.FilterMembers.Count > 0;
			}
		}
		public IFilterMember ParentMember
		{
			get; private set;
		}

		public IFilterViewModel FilterViewModel
		{
			get; internal set;
		}

		internal ObservableCollection<IFilterMember> InternalFilterMembers
		{
			get { return this._internalFilterMembers; }
		}

		// If hierarchies are added/removed then we will be updating multiple filter members
		// so this shortcuts that for filter members.
		protected bool IsHierarchyUpdateSuppressed 
		{
			get;
			set;
		}

		public virtual void CommitChanges()
		{
			// This flag stops the committed-value setter from writing back into IsSelected while
			// the pending value is being committed down the tree.
			this._commitsIsSelected = true;
			FilterSource.IsSelected = IsSelected;
			if (FilterMembers != null)
			{
				foreach (var filterMemeber in FilterMembers)
					((ISupportTransactions)filterMemeber).CommitChanges();
			}

			this._commitsIsSelected = false;
		}

		public virtual void RollbackChanges()
		{
			// Restore of the state on all members should get the hierarchy state correct
			// so we don't have to do the same for children.
			//
			this.IsHierarchyUpdateSuppressed = true;
			this.IsSelected = this.GetCurrentIsSelectedState();
			this.IsHierarchyUpdateSuppressed = false;

			if (FilterMembers != null)
			{
				foreach (var filterMemeber in FilterMembers)
					((ISupportTransactions)filterMemeber).RollbackChanges();
			}
		}

		/// <summary>
		/// __INTERNAL USE ONLY__
		/// Adds a filter member to the filter member list.
		/// </summary>
		/// <param name="filterMember">The filter member to be added to the collection.</param>
		public void AddFilterMember(IFilterMember filterMember)
		{
			if (null == filterMember)
				throw new ArgumentNullException("filterMember");

			// We need to make sure we don't alter the collection while iterating it.
			lock (this.InternalFilterMembers)
			{
				this.InternalFilterMembers.Add(filterMember);
				this.OnAddFilterMember(filterMember);
				this.OnPropertyChanged(FilterMember.FilterMembersPropertyName);
				this.OnPropertyChanged(FilterMember.HasChildrenPropertyName);
			}	
		}

		/// <summary>
		/// __INTERNAL USE ONLY__
		/// Adds multiple filter members to the filter member list.
		/// </summary>
		/// <param name="filterMembers">An observable collection of filter member to be added to the collection.</param>
		public void AddFilterMembers(ObservableCollection<IFilterMember> filterMembers)
		{
			if (null == filterMembers)
				throw new ArgumentNullException("filterMembers");

			// We need to make sure we don't alter the collection while iterating it.
			lock (this.InternalFilterMembers)
			{
				// Each child added would raise change events, so they are suppressed and raised
				// once at the end, and only when something was added. HasChildren is not raised
				// here.
				this._suppressPropertyChanged = true;

				foreach (var filterMember in filterMembers)
					this.AddFilterMember(filterMember);

				this._suppressPropertyChanged = false;

				if (filterMembers.Count > 0)
					this.OnPropertyChanged(FilterMember.FilterMembersPropertyName);
			}
		}

		public void ClearFilterMembers()
		{
			// We need to make sure we don't alter the collection while iterating it.
			lock (this.InternalFilterMembers)
			{
				int count;
				if (this.InternalFilterMembers != null)
				{
					count = this.InternalFilterMembers.Count;
					if (count > 0)
					{
						this._suppressPropertyChanged = true;

						// Members are removed from the last index back to the first, so removing
						// one does not shift the items still to be visited.
						for (int i = count - 1; i >= 0; i--)
						{
							IFilterMember fm = this.InternalFilterMembers[i];
							this.RemoveFilterMember(fm);
						}

						this._suppressPropertyChanged = false;

						this.OnPropertyChanged(FilterMember.FilterMembersPropertyName);
					}
				}
			}	
		}

		/// <summary>
		/// __INTERNAL USE ONLY__
		/// Removes a filter member to the filter member list.
		/// </summary>
		/// <param name="filterMember">The filter member to removed from the collection.</param>
		public void RemoveFilterMember(IFilterMember filterMember)
		{
			if (null == filterMember)
				throw new ArgumentNullException("filterMember");

			// We need to make sure we don't alter the collection while iterating it.
			lock (this.InternalFilterMembers)
			{
				this.InternalFilterMembers.Remove(filterMember);
				this.OnRemoveFiterMember(filterMember);
				this.OnPropertyChanged(FilterMember.FilterMembersPropertyName);
			}
		}

		protected virtual void OnAddFilterMember(IFilterMember filterMember)
		{

		}
		protected virtual void OnRemoveFiterMember(IFilterMember filterMember)
		{

		}

		protected virtual bool? GetCurrentIsSelectedState()
		{
			return this.FilterSource.IsSelected;
		}

		protected virtual void OnSelectionChanged()
		{
			// Instead of just supressing the prop change, we should invoke this only
			// once we have done the update at the end.
			//
			if (!this.IsHierarchyUpdateSuppressed)
			{
				this.UpdateChildrenState(this._isSelected);
				this.UpdateParentState();
			}
		}

		protected virtual void OnSelectionChangeCommited()
		{
			if (null != this.SelectionChangeCommited)
				this.SelectionChangeCommited(this, EventArgs.Empty);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this._suppressPropertyChanged)
				return;

			if (null != this.PropertyChanged)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private void UpdateChildrenState(bool? isSelected)
		{
			if (this._skipChildrenUpdate)
				return;

			this._isUpdatingChildrenState = true;

			// We need to make sure we don't alter the collection while iterating it.
			//
			if (this.FilterMembers != null && isSelected.HasValue)
			{
				// The cast assumes every child is a FilterMember, because private flags are set on
				// each one.
				foreach (FilterMember child in this.FilterMembers)
				{
					// This flag marks the child's change as coming from the tree, so the child
					// does not report itself as the change source.
					child._isModifiedByHiearchyChange = true;

					// We should set the filter source's state.
					//
					if (this._isFilterSourceSelectionChanged)
					{
						// A null (mixed) state is never passed to children, as the HasValue check
						// above shows. Only a definite true or false reaches the whole subtree.
						child.FilterSource.IsSelected = isSelected;
					}
					else
					{
						child.IsSelected = isSelected;
					}

					child._isModifiedByHiearchyChange = false;
				}
			}

			this._isUpdatingChildrenState = false;
		}

		private void UpdateParentState()
		{
			FilterMember parentFilter = (FilterMember)ParentMember;
			// The parent is skipped while it is pushing its own state down. Otherwise each child
			// would recompute the parent in the middle of that update.
			if (parentFilter != null && !parentFilter._isUpdatingChildrenState)
			{
				parentFilter._isModifiedByHiearchyChange = true;

				if (!IsSelected.HasValue)
				{
					// We should set the filter source's state.
					//
					if (this._isFilterSourceSelectionChanged)
						ParentMember.FilterSource.IsSelected = null;
					else
						ParentMember.IsSelected = null;
				}
				else
				{
					// We need to make sure we don't alter the collection while iterating it.
					foreach (IFilterMember item in ParentMember.FilterMembers)
					{
						// If any sibling differs from this member, the parent becomes mixed (null)
						// and the check stops early.
						if (item.IsSelected != IsSelected)
						{
							// We should set the filter source's state.
							//
							if (this._isFilterSourceSelectionChanged)
								ParentMember.FilterSource.IsSelected = null;
							else 
								ParentMember.IsSelected = null;

							parentFilter._isModifiedByHiearchyChange = false;
							return;
						}
					}
					
					// All siblings agree, so the parent takes their value. _skipChildrenUpdate
					// stops the parent from writing the same value back down to these children.
					parentFilter._skipChildrenUpdate = true;
					// We should set the filter source's state.
					//
					if (this._isFilterSourceSelectionChanged)
						ParentMember.FilterSource.IsSelected = IsSelected;
					else
						ParentMember.IsSelected = IsSelected;

					parentFilter._skipChildrenUpdate = false;
				}

				parentFilter._isModifiedByHiearchyChange = false;
			}
		}

		IEnumerable<ICoreMember> ICoreMember.GetChildren()
		{
			return this._internalFilterMembers.OfType<ICoreMember>();
		}

		string ICoreMember.HierarchyUniqueName
		{
			get { return this.FilterViewModel.Hierarchy.UniqueName; }
		}

		int ICoreMember.LevelDepth
		{
			get { return Member.LevelDepth; }
		}
	}
}
