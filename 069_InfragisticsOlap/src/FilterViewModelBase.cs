/*
 * Maintains a filter view model for one OLAP hierarchy: it asks the data provider to load members
 * asynchronously, turns each loaded IMember into an IFilterMember, and keeps a flat index of those
 * filter members by member UniqueId next to the root-level collection it exposes read-only.
 * Provider completions route through ProviderLoadMembersCompleted into the Fill methods, which
 * build one level of children or a whole subtree. IsSelected changes raised by filter members feed
 * a list of uncommitted members that drives HasPendingChanges, CommitChanges and RollbackChanges,
 * and also recompute the tri-state IsAllSelected. Text search requests the whole hierarchy once,
 * then debounces the search on a 150 ms dispatcher timer and marks matches once that load has
 * finished. AttachToProvider and DetachFromProvider must be called in pairs, since together they
 * count outstanding loads and gate the WaitToLoad signal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using System.Threading;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Data.Base.EventArgs;
using System.Collections.Specialized;

namespace Infragistics.Olap
{
	#region FilterViewModelBase

	/// <summary>
	/// Represents a filter view model that uses provided members as a filter values source.
	/// </summary>
	/// <inheritdoc />
	public class FilterViewModelBase : ViewModelBase, IFilterViewModel, IAreaItemViewModel, IComparable, ISupportTransactions, INotifyPropertyChanged
	{
		#region Private Members

		/// <summary>
		/// Writable root-level filter members behind FilterMembers, rebuilt by
		/// FillFromLevelMembers; it stays null until the first root-level fill.
		/// </summary>
		private ObservableCollection<IFilterMember> _filterMembersCollection;

        /// <summary>
        /// Index of registered filter members at any depth, keyed by member UniqueId.
        /// RegisterFilterMembers and the collection Add handler insert only absent keys, so the
        /// first filter member registered for an id is the one kept; the Remove handler drops the
        /// key.
        /// </summary>
        private IDictionary<Int32, IFilterMember> _memberFilterMembers = new Dictionary<Int32, IFilterMember>();
        /// <summary>
        /// Filter members whose selection differs from their committed state.
        /// ProcessIsSelectedStateCommited keeps each member in it at most once, HasPendingChanges
        /// is derived from whether it is empty, and CommitChanges clears it.
        /// </summary>
        private IList<IFilterMember> _nonCommitedSelectionStateMembers = new List<IFilterMember> ();
        /// <summary>
        /// Starts unsignaled; reset by the first AttachToProvider of a batch and set by a provider
        /// completion that finds IsLoadingMembers false.
        /// </summary>
        private ManualResetEvent _waitToLoad = new ManualResetEvent(false);

		#endregion

		#region Public Members

		/// <summary>
		/// Gets the name of the FilterMembers property.
		/// </summary>
		public const string FilterMembersPropertyName = "FilterMembers";

		/// <summary>
		/// Gets the name of the IsExpanded property.
		/// </summary>
		public const string IsExpandedPropertyName = "IsExpanded";

		#endregion

		#region Private Fields

		/// <summary>
		/// Read-only wrapper replaced on each root-level fill, so the property change hands
		/// bindings a new collection instance.
		/// </summary>
		private ReadOnlyObservableCollection<IFilterMember> _filterMembers;

		/// <summary>
		/// While false, assigning IsAllSelected only records the computed tri-state instead of
		/// pushing true or false down to every root member; it is cleared around each recomputation
		/// so the recomputed value does not overwrite member selection.
		/// </summary>
		private bool _setAllItems = true;
		/// <summary>
		/// Count of AttachToProvider calls not yet matched by DetachFromProvider; the provider
		/// completion handler stays subscribed while it is above zero.
		/// </summary>
		private int _providerSimultaneouslyCalls = 0;
		private bool _isLoadingMembers = false;
		/// <summary>
		/// Null means the root members hold a mix of selected and unselected states.
		/// </summary>
		private bool? _isAllSelected = null;
		private bool _hasPendingChanges = false;

        /// <summary>
        /// Set when the full-hierarchy load started by SelectMatchingFilterMembers completes; until
        /// then debounced search ticks do nothing.
        /// </summary>
        private bool _hierarchyIsLoaded = false;
        /// <summary>
        /// Stops repeated searches from requesting the full hierarchy again; it is cleared only
        /// when that load is cancelled.
        /// </summary>
        private bool _hierarchyIsLoading = false;
        /// <summary>
        /// Debounce timer for search text, created on the first PushSelect.
        /// </summary>
        private DispatcherTimer _selectTimer = null;
        /// <summary>
        /// Tick handler of the pending search, kept so ClearSelect can unhook it; each PushSelect
        /// replaces it.
        /// </summary>
        private EventHandler _selectTimerHandler = null;

		#endregion // Private Fields

		#region Constructor

		/// <summary>
		/// Constructs an empty ViewModel.
		/// </summary>
		protected FilterViewModelBase()
		{
			// Both constructors leave ParentInFront true unless a caller changes it.
			ParentInFront = true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="olapViewModel">OLAP View Model <seealso cref="IOlapViewModel"/></param>
		/// <param name="provider">Client side data provider.<seealso cref="IDataProvider"/></param>
		/// <param name="cube">Cube that this ViewModel is based on <seealso cref="ICube"/></param>
		/// <param name="hierarchy">Dimension hierarchy <seealso cref="IHierarchy"/></param>
		public FilterViewModelBase(IOlapViewModel olapViewModel, IDataProvider provider, ICube cube, IHierarchy hierarchy)
			: this()
		{
			this.ViewModel = olapViewModel;
			this.DataProvider = provider;
			this.Cube = cube;
			this.Hierarchy = hierarchy;

            // The advanced filter view model exists only when the OLAP view model also implements
            // ISupportFilters; otherwise AdvancedFilterViewModel stays null.
            if (olapViewModel as ISupportFilters != null)
            {
                this.AdvancedFilterViewModel = new AdvancedFilterViewModel(this, olapViewModel, hierarchy);
            }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the OLAP ViewModel <see cref="IOlapViewModel"/>
		/// </summary>
		public IOlapViewModel ViewModel { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance has unapplied changes.
		/// </summary>
		public bool HasPendingChanges 
        {
            get
            {
                return _hasPendingChanges;
            }

            protected set
            {
                // Raising only on an actual change keeps repeated equal assignments, such as the
                // per-member loop in SelectLoadedMatchingFilterMembers, from notifying listeners
                // again.
                if (this._hasPendingChanges != value)
                {
                    _hasPendingChanges = value;
                    OnPropertyChanged("HasPendingChanges");
                }
            }
        } 
        
        /// <summary>
		/// Hierarchy caption.
		/// </summary>
		public string Caption
		{
			get
			{
				return this.Hierarchy == null ? null : this.Hierarchy.Caption;
			}
		}

		/// <summary>
		/// Object used to compare this view model with another.
		/// <seealso cref="System.IComparable"/>
		/// </summary>
		public object CompareKey
		{
			get
			{
				// The hierarchy is the key, so CompareTo reports 0 for any area item whose key
				// equals this hierarchy.
				return this.Hierarchy;
			}
		}

		/// <summary>
		/// Gets or sets whether the filter has been changed.
		/// </summary>
		public bool IsDirty { get; set; }

		/// <summary>
		/// Gets a collection of <see cref="IFilterMember"/> items.
		/// </summary>
		public ReadOnlyObservableCollection<IFilterMember> FilterMembers
		{
			get { return this._filterMembers; }
			private set
			{
				this._filterMembers = value;
				OnPropertyChanged(FilterMembersPropertyName);
			}
		}

		/// <summary>
		/// Gets data provider <see cref="IDataProvider"/>
		/// </summary>
		public IDataProvider DataProvider { get; private set; }

		/// <summary>
		/// Gets the filter members collection.
		/// </summary>
		internal ObservableCollection<IFilterMember> FilterMembersCollection
		{
			get
			{
				return this._filterMembersCollection;
			}
		}

		/// <summary>
		/// Gets ICube 
		/// </summary>
		private ICube Cube { get; set; }

		/// <summary>
		/// Gets IHierarchy
		/// </summary>
		public IHierarchy Hierarchy { get; private set; }

		/// <summary>
		/// Gets or sets parent in front
		/// </summary>
		public Boolean ParentInFront { get; set; }

		/// <summary>
		/// Gets whether any of the FilterMembers are being loaded.
		/// </summary>
		public bool IsLoadingMembers
		{
			get { return this._isLoadingMembers; }
			private set
			{
				if (this._isLoadingMembers != value)
				{
					this._isLoadingMembers = value;
					OnPropertyChanged("IsLoadingMembers");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether all <see cref="IFilterMember"/> are selected.
		/// </summary>
		/// <seealso cref="IFilterViewModel.FilterMembers"/>
		public bool? IsAllSelected
		{
			get { return this._isAllSelected; }
			set
			{
				if (this._isAllSelected != value)
				{
					this._isAllSelected = value;
					// True or false selects or clears every root member through SelectAll; null
					// only records a mixed state and leaves members untouched.
					if (this._isAllSelected.HasValue && this._setAllItems)
					{
						SelectAll((this._isAllSelected == true));
					}

					OnPropertyChanged("IsAllSelected");
				}
			}
		}

		IAdvancedFilterViewModel _afvm ;
		/// <summary>
		/// Gets the advanced filter view model.
		/// </summary>
		public IAdvancedFilterViewModel AdvancedFilterViewModel
		{
			get
            {
                return _afvm;
			}
            private set
            {
                _afvm = value;
            }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Wait until FilterViewModels finish loading.
		/// </summary>
		public void WaitToLoad()
		{
			// AttachToProvider resets the signal when a load starts, so a finished load returns at
			// once; otherwise the caller blocks until a completion finds loading finished. Calling
			// this on the thread that delivers LoadMembersCompleted blocks that thread.
			this._waitToLoad.WaitOne();
		}

		/// <summary>
		/// Detaches from provider.
		/// </summary>
		public virtual void DetachFromProvider()
		{
			// The count never drops below zero; the handler is removed and IsLoadingMembers
			// cleared only when the last outstanding load is matched.
			if (this._providerSimultaneouslyCalls > 0)
				this._providerSimultaneouslyCalls--;

			if (this._providerSimultaneouslyCalls == 0)
			{
				this.IsLoadingMembers = false;
				this.DataProvider.LoadMembersCompleted -= new EventHandler<AsyncCompletedEventArgs>(
					ProviderLoadMembersCompleted);
			}
		}

		/// <summary>
		/// Attaches to provider.
		/// </summary>
		public virtual void AttachToProvider()
		{
			// Only the first attach of a batch resets the wait handle, raises IsLoadingMembers and
			// subscribes. Example: two expansions before either completes give a count of 2 with a
			// single subscription.
			if (this._providerSimultaneouslyCalls == 0)
			{
				this._waitToLoad.Reset();
				this.IsLoadingMembers = true;
				this.DataProvider.LoadMembersCompleted += new EventHandler<AsyncCompletedEventArgs>(
					ProviderLoadMembersCompleted);
			}

			this._providerSimultaneouslyCalls++;
		}

		/// <summary>
		/// Loads the filter members async from provider or from cache if the member is loaded.
		/// </summary>
		public void LoadFilterMembersAsync()
		{
			// With no hierarchy nothing is attached, so the outstanding count is unchanged.
			if (this.Hierarchy != null)
			{
				AttachToProvider();
				// ProviderLoadMembersCompleted accepts a completion carrying this first Level as
				// UserState and fills the root collection from it.
				DataProvider.LoadMembersAsync(this.Cube, this.Hierarchy.Levels[0]);
			}
		}

        /// <summary>
        /// Occurs when filter members have been loaded.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadFilterMembersCompleted;

        /// <summary>
        /// Occurs when the selection of filter members changes.
        /// </summary>
        public event EventHandler<EventArgs> SelectionChanged;

        /// <summary>
        /// Revert all changes to commited state.
        /// </summary>
        public void RollbackChanges()
        {
            // Each root member reverts itself through its own ISupportTransactions implementation.
            if (HasPendingChanges)
            {
                if (FilterMembers != null)
                {
                    foreach (IFilterMember member in FilterMembers)
                    {
                        ((ISupportTransactions)member).RollbackChanges();
                    }
                }

                HasPendingChanges = false;
            }
        }

		/// <summary>
		/// Commits all changes and reflect them in actual reporter.
		/// </summary>
        public void CommitChanges()
        {
            if (HasPendingChanges)
            {
                // Ordering by LevelDepth puts ancestors before descendants, so the shallowest
                // pending member is committed first. Example: pending members at depths 2, 0, 1
                // are handled in the order 0, 1, 2.
                IList<IFilterMember> filterMembersOrderedByLevelDepth = _nonCommitedSelectionStateMembers
                    .OrderBy(fm => fm.Member.LevelDepth)
                    .ToList();

                CommitChangesForMemberHierarchy(filterMembersOrderedByLevelDepth);

                _nonCommitedSelectionStateMembers.Clear();
                HasPendingChanges = false;
            }
        }

        /// <summary>
        /// Takes the first remaining member, drops its pending descendants from the list, commits
        /// it, then recurses on what is left; the list passed in is consumed, and recursion depth
        /// equals the number of members committed.
        /// </summary>
        private void CommitChangesForMemberHierarchy(IList<IFilterMember> filterMembers)
        {
            if (filterMembers.Count > 0)
            {
                IFilterMember uppermostFilterMember = filterMembers[0];
                filterMembers.Remove(uppermostFilterMember);

                // Descendants reached here are never committed on their own; only their ancestor's
                // CommitChanges call is made for them.
                RemoveMemberChildrenFromList(uppermostFilterMember, filterMembers);

                ((ISupportTransactions)uppermostFilterMember).CommitChanges();

                CommitChangesForMemberHierarchy(filterMembers);
            }
        }

        /// <summary>
        /// Descends only through children that report pending changes. An unchanged child stops the
        /// walk, so a changed grandchild below it stays in the list and is committed separately.
        /// </summary>
        private void RemoveMemberChildrenFromList(IFilterMember parentFilterMember, IList<IFilterMember> filterMembers)
        {
            if (parentFilterMember.FilterMembers != null)
            {
                foreach (IFilterMember childFilterMember in parentFilterMember.FilterMembers)
                {
                    if (((ISupportTransactions)childFilterMember).HasPendingChanges)
                    {
                        filterMembers.Remove(childFilterMember);
                        RemoveMemberChildrenFromList(childFilterMember, filterMembers);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the filter member by a given Member.
        /// </summary>
        /// <param name="member">Member.<seealso cref="IMember"/></param>
        /// <returns>FilterMember</returns>
        public IFilterMember GetFilterMember(IMember member)
        {
            // Returns null when no filter member is registered for the id; a null member throws
            // when its UniqueId is read.
            var memberUniqueId = member.UniqueId;

            IFilterMember foundMember;
            _memberFilterMembers.TryGetValue(memberUniqueId, out foundMember);

            return foundMember;
        }

        /// <summary>
        /// Gets the filter member by a given Member.
        /// </summary>
        /// <param name="memberUniqueId">Member UniqueID.</param>
        /// <returns>FilterMember</returns>
        public IFilterMember GetFilterMember(Int32 memberUniqueId)
        {
            IFilterMember foundMember;
            _memberFilterMembers.TryGetValue(memberUniqueId, out foundMember);
            return foundMember;
        }

        /// <summary>
        /// Determines whether the filter member by a given Member exists.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>
        ///   <c>true</c> if contains filter member; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsFilterMember(IMember member)
        {
            // Looks only at the flat index, so it sees members at any depth that were registered.
            return this._memberFilterMembers.ContainsKey(member.UniqueId);
        }

        /// <summary>
        /// Asynchronously selects matching filter members.
        /// </summary>
        /// <param name="search">Search input.</param>
        public void SelectMatchingFilterMembers(String search)
        {
            // The full hierarchy is requested only once per successful load. The one-shot handler
            // removes itself on the first LoadMembersCompleted the provider raises after
            // subscribing and treats that completion as the hierarchy load.
            if (!_hierarchyIsLoaded && !_hierarchyIsLoading)
            {
                EventHandler<AsyncCompletedEventArgs> loadCompletedHandler = null;
                loadCompletedHandler = (s,e) =>
                    {
                        // remove this handler
                        this.DataProvider.LoadMembersCompleted -= loadCompletedHandler;

                        // On cancellation the loading flag is cleared so a later search asks
                        // again, and the pending debounced search is dropped; _hierarchyIsLoaded
                        // stays false.
                        if (e.Cancelled)
                        {
                            this._hierarchyIsLoading = false;
                            this.ClearSelect();
                            return;
                        }

                        this._hierarchyIsLoaded = true;
                    };

                this.DataProvider.LoadMembersCompleted += loadCompletedHandler;
                this.DataProvider.LoadMembersAsync(this.Cube, Hierarchy); // will load all filterMember.Members

                this._hierarchyIsLoading = true;
            }

            // The search is scheduled even while the hierarchy is still loading; its tick returns
            // early without stopping the timer, so it retries every 150 ms until the load has
            // finished.
            this.PushSelect(search);
        }

        /// <summary>
        /// See base <see cref="IComparable"/>
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            // Any object that is not an IAreaItemViewModel, including null, or whose key is null
            // or different, gives -1.
            var otherAreaViewModel = obj as IAreaItemViewModel;
            if ((otherAreaViewModel != null)
                && (otherAreaViewModel.CompareKey != null)
                && (otherAreaViewModel.CompareKey.Equals(this.CompareKey)))
                return 0;
            else
                return -1;
        }

        #endregion // Public Methods

        #region Protected Methods

        /// <summary>
        /// Generates filter members.
        /// </summary>
        /// <param name="members">The members.</param>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        protected virtual ObservableCollection<IFilterMember> GenerateFilterMembers(IEnumerable<IMember> members, IFilterMember parent)
        {
			ObservableCollection<IFilterMember> result = new ObservableCollection<IFilterMember>();

            IFilterMember filterMember;
			// Members are emitted in OrderByKey order. A filter member already registered for a
			// UniqueId is reused, so one member keeps one filter member instance across repeated
			// fills.
			foreach ( IMember member in members.OrderBy( m => m.OrderByKey ) )
			{
				filterMember = GetFilterMember(member.UniqueId);

				if (filterMember == null)
				{
					// Newly created filter members are not registered here; callers pass the
					// result to RegisterFilterMembers.
					IFilterSource filterSource = GetMemberFilterSource(member);
					filterMember = (IFilterMember)filterSource;
				}
				result.Add(filterMember);
			} // foreach IMember

			return result;
		}

        /// <summary>
        /// Called when [selection changed].
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            if (this.SelectionChanged != null)
                this.SelectionChanged(this, EventArgs.Empty);
        }

        #endregion // Protected Methods

        #region Internal Methods

        /// <summary>
        /// Gets the filter member source by a given member.
        /// </summary>
        /// <param name="member">Member.<seealso cref="IMember"/></param>
        /// <returns>Generated filter member source <seealso cref="IFilterSource"/></returns>
        protected virtual IFilterSource GetMemberFilterSource(IMember member)
        {
            IFilterMember filterMember = null;
            // The parent filter member is looked up in the index; an unregistered parent or a root
            // member passes null as the parent.
            if (member.ParentMember != null)
            {
                filterMember = GetFilterMember(member.ParentMember);
            }

            // ViewModel must be a DataSourceBase, or the cast throws InvalidCastException.
            var createdFilterMember = ((DataSourceBase)ViewModel).CreateFilterMember(
                this,
                filterMember,
                member,
                null);

            // GenerateFilterMembers casts this FilterSource back to IFilterMember.
            return createdFilterMember.FilterSource;
        }

        internal void RegisterFilterMembers(IEnumerable<IFilterMember> filterMembers)
        {
            foreach (IFilterMember filterMember in filterMembers)
            {
                var memberUniqueId = filterMember.Member.UniqueId;

                // Duplicate ids are skipped, so an existing entry is never overwritten.
                if (!_memberFilterMembers.ContainsKey(memberUniqueId))
                {
                    _memberFilterMembers.Add(memberUniqueId, filterMember);
                }
            }
        }

		#endregion // Internal Methods

		#region Private Methods

		private void SelectAll(bool select)
		{
			if (FilterMembers != null)
			{
				foreach (IFilterMember filterMember in FilterMembers)
				{
					filterMember.IsSelected = select;
				}
			}
		}

		/// <summary>
		/// Counts root members only. Example: 3 of 3 selected gives true, 0 selected with 3 false
		/// gives false, any mix gives null. An empty collection gives true because 0 equals 0; a
		/// null collection gives null.
		/// </summary>
		private bool? GetSelectAllCurrentValue()
		{
			if (FilterMembers != null)
			{
				int selectedCount = FilterMembers.Where(fm => fm.IsSelected == true).Count();
				int unSelectedCount = FilterMembers.Where(fm => fm.IsSelected == false).Count();

				if (selectedCount == FilterMembers.Count)
				{
					return true;
				}
				else if (unSelectedCount == FilterMembers.Count)
				{
					return false;
				}
			}

			return null;
		}

        /// <summary>
        /// Child filter members are always generated and registered, but the parent's child list is
        /// replaced only while it is not loaded. With drillDown the method recurses into every
        /// child, filling the whole subtree below the member.
        /// </summary>
        private void FillFromFilterMemberMembers(IFilterMember filterMemberToFill, Boolean drillDown = false )
        {
            var wasFilterMemberMembersLoaded = filterMemberToFill.IsLoaded;

            var members = this.GenerateFilterMembers(filterMemberToFill.Member.Members, filterMemberToFill);
            RegisterFilterMembers(members);

            // If the member was already loaded, the generated members are indexed but its existing
            // children stay as they are.
            if (!wasFilterMemberMembersLoaded
                && !filterMemberToFill.IsLoaded)
            {
                filterMemberToFill.ClearFilterMembers();
                filterMemberToFill.AddFilterMembers(members);
                filterMemberToFill.IsLoaded = true;
            }

            if (drillDown)
            {
                foreach (IFilterMember childFilterMember in filterMemberToFill.FilterMembers)
                {
                    FillFromFilterMemberMembers(childFilterMember, true);
                }
            }        
        }

        /// <summary>
        /// Does nothing before the first PushSelect; afterwards it stops the timer and unhooks the
        /// pending handler, leaving the timer for reuse.
        /// </summary>
        private void ClearSelect()
        {
            if (_selectTimer == null)
            {
                return;
            }

            if (_selectTimer.IsEnabled)
            {
                _selectTimer.Stop();
            }

            if (_selectTimerHandler != null)
            {
                _selectTimer.Tick -= _selectTimerHandler;
                _selectTimerHandler = null;
            }
        }

        private void PushSelect(String search)
        {
            if (_selectTimer == null)
            {
                _selectTimer = new DispatcherTimer();
                // 150 ms is the debounce window: the search runs only after this much time without
                // another PushSelect.
                _selectTimer.Interval = new TimeSpan(0, 0, 0, 0, 150);
            }

            // Restarting cancels the previous pending search, so only the latest text runs.
            // Example: typing "a" then "ab" within 150 ms runs only "ab".
            this.ClearSelect();

            _selectTimerHandler = (s,e) =>
                {
                    if (!_hierarchyIsLoaded)
                    {
                        return;
                    }

                    // Stopping and unhooking first makes each pushed search run at most once.
                    ClearSelect();
                    SelectLoadedMatchingFilterMembers(search);
                };

            _selectTimer.Tick += _selectTimerHandler;
            _selectTimer.Start();
        }

        /// <summary>
        /// While true, IsSelected changes skip per-member pending bookkeeping;
        /// SelectLoadedMatchingFilterMembers catches up after the batch.
        /// </summary>
        Boolean _postponeHasPendingChangesUpdate = false;

        private void SelectLoadedMatchingFilterMembers(String search)
        {
            this._postponeHasPendingChangesUpdate = true;

            // A null or empty search selects and collapses every root member.
            if (search == null || search.Length == 0)
            {
                // select everything
                foreach (IFilterMember filterMember in FilterMembers)
                {
                    filterMember.IsSelected = true;
                    filterMember.IsExpanded = false;
                }
            }
            else
            {
                // Matching walks the loaded members of the first level; a null match array means
                // nothing matched anywhere, so every root member is deselected and collapsed.
                if (this.Hierarchy != null && this.Hierarchy.Levels != null && this.Hierarchy.Levels.Count > 0)
                {
                    var matches = FindMatchingMembers(this.Hierarchy.Levels[0].Members, search);
                    if (matches != null)
                    {
                        SelectLoadedMatchingFilterMembersImpl(matches, FilterMembers);
                    }
                    else
                    {
                        // deselect everything
                        foreach (IFilterMember filterMember in FilterMembers)
                        {
                            filterMember.IsSelected = false;
                            filterMember.IsExpanded = false;
                        }
                    }
                }
            }

            this._postponeHasPendingChangesUpdate = false;

            // Bookkeeping catches up only for root members once the batch ends; HasPendingChanges
            // is reassigned on each pass and keeps the value from the last.
            foreach (IFilterMember filterMember in FilterMembers)
            {
                this.ProcessIsSelectedStateCommited(filterMember);
                HasPendingChanges = _nonCommitedSelectionStateMembers.Count > 0;
            }
        }

        /// <summary>
        /// Walks filter members alongside the match tree. A member with matching descendants is
        /// expanded and recursed into without setting its own IsSelected; a matched member without
        /// matching descendants is selected from IsMatch and collapsed; a member absent from the
        /// tree is deselected and collapsed. Example: search "cal" under root "USA" with child
        /// "California" expands USA and selects California.
        /// </summary>
        private void SelectLoadedMatchingFilterMembersImpl(MemberWrapper[] matchingMembers, IEnumerable<IFilterMember> filterMembers)
        {
            foreach (IFilterMember filterMember in filterMembers)
            {
                MemberWrapper mw = matchingMembers.FirstOrDefault(m => (m.Member == filterMember.Member));
                if (mw != null)
                {
                    if (mw.Children != null && mw.Children.Length > 0)
                    {
                        // preselect
                        filterMember.IsExpanded = true;

                        SelectLoadedMatchingFilterMembersImpl(mw.Children, filterMember.FilterMembers);
                    }
                    else
                    {
                        filterMember.IsSelected = mw.IsMatch;
                        filterMember.IsExpanded = false;
                    }
                }
                else
                {
                    filterMember.IsSelected = false;
                    filterMember.IsExpanded = false;
                }
            }
        }

        /// <summary>
        /// Node of the match tree: Children is null when no descendant matched, and IsMatch tells
        /// whether the member's own caption matched.
        /// </summary>
        private class MemberWrapper
        {
            public IMember Member { get; set; }
            public MemberWrapper[] Children { get; set; }
            public Boolean IsMatch { get; set; }
        }

        private MemberWrapper[] FindMatchingMembers(IEnumerable<IMember> members, String search)
        {
            // One stack is shared by every recursive call as scratch space for collecting kept
            // wrappers.
            Stack<MemberWrapper> workingStack = new Stack<MemberWrapper>();
            return FindMatchingMembersImpl(members, search, workingStack);
        }

        /// <summary>
        /// Depth-first: each member's children are searched before its own caption. A member is
        /// kept if it matches or has a kept descendant. Returns null, never an empty array, when
        /// nothing at this level is kept.
        /// </summary>
        private MemberWrapper[] FindMatchingMembersImpl(IEnumerable<IMember> members, String search, Stack<MemberWrapper> workingStack)
        {
            int stackArrayCount = 0;

            foreach (IMember member in members)
            {
                MemberWrapper[] children = null;
                if (member.Members != null && member.Members.Count > 0)
                {
                    children = FindMatchingMembersImpl(member.Members, search, workingStack);
                }

                // Upper-casing both sides with the invariant culture makes the substring test
                // case-insensitive. Example: "cal" matches "California".
                Boolean isMatch = member.Caption.ToUpperInvariant().Contains(search.ToUpperInvariant());

                if (children != null || isMatch)
                {
                    MemberWrapper wrapper = new MemberWrapper();
                    wrapper.Member = member;
                    wrapper.IsMatch = isMatch;
                    wrapper.Children = children;

                    // Nested calls pop everything they push before returning, so this call's
                    // wrappers sit on top of the stack when it builds its array.
                    workingStack.Push(wrapper);
                    stackArrayCount++;
                }
            }

            MemberWrapper[] outArray = null;
            if (stackArrayCount > 0)
            {
                outArray = new MemberWrapper[stackArrayCount];
                // Filling from the last index down restores the order the members were visited in.
                // Example: pushes A, B, C pop as C into 2, B into 1, A into 0.
                for (int i = stackArrayCount - 1; i >= 0; i--)
                {
                    outArray[i] = workingStack.Pop();
                }
            }

            return outArray;
        }

		/// <summary>
		/// Replaces the root collection, indexes it, and hooks property and child-collection events
		/// on every root as well as the root collection itself. Every generated root must be a
		/// FilterMember, or the foreach cast throws.
		/// </summary>
		private void FillFromLevelMembers(ILevel levelToFill)
		{
			this._filterMembersCollection = this.GenerateFilterMembers(levelToFill.Members, null);

            RegisterFilterMembers(_filterMembersCollection);

            foreach ( FilterMember fm in _filterMembersCollection )
            {
                fm.PropertyChanged += FilterMemberPropertyChanged;
                fm.InternalFilterMembers.CollectionChanged += FilterMembersCollectionChanged;
            }

            _filterMembersCollection.CollectionChanged += FilterMembersCollectionChanged;

			this.FilterMembers = new ReadOnlyObservableCollection<IFilterMember>(this._filterMembersCollection);

			// Without clearing the flag, a computed true or false would call SelectAll and
			// overwrite the loaded selection.
			this._setAllItems = false;
			this.IsAllSelected = GetSelectAllCurrentValue();
			this._setAllItems = true;
		}

		private void FillFromHierarchyMembers(IHierarchy hierarchy)
		{
			// Used for a whole-hierarchy completion: the root level is filled, then every root's
			// subtree is filled by drill-down.
			ILevel levelToFill = hierarchy.Levels[0];

			FillFromLevelMembers(levelToFill);

            foreach (IFilterMember childFilterMember in FilterMembers)
            {
                FillFromFilterMemberMembers(childFilterMember, true);
            }
        }

        #region Provider Handlers

        /// <summary>
        /// UserState identifies the request: a Level is handled only when it is this hierarchy's
        /// first level, a FilterMember only when its member belongs to this hierarchy, a Hierarchy
        /// always. Only a handled completion detaches and raises LoadFilterMembersCompleted; a
        /// cancelled or unrelated one leaves the outstanding count unchanged.
        /// </summary>
        private void ProviderLoadMembersCompleted(object sender, AsyncCompletedEventArgs e)
		{
			Hierarchy h = e.UserState as Hierarchy;
			Level l = e.UserState as Level;
			FilterMember fm = e.UserState as FilterMember;

			bool auxSuccess = false;

			if (!e.Cancelled)
			{
				if (l != null && Hierarchy.Levels[0] == l)
				{
					FillFromLevelMembers(l);
					auxSuccess = true;
				}

				if (fm != null && fm.Member.ParentLevel.ParentHierarchy == Hierarchy)
				{
					FillFromFilterMemberMembers(fm);
					auxSuccess = true;
				}

				if (h != null)
				{
					FillFromHierarchyMembers(h);
					auxSuccess = true;
				}
			}

			if (auxSuccess)
			{
                DetachFromProvider();

                if (this.LoadFilterMembersCompleted != null)
                {
                    this.LoadFilterMembersCompleted(this, e);
                }
			}

            // Example: with two loads outstanding, the first handled completion drops the count to
            // 1 and waiters stay blocked; the second drops it to 0, clears IsLoadingMembers and
            // releases them.
            if (!IsLoadingMembers)
            {
                this._waitToLoad.Set();
            }
        }

        /// <summary>
        /// Keeps the index and event hooks in step with child collections: the handler is hooked on
        /// each added member's child collection, so later adds below it are registered too. Only
        /// Add and Remove are handled; other actions change nothing.
        /// </summary>
        private void FilterMembersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (FilterMember fm in e.OldItems)
                {
                    // The removed member's children are cleared before its handlers are detached
                    // and its index entry is dropped.
                    fm.ClearFilterMembers();
                    fm.InternalFilterMembers.CollectionChanged -= FilterMembersCollectionChanged;
                    fm.PropertyChanged -= FilterMemberPropertyChanged;

                    var memberUniqueId = fm.Member.UniqueId;
                    if (this._memberFilterMembers.ContainsKey(memberUniqueId))
                    {
                        this._memberFilterMembers.Remove(fm.Member.UniqueId);
                    }
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (FilterMember fm in e.NewItems)
                {
                    fm.InternalFilterMembers.CollectionChanged += FilterMembersCollectionChanged;
                    fm.PropertyChanged += FilterMemberPropertyChanged;

                    var memberUniqueId = fm.Member.UniqueId;

                    if (!this._memberFilterMembers.ContainsKey(memberUniqueId))
                    {
                        this._memberFilterMembers.Add(memberUniqueId, fm);
                    }
                }
            }
        }

        /// <summary>
        /// Expanding an unloaded member loads its children unless another load is under way, in
        /// which case the expansion triggers nothing.
        /// </summary>
        private void FilterMemberPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Load filter members async when expanded
            var filterMember = sender as IFilterMember;
            if (filterMember == null)
            {
                return;
            }

            if (e.PropertyName == IsExpandedPropertyName
                && filterMember.IsExpanded
                && !filterMember.IsLoaded
                && (!this.IsLoadingMembers))
            {
                // The member must be the concrete Member type, or the cast throws.
                Member foundMember = (Member)filterMember.Member;

                // Already-loaded members are filled at once and the completion event is raised
                // directly with the Member as UserState; otherwise the provider request completes
                // through the FilterMember branch of ProviderLoadMembersCompleted.
                if (foundMember.IsLoaded)
                {
                    this.FillFromFilterMemberMembers(filterMember);

                    if (this.LoadFilterMembersCompleted != null)
                    {
                        this.LoadFilterMembersCompleted(this, new AsyncCompletedEventArgs(null, false, foundMember));
                    }
                }
                else
                {
                    this.AttachToProvider();
                    this.DataProvider.LoadMembersAsync(this.Cube, filterMember);
                }
            }

            // Pending bookkeeping runs on every selection change outside a batch, but
            // IsAllSelected and SelectionChanged are updated only when the member reports itself
            // as the change source.
            if (e.PropertyName == "IsSelected")
            {
                if (!_postponeHasPendingChangesUpdate)
                {
                    this.ProcessIsSelectedStateCommited(filterMember);
                    HasPendingChanges = _nonCommitedSelectionStateMembers.Count > 0;
                }

                if (filterMember.IsChangeSource)
                {
                    this._setAllItems = false;
                    this.IsAllSelected = this.GetSelectAllCurrentValue();
                    this._setAllItems = true;

                    this.OnSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Removing before the conditional add keeps at most one entry per member and drops members
        /// whose selection is back at its committed state.
        /// </summary>
        private void ProcessIsSelectedStateCommited(IFilterMember filterMember)
        {
            _nonCommitedSelectionStateMembers.Remove(filterMember);

            if (((ISupportTransactions)filterMember).HasPendingChanges)
            {
                _nonCommitedSelectionStateMembers.Add(filterMember);
            }
        }

        #endregion // Provider Handlers 

        #endregion // Private Methods
    }

	#endregion // FilterViewModelBase

}
