/*
 * Lays out four field groups (rows, columns, filters and measures) inside panels taken from the
 * control template, and keeps them in step with the area collections of the owning pivot grid's
 * data source. Items report check toggles through ItemSelectionChanged, which updates
 * SelectedItems and queues the change. The queued changes are written to the data source only when
 * IsOpen turns false. They are applied as one deferred batch that adds, moves or removes area
 * items. In the other direction, the control subscribes to the data source's four area collections
 * whenever Owner or its DataSource changes. It re-checks item selection against them and, for
 * bound groups, moves an item into the group whose area just received its hierarchy.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Olap;
using Infragistics.Controls.Grids.Primitives;
using System.Collections.Specialized;
using Infragistics.Olap.Data;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// A control used to control movement of [OlapHierarchy] instances from <see cref="XamPivotGrid" />.
	/// </summary>
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Opened", GroupName = "CommonStates")]
    public class FieldChooser : Control
    {
		#region Members

        /// <summary>
        /// Backing list for SelectedItems. ItemSelectionChanged toggles membership, so an item is
        /// present after an odd number of calls for it and absent after an even number.
        /// </summary>
        IList<FieldChooserItem> _selectedItemsList;        
        /// <summary>
        /// Template parts that host the group controls. Each is null until OnApplyTemplate runs, or
        /// when the template lacks a panel of that name; a group is then kept but not shown.
        /// </summary>
        Panel _rowsGroupPanel;
        Panel _columnsGroupPanel;
        Panel _filtersGroupPanel;
        Panel _measuresGroupPanel;
        /// <summary>
        /// Toggles that are waiting to be written to the data source. A second toggle of the same
        /// item removes it again, so a check followed by an uncheck before closing writes nothing.
        /// The list is emptied only after a flush in RaiseIsOpenChanged.
        /// </summary>
        IList<FieldChooserItem> _selectionChangedItems = new List<FieldChooserItem>();

        /// <summary>
        /// Accessed through Owner, whose setter moves the PropertyChanged and data source
        /// subscriptions whenever the value changes.
        /// </summary>
        XamPivotGrid _owner;

        /// <summary>
        /// The view model whose four area collections are currently subscribed.
        /// UnsubscribeDataSource detaches from this recorded instance and not from the owner's
        /// current DataSource, so it must always be the one that was subscribed.
        /// </summary>
        IOlapViewModel _olapViewModel;

		/// <summary>
		/// Identifies the <see cref="StaysOpen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StaysOpenProperty = DependencyProperty.Register("StaysOpen", typeof(bool), typeof(FieldChooser), null);

        /// <summary>
        /// Each items source property forwards changes to OnChooserGroupItemsSourceChanged, which
        /// creates and attaches the matching group on demand before binding it.
        /// </summary>
        public static readonly DependencyProperty RowsItemsSourceProperty = DependencyProperty.Register("RowsItemsSource", typeof(IEnumerable), typeof(FieldChooser), new PropertyMetadata(OnRowsItemsSourceChanged));
        public static readonly DependencyProperty FiltersItemsSourceProperty = DependencyProperty.Register("FiltersItemsSource", typeof(IEnumerable), typeof(FieldChooser), new PropertyMetadata(OnFiltersItemsSourceChanged));
        public static readonly DependencyProperty ColumnsItemsSourceProperty = DependencyProperty.Register("ColumnsItemsSource", typeof(IEnumerable), typeof(FieldChooser), new PropertyMetadata(OnColumnsItemsSourceChanged));
        public static readonly DependencyProperty MeasuresItemsSourceProperty = DependencyProperty.Register("MeasuresItemsSource", typeof(IEnumerable), typeof(FieldChooser), new PropertyMetadata(OnMeasuresItemsSourceChanged));
        /// <summary>
        /// A change switches the visual state and, when the value becomes false, may flush the
        /// queued toggles into the data source.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(FieldChooser), new PropertyMetadata(OnIsOpenChanged));

        /// <summary>
        /// Pushed into every existing group when set to a non-null template; setting it to null
        /// leaves the groups' current templates in place.
        /// </summary>
        public static readonly DependencyProperty DefaultItemTemplateProperty = DependencyProperty.Register("DefaultItemTemplate", typeof(DataTemplate), typeof(FieldChooser), new PropertyMetadata(OnDefaultItemTemplateChanged));
        /// <summary>
        /// Header changes reach only groups that already exist; groups created later read the
        /// current header in PrepareChoserGroup.
        /// </summary>
        public static readonly DependencyProperty RowsGroupHeaderProperty = DependencyProperty.Register("RowsGroupHeader", typeof(object), typeof(FieldChooser), new PropertyMetadata(OnRowsGroupHeaderChanged));
        public static readonly DependencyProperty ColumnsGroupHeaderProperty = DependencyProperty.Register("ColumnsGroupHeader", typeof(object), typeof(FieldChooser), new PropertyMetadata(OnColumnsGroupHeaderChanged));
        public static readonly DependencyProperty FiltersGroupHeaderProperty = DependencyProperty.Register("FiltersGroupHeader", typeof(object), typeof(FieldChooser), new PropertyMetadata(OnFiltersGroupHeaderChanged));
        public static readonly DependencyProperty MeasuresGroupHeaderProperty = DependencyProperty.Register("MeasuresGroupHeader", typeof(object), typeof(FieldChooser), new PropertyMetadata(OnMeasuresGroupHeaderChanged));
        public static readonly DependencyProperty GroupHeaderTemplateProperty = DependencyProperty.Register("GroupHeaderTemplate", typeof(DataTemplate), typeof(FieldChooser), new PropertyMetadata(OnGroupHeaderTemplateChanged));
        /// <summary>
        /// Has no change callback; the constructor starts it at positive infinity, which places no
        /// cap on the height.
        /// </summary>
        public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register("MaxDropDownHeight", typeof(double), typeof(FieldChooser), null);

        #endregion // Member

        #region Events

        /// <summary>
        /// Occurs when the value of IsOpen property has been changed.
        /// </summary>
        public event EventHandler<EventArgs> IsOpenChanged;

        /// <summary>
        /// Raised for every toggle, including items marked as synced to the data source that are
        /// not queued.
        /// </summary>
        public event EventHandler<FieldChooserSelectionChangedEventArgs> SelectionChanged;
        /// <summary>
        /// Raised just before an area item is inserted; handlers may change the Index in the
        /// arguments to choose where it goes.
        /// </summary>
        public event EventHandler<FieldChooserDataSourceUpdateEventArgs> DataSourceUpdate;

        #endregion

        #region Public Properties

        /// <summary>
        /// Copied into a group only when that group is prepared, so later changes do not reach
        /// groups that already exist.
        /// </summary>
        public string DisplayMemberPath
        {
            get;
            set;
        }

        /// <summary>
        /// Names the property that GetSourceItemFromGroup reads by reflection from bound data items
        /// that are not FieldChooserItem instances. It must name a readable string property on each
        /// such item.
        /// </summary>
        public string FieldUniqueNameMemberPath
        {
            get;
            set;
        }

        public string FieldOrdinalMemberPath
        {
            get;
            set;
        }

        /// <summary>
		/// Gets or sets a value indicating whether the dropdown stays open.
		/// </summary>
		public bool StaysOpen
		{
			get { return (bool)GetValue(StaysOpenProperty); }
			set { SetValue(StaysOpenProperty, value); }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the FieldChooser control is opened.
        /// </summary>		
		public bool IsOpen
		{
			get { return (bool)GetValue(IsOpenProperty); }
			set { SetValue(IsOpenProperty, value); }
		}

        /// <summary>
        /// Read-only wrapper over the selected items list, so it reflects every toggle without
        /// being replaceable from outside.
        /// </summary>
        public ReadOnlyCollection<FieldChooserItem> SelectedItems
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the <see cref="FieldChooserGroup"/> that represents the container for the items in the Rows zone.
        /// </summary>
        public FieldChooserGroup RowsGroup
        {
            // The protected setters assign the group alone; only SetChooserGroup also links the
            // group to this chooser and adds it to its panel.
            get;
            protected set;
        }

        /// <summary>
        /// Gets the <see cref="FieldChooserGroup"/> that represents the container for the items in the Columns zone.
        /// </summary>
        public FieldChooserGroup ColumnsGroup
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the <see cref="FieldChooserGroup"/> that represents the container for the items in the Filters zone.
        /// </summary>
        public FieldChooserGroup FiltersGroup
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the <see cref="FieldChooserGroup"/> that represents the container for the items in the Measures zone.
        /// </summary>
        public FieldChooserGroup MeasuresGroup
        {
            get;
            protected set;
        }

		/// <summary>
		/// Gets or sets the object for the content in the header zone.
		/// </summary>
		public object RowsGroupHeader
		{
			get { return GetValue(RowsGroupHeaderProperty); }
			set { SetValue(RowsGroupHeaderProperty, value); }
		}		

		/// <summary>
		/// Gets or sets the object for the content in the header zone.
		/// </summary>
		public object ColumnsGroupHeader
		{
			get { return GetValue(ColumnsGroupHeaderProperty); }
			set { SetValue(ColumnsGroupHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the object for the content in the header zone.
		/// </summary>
		public object FiltersGroupHeader
		{
			get { return GetValue(FiltersGroupHeaderProperty); }
			set { SetValue(FiltersGroupHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the object for the content in the header zone.
		/// </summary>
		public object MeasuresGroupHeader
		{
			get { return GetValue(MeasuresGroupHeaderProperty); }
			set { SetValue(MeasuresGroupHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template applied to the Header object of each group.
		/// </summary>
		public DataTemplate GroupHeaderTemplate
		{
			get { return (DataTemplate)GetValue(GroupHeaderTemplateProperty); }
			set { SetValue(GroupHeaderTemplateProperty, value); }
		}

        public IEnumerable RowsItemsSource
        {
            get { return (IEnumerable)GetValue(RowsItemsSourceProperty); }
            set { SetValue(RowsItemsSourceProperty, value); }
        }

        public IEnumerable FiltersItemsSource
        {
            get { return (IEnumerable)GetValue(FiltersItemsSourceProperty); }
            set { SetValue(FiltersItemsSourceProperty, value); }
        }

        public IEnumerable ColumnsItemsSource
        {
            get { return (IEnumerable)GetValue(ColumnsItemsSourceProperty); }
            set { SetValue(ColumnsItemsSourceProperty, value); }
        }

        public IEnumerable MeasuresItemsSource
        {
            get { return (IEnumerable)GetValue(MeasuresItemsSourceProperty); }
            set { SetValue(MeasuresItemsSourceProperty, value); }
        }

        public DataTemplate DefaultItemTemplate
        {
            get { return (DataTemplate)GetValue(DefaultItemTemplateProperty); }
            set { SetValue(DefaultItemTemplateProperty, value); }
        }

        public double MaxDropDownHeight
        {
            get { return (double)GetValue(MaxDropDownHeightProperty); }
            set { SetValue(MaxDropDownHeightProperty, value); }
        }

        public ItemCollection Rows
        {
            get
            {
                // Reading this property creates and attaches the group the first time. Merely
                // accessing Rows can therefore add a group to the template panel.
                if (RowsGroup == null)
                {
                    SetChooserGroup(ChooserGroupType.Rows, new FieldChooserGroup(ChooserGroupType.Rows));
                }
                return RowsGroup.Items;
            }
        }

        public ItemCollection Columns
        {
            get
            {
                if (ColumnsGroup == null)
                {
                    SetChooserGroup(ChooserGroupType.Columns, new FieldChooserGroup(ChooserGroupType.Columns));
                }

                return ColumnsGroup.Items;
            }
        }

        public ItemCollection Filters
        {
            get
            {
                if (FiltersGroup == null)
                {
                    SetChooserGroup(ChooserGroupType.Filters, new FieldChooserGroup(ChooserGroupType.Filters));
                }

                return FiltersGroup.Items;
            }
        }

        public ItemCollection Measures
        {
            get
            {
                if (MeasuresGroup == null)
                {
                    SetChooserGroup(ChooserGroupType.Measures, new FieldChooserGroup(ChooserGroupType.Measures));
                }

                return MeasuresGroup.Items;
            }
        }

        internal XamPivotGrid Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                // Assigning the same owner again does nothing, so subscriptions are never doubled.
                if (_owner != value)
                {
                    if (_owner != null)
                    {
                        // The previous owner is detached first so that its events stop updating
                        // this chooser.
                        _owner.PropertyChanged -= new PropertyChangedEventHandler(XamPivotGrid_PropertyChanged);
                        if (_olapViewModel != null)
                            UnsubscribeDataSource();
                    }

                    _owner = value;

                    if (_owner != null)
                    {
						_owner.PropertyChanged += new PropertyChangedEventHandler(XamPivotGrid_PropertyChanged);
						// A null DataSource is recorded as null, and no collection is subscribed
						// until the owner raises a DataSource property change.
						this.SubscribeDataSource(_owner.DataSource);
                    }
                }
            }
        }

        #endregion // Public Properties

        #region Constructor

        public FieldChooser()
        {
            // Makes the default style keyed by this type apply to the control.
            DefaultStyleKey = typeof(FieldChooser);
            this._selectedItemsList = new List<FieldChooserItem>();
            // The wrapper is created once over the same list, so later changes to the list show
            // through it.
            this.SelectedItems = new ReadOnlyCollection<FieldChooserItem>(this._selectedItemsList);
            this.MaxDropDownHeight = double.PositiveInfinity;
        }

        #endregion // Constructor

        #region Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // All children of the previous template's panels are cleared before the new parts are
            // fetched, so no group stays attached to a discarded template.
            if (this._rowsGroupPanel != null)
            {
                this._rowsGroupPanel.Children.Clear();
            }
            if (this._columnsGroupPanel != null)
            {
                this._columnsGroupPanel.Children.Clear();
            }
            if (this._filtersGroupPanel != null)
            {
                this._filtersGroupPanel.Children.Clear();
            }
            if (this._measuresGroupPanel != null)
            {
                this._measuresGroupPanel.Children.Clear();
            }

            // Parts are looked up by name; a missing part or one that is not a Panel yields null.
            this._rowsGroupPanel = this.GetTemplateChild("RowsGroupPanel") as Panel;
            this._columnsGroupPanel = this.GetTemplateChild("ColumnsGroupPanel") as Panel;
            this._filtersGroupPanel = this.GetTemplateChild("FiltersGroupPanel") as Panel;
            this._measuresGroupPanel = this.GetTemplateChild("MeasuresGroupPanel") as Panel;

            // Re-assigning each current group runs clean-then-prepare, which re-links the group
            // and adds it to the new panel. Null groups are skipped.
            this.SetChooserGroup(ChooserGroupType.Rows, this.RowsGroup);
            this.SetChooserGroup(ChooserGroupType.Columns, this.ColumnsGroup);
            this.SetChooserGroup(ChooserGroupType.Filters, this.FiltersGroup);
            this.SetChooserGroup(ChooserGroupType.Measures, this.MeasuresGroup);
        }

        #endregion // Overrides

        #region Protected Methods

        protected virtual void OnItemIsSelectedChanged(FieldChooserSelectionChangedEventArgs args)
        {
            if (SelectionChanged != null)
                this.SelectionChanged(this, args);
        }

        protected virtual void OnDataSourceUpdate(FieldChooserDataSourceUpdateEventArgs args)
        {
            if (DataSourceUpdate != null)
                this.DataSourceUpdate(this, args);
        }

        /// <summary>
        /// Called when the value of IsOpen property has been changed.
        /// </summary>
        protected virtual void OnIsOpenChanged()
        {
            if (this.IsOpenChanged != null)
            {
                this.IsOpenChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void GoToState(string stateName, bool useTransitions)
        {
            VisualStateManager.GoToState(this, stateName, useTransitions);
        }

        #endregion // Protected Methods

        #region Internal Methods

        /// <summary>
        /// The toggle on SelectedItems and the SelectionChanged event happen for every item. Items
        /// whose IsSyncToDataSource is true return before being queued, so closing the dropdown
        /// does not write them back.
        /// </summary>
        internal void ItemSelectionChanged(FieldChooserItem item)
        {

            FieldChooserSelectionChangedEventArgs args = new FieldChooserSelectionChangedEventArgs(item);

            if (_selectedItemsList.Contains(item))
                _selectedItemsList.Remove(item);
            else
                _selectedItemsList.Add(item);

            this.OnItemIsSelectedChanged(args);

            if (item.IsSyncToDataSource == true)
                return;

            if (_selectionChangedItems.Contains(item))
                _selectionChangedItems.Remove(item);
            else
                _selectionChangedItems.Add(item);
        }

        /// <summary>
        /// Wraps the computed position in event arguments, raises DataSourceUpdate, and returns
        /// whatever Index holds after the handlers run.
        /// </summary>
        private int GetItemInsertIndex(int index, FieldChooserItem item, IAreaItemViewModel newAreaItem, IList<Infragistics.Olap.IAreaItemViewModel> targetCollection)
        {
            FieldChooserDataSourceUpdateEventArgs args = new FieldChooserDataSourceUpdateEventArgs(index, item, newAreaItem, targetCollection);
            OnDataSourceUpdate(args);
            return args.Index;
        }



        #endregion // Internal Methods

        #region Event Handlers

        /// <summary>
        /// The static callbacks below each cast the dependency object to FieldChooser and forward
        /// the new value, and where needed the old one, to an instance method.
        /// </summary>
        private static void OnGroupHeaderTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.GroupHeaderTemplateChanged((DataTemplate)e.NewValue);
        }

        private static void OnDefaultItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnDefaultItemsTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
        }

        /// <summary>
        /// The state change is made without transitions. RaiseIsOpenChanged runs on both opening
        /// and closing, but it only flushes queued toggles on closing.
        /// </summary>
        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser fieldChooser = (FieldChooser)d;

            if (fieldChooser.IsOpen)
            {
                fieldChooser.GoToState("Opened", false);                
            }
            else
            {
                fieldChooser.GoToState("Normal", false);                
            }

            fieldChooser.RaiseIsOpenChanged();
        }

        /// <summary>
        /// Each items source callback passes its group type, so one instance method handles all
        /// four groups.
        /// </summary>
        private static void OnRowsItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnChooserGroupItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue, ChooserGroupType.Rows);
        }

        private static void OnColumnsItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnChooserGroupItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue, ChooserGroupType.Columns);
        }

        private static void OnMeasuresItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnChooserGroupItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue, ChooserGroupType.Measures);
        }

        private static void OnFiltersItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnChooserGroupItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue, ChooserGroupType.Filters);
        }

        private static void OnRowsGroupHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnChooserGroupHeaderChanged(e.NewValue, ChooserGroupType.Rows);
        }

        private static void OnColumnsGroupHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnChooserGroupHeaderChanged(e.NewValue, ChooserGroupType.Columns);
        }

        private static void OnFiltersGroupHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnChooserGroupHeaderChanged(e.NewValue, ChooserGroupType.Filters);
        }

        private static void OnMeasuresGroupHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FieldChooser chooser = (FieldChooser)d;
            chooser.OnChooserGroupHeaderChanged(e.NewValue, ChooserGroupType.Measures);
        }

        #endregion // Event Handlers

        #region Private Methods

        /// <summary>
        /// Applies the template, including null, to each group that exists; missing groups receive
        /// it later when prepared.
        /// </summary>
        private void GroupHeaderTemplateChanged(DataTemplate dataTemplate)
        {
            if (RowsGroup != null)
                RowsGroup.HeaderTemplate = dataTemplate;

            if (ColumnsGroup != null)
                ColumnsGroup.HeaderTemplate = dataTemplate;

            if (FiltersGroup != null)
                FiltersGroup.HeaderTemplate = dataTemplate;

            if (MeasuresGroup != null)
                MeasuresGroup.HeaderTemplate = dataTemplate;
        }

        /// <summary>
        /// A null template is ignored, so existing groups keep their last non-null template.
        /// </summary>
        private void OnDefaultItemsTemplateChanged(DataTemplate oldValue, DataTemplate newValue)
        {
            if (newValue != null)
            {
                if (this.RowsGroup != null)
                    this.RowsGroup.ItemTemplate = newValue;

                if (this.ColumnsGroup != null)
                    this.ColumnsGroup.ItemTemplate = newValue;

                if (this.FiltersGroup != null)
                    this.FiltersGroup.ItemTemplate = newValue;

                if (this.MeasuresGroup != null)
                    this.MeasuresGroup.ItemTemplate = newValue;
            }
        }

        /// <summary>
        /// Flushes only when closing with an owner, a data source and at least one queued toggle.
        /// Otherwise the queue is kept for a later close. The IsOpenChanged event is raised in
        /// every case.
        /// </summary>
        private void RaiseIsOpenChanged()
        {
            if (IsOpen == false && Owner != null && Owner.DataSource != null)
            {
                if (this._selectionChangedItems.Count > 0)
                {
                    // The previous deferral flag is saved and restored, so an outer caller that
                    // already deferred layout keeps its setting after the batch.
                    var oldDeferredUpdate = Owner.DataSource.DeferredLayoutUpdate;
                    Owner.DataSource.DeferredLayoutUpdate = true;
                    // Groups are processed in the order rows, columns, filters, measures, and each
                    // pass handles only the queued items of its own group.
                    if (this.RowsGroup != null)
                        this.ProcessSelectedItems(this.Owner.DataSource, this.Owner.DataSource.Rows, ChooserGroupType.Rows);

                    if (this.ColumnsGroup != null)
                        this.ProcessSelectedItems(this.Owner.DataSource, this.Owner.DataSource.Columns, ChooserGroupType.Columns);

                    if (this.FiltersGroup != null)
                        this.ProcessSelectedItems(this.Owner.DataSource, this.Owner.DataSource.Filters, ChooserGroupType.Filters);

                    if (this.MeasuresGroup != null)
                        this.ProcessSelectedItems(this.Owner.DataSource, this.Owner.DataSource.Measures, ChooserGroupType.Measures);

                    // Cleared only after all four passes so that each pass sees the full queue.
                    this._selectionChangedItems.Clear();
                    Owner.DataSource.DeferredLayoutUpdate = oldDeferredUpdate;
                }
            }

            OnIsOpenChanged();
        }

        /// <summary>
        /// The view model is recorded before the null check, so a null data source leaves no
        /// subscription and a null record. Callers detach the previous view model first.
        /// </summary>
        private void SubscribeDataSource(IOlapViewModel olapViewModel)
        {
            this._olapViewModel = olapViewModel;

            if (this._olapViewModel == null)
                return;

            this._olapViewModel.Rows.CollectionChanged += new NotifyCollectionChangedEventHandler(DataSourceRows_CollectionChanged);
            this._olapViewModel.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(DataSourceColumns_CollectionChanged);
            this._olapViewModel.Filters.CollectionChanged += new NotifyCollectionChangedEventHandler(DataSourceFilters_CollectionChanged);
            this._olapViewModel.Measures.CollectionChanged += new NotifyCollectionChangedEventHandler(DataSourceMeasures_CollectionChanged);
        }

        /// <summary>
        /// Without a data source every selected item is unchecked. Otherwise each group's items
        /// re-check themselves against the new data source's areas.
        /// </summary>
        private void SyncCheckedItemsToDataSource()
        {
            if (_olapViewModel == null)
            {
                foreach (var item in this.SelectedItems)
                {
                    item.IsSelected = false;
                }
            }
            else
            {
                VerifyGroupItemIsSelected(ChooserGroupType.Rows);
                VerifyGroupItemIsSelected(ChooserGroupType.Columns);
                VerifyGroupItemIsSelected(ChooserGroupType.Filters);
                VerifyGroupItemIsSelected(ChooserGroupType.Measures);
            }
        }

        /// <summary>
        /// Applies queued toggles in queue order, skipping those whose item belongs to another
        /// group.
        /// </summary>
        private void ProcessSelectedItems(IOlapViewModel olapViewModel, AreaItemsCollection collection, ChooserGroupType groupType)
        {
            foreach (var selItem in _selectionChangedItems)
            {
                if (selItem.ChooserGroup.GroupType == groupType)
                    ProcessChangedAreaItemData(selItem, olapViewModel, collection);
            }
        }

        /// <summary>
        /// Works as a toggle on the target area. If the field is already in the collection it is
        /// removed. If it is not, it is taken from another area or built from the cube, then
        /// inserted at a computed position. Measures are matched by measure unique name and the
        /// other groups by hierarchy unique name.
        /// </summary>
        private void ProcessChangedAreaItemData(FieldChooserItem item, IOlapViewModel dataSource, AreaItemsCollection itemsCollection)
        {
            // Without a data source or a loaded cube the change is dropped, and it is not kept for
            // a later close because the queue is cleared afterward.
            if (dataSource == null)
                return;
            if (dataSource.Cube == null)
                return;

            IAreaItemViewModel areaItemViewModel;
            if (item.ChooserGroup.GroupType == ChooserGroupType.Measures)
            {
                var allMeasures = itemsCollection.OfType<IMeasureViewModel>();                
                areaItemViewModel = allMeasures.FirstOrDefault(mvm => mvm.Measure.UniqueName == item.FieldUniqueName);                
            }
            else
            {
                var allItems = itemsCollection.OfType<IFilterViewModel>();
                areaItemViewModel = allItems.FirstOrDefault(fvm => fvm.Hierarchy.UniqueName == item.FieldUniqueName);
            }
            if (areaItemViewModel == null)
            {
                AreaItemsCollection oldAreaItems;
                // The field is moved when another area holds it. IsSwitchingAreaItemLocation stays
                // true from the removal until the insertion below, so the data source can treat
                // the pair as a single move.
                if (TryGetAreaItem(dataSource, item.FieldUniqueName, item.ChooserGroup.GroupType, out areaItemViewModel, out oldAreaItems))
                {
                    dataSource.IsSwitchingAreaItemLocation = true;
                    oldAreaItems.Remove(areaItemViewModel);
                }
                if (areaItemViewModel == null)
                {
                    // Measures are never found in another area by TryGetAreaItem, so a checked
                    // measure always gets a new view model from the cube.
                    if (item.ChooserGroup.GroupType == ChooserGroupType.Measures)
                    {
                        var measure = dataSource.Cube.Measures.FirstOrDefault(m => m.UniqueName == item.FieldUniqueName);
                        // A measure that the cube does not contain is skipped silently.
                        if (measure == null)
                            return;
                        areaItemViewModel = dataSource.CreateMeasureViewModel(measure);
                    }
                    else
                    {
                        var allHierarchy = dataSource.Cube.Dimensions.SelectMany(d => d.Hierarchies);
                        var hierarchy = allHierarchy.FirstOrDefault(h => h.UniqueName == item.FieldUniqueName);

                        if (hierarchy == null)
                            return;

                        // An existing filter view model for the hierarchy is reused when the data
                        // source can supply one, and a new one is created only otherwise.
                        areaItemViewModel = ((DataSourceBase)dataSource).GetFilterViewModelFromHierarchy(hierarchy);
                        if (areaItemViewModel == null)
                            areaItemViewModel = dataSource.CreateFilterViewModel(hierarchy);
                    }
                }
                
                // The position based on field ordinals comes first; DataSourceUpdate handlers may
                // then override it.
                int index = this.GetInsertIndex(item, itemsCollection);
                index = this.GetItemInsertIndex(index, item, areaItemViewModel, itemsCollection);                

                // A position of -1 or beyond the end appends the item. For example, with 3 items
                // an index of 3 inserts at the end and an index of 5 appends.
                if (index == -1 || index > itemsCollection.Count)
                    itemsCollection.Add(areaItemViewModel);
                else
                {
                    itemsCollection.Insert(index, areaItemViewModel);
                }
                // Reset after every insertion, whether or not the item was moved from another
                // area.
                dataSource.IsSwitchingAreaItemLocation = false;
            }
            else
            {
                // The field was already in this area, so the toggle means it was unchecked and it
                // leaves the area.
                itemsCollection.Remove(areaItemViewModel);
            }
        }

        /// <summary>
        /// Searches rows, then columns, then filters, skipping the target area, and returns the
        /// first filter view model whose hierarchy matches along with the collection that holds it.
        /// For a Columns target the search is rows then filters; for a Measures target all three
        /// are searched.
        /// </summary>
        private bool TryGetAreaItem(IOlapViewModel dataSource, string fieldUniqueName, ChooserGroupType groupType, out IAreaItemViewModel areaItemViewModel, out AreaItemsCollection itemCollection)
        {
            areaItemViewModel = null;
            itemCollection = null;

            if (groupType != ChooserGroupType.Rows)
            {
                areaItemViewModel = dataSource.Rows.OfType<IFilterViewModel>().FirstOrDefault(fvm => fvm.Hierarchy.UniqueName == fieldUniqueName);
                if (areaItemViewModel != null)
                {
                    itemCollection = dataSource.Rows;
                    return true;
                }
            }
            if (groupType != ChooserGroupType.Columns)
            {
                areaItemViewModel = dataSource.Columns.OfType<IFilterViewModel>().FirstOrDefault(fvm => fvm.Hierarchy.UniqueName == fieldUniqueName);
                if (areaItemViewModel != null)
                {
                    itemCollection = dataSource.Columns;
                    return true;
                }
            }
            if (groupType != ChooserGroupType.Filters)
            {
                areaItemViewModel = dataSource.Filters.OfType<IFilterViewModel>().FirstOrDefault(fvm => fvm.Hierarchy.UniqueName == fieldUniqueName);
                if (areaItemViewModel != null)
                {
                    itemCollection = dataSource.Filters;
                    return true;
                }
            }
            return false;
            
        }

        /// <summary>
        /// Places the item among the area entries that correspond to selected items of the same
        /// group, ordered by FieldOrdinal. An empty area returns the item's own ordinal, which the
        /// caller appends when it exceeds the count.
        /// </summary>
        private int GetInsertIndex(FieldChooserItem item, AreaItemsCollection items)
        {
            if (items.Count == 0)
            {
                return item.FieldOrdinal;
            }

            int index = -1;
            int equalIndex = -1;
            // A deferred query, evaluated again for each area entry against the current
            // SelectedItems.
            var list = from i in this.SelectedItems
                       where i.ChooserGroup == item.ChooserGroup
                       select i;

            for (int i = 0; i < items.Count; i++)
            {
                FieldChooserItem existingItem = null;

                var areaItem = items[i];

                if (item.ChooserGroup.GroupType == ChooserGroupType.Measures)
                {
                    existingItem = list.FirstOrDefault(chi => chi.FieldUniqueName == ((IMeasureViewModel)areaItem).Measure.UniqueName);
                }
                else
                {
                    var filterViewModel = areaItem as IFilterViewModel;
                    // Area entries that are not filter view models are skipped and never affect
                    // the position.
                    if (filterViewModel == null)
                        continue;

                    existingItem = list.FirstOrDefault(chi => chi.FieldUniqueName == filterViewModel.Hierarchy.UniqueName);
                }

                // Example: the area holds A (ordinal 1) and B (ordinal 5), both selected. For a
                // new item with ordinal 3, A sets equalIndex to 0, and B stops the loop with index
                // 1, so the item goes between them. With ordinal 7 the loop ends with equalIndex
                // 1, giving index 2, which is the end.
                if (existingItem != null)
                {
                    equalIndex = i;
                    if (item.FieldOrdinal < existingItem.FieldOrdinal)
                    {
                        index = i;
                        break;
                    }
                }
            }

            // If no matched entry has a larger ordinal, the item goes after the last matched
            // entry. If nothing matched at all, -1 remains and the caller appends.
            if (index == -1 && equalIndex != -1)
                index = equalIndex + 1;

            return index;
        }

        /// <summary>
        /// Detaches from the recorded view model, because when DataSource changes the owner already
        /// reports the new value.
        /// </summary>
        private void UnsubscribeDataSource()
        {
            if (this._olapViewModel == null)
                return;

            this._olapViewModel.Rows.CollectionChanged -= DataSourceRows_CollectionChanged;
            this._olapViewModel.Columns.CollectionChanged -= DataSourceColumns_CollectionChanged;
            this._olapViewModel.Filters.CollectionChanged -= DataSourceFilters_CollectionChanged;
            this._olapViewModel.Measures.CollectionChanged -= DataSourceMeasures_CollectionChanged;

            this._olapViewModel = null;
        }

        #endregion // Private Methods

        #region XamPivotGrid Event

		/// <summary>
		/// On a DataSource change the chooser moves its subscriptions to the new view model and
		/// then re-checks every group against it.
		/// </summary>
		private void XamPivotGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DataSource")
            {
                this.UnsubscribeDataSource();
                this.SubscribeDataSource(this._owner.DataSource);

                this.SyncCheckedItemsToDataSource();
            }
        }

        #endregion // XamPivotGrid Event

        #region FieldChooserItem Method

        private void VerifyGroupItemIsSelected(ChooserGroupType groupType)
        {
            FieldChooserGroup fieldGroup = GetChooserGroup(groupType);
            if (fieldGroup != null)
            {
                VerifyGroupItemIsSelected(fieldGroup);
            }
        }

        private void VerifyGroupItemIsSelected(FieldChooserGroup chooserGroup)
        {
            foreach (var childItem in chooserGroup.Items)
            {
                // An entry is either a FieldChooserItem itself or a data item whose generated
                // container is looked up. Entries without a generated container are skipped.
                var chooserItem = childItem as FieldChooserItem ?? chooserGroup.ItemContainerGenerator.ContainerFromItem(childItem) as FieldChooserItem;
                if (chooserItem != null && chooserItem.ChooserGroup != null)
                    chooserItem.VerifyItemIsSelected();
            }
        }

        #endregion // FieldChooserItem Method
        
        #region DataSourceRow Event

        /// <summary>
        /// New area items may first pull a bound chooser item into the Rows group; the group then
        /// re-checks the selection state of its items.
        /// </summary>
        private void DataSourceRows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                VerifyNewItemGroup(e.NewItems, ChooserGroupType.Rows);
            }

            VerifyGroupItemIsSelected(ChooserGroupType.Rows);
        }

        #endregion

        #region DataSourceColumn Event

        private void DataSourceColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                VerifyNewItemGroup(e.NewItems, ChooserGroupType.Columns);
            }

            VerifyGroupItemIsSelected(ChooserGroupType.Columns);
        }

        #endregion

        #region DataSourceFilter Event

        private void DataSourceFilters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                VerifyNewItemGroup(e.NewItems, ChooserGroupType.Filters);
            }

            VerifyGroupItemIsSelected(ChooserGroupType.Filters);
        }

        #endregion

        #region DataSourceMeasure Event

        /// <summary>
        /// Unlike the other three areas, only re-checks selection here; no item is moved into the
        /// measures group.
        /// </summary>
        private void DataSourceMeasures_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            VerifyGroupItemIsSelected(ChooserGroupType.Measures);
        }

        #endregion

        #region ItemsSource Changed Defination

        /// <summary>
        /// When an area gains a hierarchy, finds the chooser item with that unique name in another
        /// bound group and moves it into the target group's bound list. The move happens only when
        /// both groups are bound to lists that raise collection change notifications.
        /// </summary>
        private void VerifyNewItemGroup(IList items, ChooserGroupType groupType)
        {
            if (items == null)
                return;

            FieldChooserGroup targetGroup = GetChooserGroup(groupType);
            if (targetGroup == null)
                return;

            FieldChooserGroup sourceGroup = null;
            object sourceItem = null;

            if (TryGetSourceItemFromGroup(items, targetGroup, out sourceItem, out sourceGroup))
            {
                var targetItemCollection = GetTargetList(targetGroup);
                if (targetItemCollection != null)
                {
                    // At most one item moves per notification, the first match found. It is added
                    // to the target only after removal from the source reports success.
                    if (RemoveGroupItem(sourceGroup, sourceItem))
                        targetItemCollection.Add(sourceItem);
                }
            }
        }

        /// <summary>
        /// An unbound group removes the item from Items directly. A bound list is removed from only
        /// if it raises change notifications, but it returns true either way. A source that is not
        /// a list returns false.
        /// </summary>
        private bool RemoveGroupItem(FieldChooserGroup chooserGroup, object item)
        {
            if (chooserGroup.ItemsSource == null)
            {
                chooserGroup.Items.Remove(item);
                return true;
            }
            else
            {
                var items = chooserGroup.ItemsSource as IList;
                if (items != null)
                {
                    if (chooserGroup.ItemsSource is INotifyCollectionChanged)
                        items.Remove(item);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only a bound list that raises change notifications is returned, so moving into other
        /// targets is skipped.
        /// </summary>
        private IList GetTargetList(FieldChooserGroup chooserGroup)
        {
            if (chooserGroup.ItemsSource != null)
            {
                var items = chooserGroup.ItemsSource as IList;
                if (items != null && chooserGroup.ItemsSource is INotifyCollectionChanged)
                    return items;
            }

            return null;
        }

        /// <summary>
        /// Searches rows, then columns, then filters, excluding the target group's own type; the
        /// measures group is never a source.
        /// </summary>
        private bool TryGetSourceItemFromGroup(IList items, FieldChooserGroup targetGroup, out object sourceItem, out FieldChooserGroup sourceGroup)
        {
            sourceGroup = null;
            sourceItem = null;

            if (targetGroup.GroupType != ChooserGroupType.Rows)
            {
                sourceItem = GetSourceItemFromGroup(items, ChooserGroupType.Rows);
                if (sourceItem != null)
                {
                    sourceGroup = this.RowsGroup;
                    return true;
                }
            }
            if (targetGroup.GroupType != ChooserGroupType.Columns)
            {
                sourceItem = GetSourceItemFromGroup(items, ChooserGroupType.Columns);
                if (sourceItem != null)
                {
                    sourceGroup = this.ColumnsGroup;
                    return true;
                }
            }
            if (targetGroup.GroupType != ChooserGroupType.Filters)
            {
                sourceItem = GetSourceItemFromGroup(items, ChooserGroupType.Filters);
                if (sourceItem != null)
                {
                    sourceGroup = this.FiltersGroup;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Requires the group to be bound to an IList that raises change notifications. For each
        /// new filter view model, the group's entries are compared by unique name. Containers use
        /// FieldUniqueName; plain data items are read through the property named by
        /// FieldUniqueNameMemberPath. The entry itself is returned.
        /// </summary>
        private object GetSourceItemFromGroup(IList items, ChooserGroupType groupType)
        {
            var group = GetChooserGroup(groupType);
            if (group == null)
                return null;
            
            if (group.ItemsSource == null)
                return null;

            var groupItems = group.ItemsSource as IList;
            if (groupItems == null)
                return null;

            if (!(group.ItemsSource is INotifyCollectionChanged))
                return null;

            foreach (var item in items)
            {
                // New area items that are not filter view models, such as measures, are ignored.
                IFilterViewModel fvm = item as IFilterViewModel;
                if (fvm != null)
                {
                    foreach (var chooserItem in group.Items)
                    {
                        FieldChooserItem chooserItemContainer = chooserItem as FieldChooserItem;
                        if (chooserItemContainer != null)
                        {
                            if (chooserItemContainer.FieldUniqueName == fvm.Hierarchy.UniqueName)
                            {
                                return chooserItem;
                            }
                        }
                        else
                        {
                            var sourceFieldUniqueName = (string)chooserItem.GetType().GetProperty(this.FieldUniqueNameMemberPath).GetValue(chooserItem, null);
                            if (sourceFieldUniqueName == fvm.Hierarchy.UniqueName)
                                return chooserItem;
                        }
                    }
                }
            }


            return null;
        }

        #endregion // ItemsSource Changed Defination

        #region Property Helpers

        /// <summary>
        /// The default branch returns the measures group for Measures and for any other value.
        /// </summary>
        private FieldChooserGroup GetChooserGroup(ChooserGroupType groupType)
        {
            switch (groupType)
            {
                case ChooserGroupType.Rows:
                    return this.RowsGroup;
                case ChooserGroupType.Columns:
                    return this.ColumnsGroup;
                case ChooserGroupType.Filters:
                    return this.FiltersGroup;
                default:
                    return this.MeasuresGroup;
            }
        }

        /// <summary>
        /// The old group is detached before the new one is stored and prepared. A null value just
        /// detaches the old group. Passing the current group re-links it and adds it to its panel
        /// again.
        /// </summary>
        private void SetChooserGroup(ChooserGroupType groupType, FieldChooserGroup value)
        {
            switch (groupType)
            {
                case ChooserGroupType.Rows:
                    this.CleanChooserGroup(this.RowsGroup, this._rowsGroupPanel);
                    this.RowsGroup = value;
                    this.PrepareChoserGroup(this.RowsGroup, this._rowsGroupPanel, ChooserGroupType.Rows);                    
                    break;
                case ChooserGroupType.Columns:
                    this.CleanChooserGroup(this.ColumnsGroup, this._columnsGroupPanel);
                    this.ColumnsGroup = value;
                    this.PrepareChoserGroup(this.ColumnsGroup, this._columnsGroupPanel, ChooserGroupType.Columns);
                    break;
                case ChooserGroupType.Filters:
                    this.CleanChooserGroup(this.FiltersGroup, this._filtersGroupPanel);
                    this.FiltersGroup = value;
                    this.PrepareChoserGroup(this.FiltersGroup, this._filtersGroupPanel, ChooserGroupType.Filters);
                    break;
                default:
                    this.CleanChooserGroup(this.MeasuresGroup, this._measuresGroupPanel);
                    this.MeasuresGroup = value;
                    this.PrepareChoserGroup(this.MeasuresGroup, this._measuresGroupPanel, ChooserGroupType.Measures);
                    break;
            }
        }

        /// <summary>
        /// Unlinks the group from this chooser, clears its item template and removes it from the
        /// panel if one is present.
        /// </summary>
        private void CleanChooserGroup(FieldChooserGroup group, Panel hostPanel)
        {
            if (group != null)
            {
                group.FieldChooser = null;
                group.ItemTemplate = null;
                
                if (hostPanel != null)
                {
                    hostPanel.Children.Remove(group);
                }
            }
        }

        /// <summary>
        /// Pushes the chooser's current item template, display path, header and header template
        /// into the group, then hosts it when the panel exists.
        /// </summary>
        private void PrepareChoserGroup(FieldChooserGroup group, Panel hostPanel, ChooserGroupType groupType)
        {
            if (group != null)
            {
                group.FieldChooser = this;
                group.ItemTemplate = this.DefaultItemTemplate;
                group.DisplayMemberPath = this.DisplayMemberPath;
                group.Header = this.GetGroupHeader(groupType);
                group.HeaderTemplate = this.GroupHeaderTemplate;

                if (hostPanel != null)
                {
                    hostPanel.Children.Add(group);
                }
            }
        }

        private object GetGroupHeader(ChooserGroupType groupType)
        {
            switch (groupType)
            {
                case ChooserGroupType.Rows:
                    return this.RowsGroupHeader;
                case ChooserGroupType.Columns:
                    return this.ColumnsGroupHeader;
                case ChooserGroupType.Filters:
                    return this.FiltersGroupHeader;
                default:
                    return this.MeasuresGroupHeader;
            }
        }

        /// <summary>
        /// Creates and attaches the group on demand, so binding an items source alone is enough for
        /// the group to appear.
        /// </summary>
        private void OnChooserGroupItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue, ChooserGroupType groupType)
        {
            var group = this.GetChooserGroup(groupType);
            if (group == null)
            {
                group = new FieldChooserGroup(groupType);
                SetChooserGroup(groupType, group);
            }
            group.ItemsSource = newValue;            
        }

        /// <summary>
        /// Only existing groups are updated; a group created later reads the header through
        /// GetGroupHeader when it is prepared.
        /// </summary>
        private void OnChooserGroupHeaderChanged(object newValue, ChooserGroupType groupType)
        {
            switch (groupType)
            {
                case ChooserGroupType.Rows:
                    if (this.RowsGroup != null)
                    {
                        this.RowsGroup.Header = newValue;
                    }
                    break;
                case ChooserGroupType.Columns:
                    if (this.ColumnsGroup != null)
                    {
                        this.ColumnsGroup.Header = newValue;
                    }
                    break;
                case ChooserGroupType.Filters:
                    if (this.FiltersGroup != null)
                    {
                        this.FiltersGroup.Header = newValue;
                    }
                    break;
                default:
                    if (this.MeasuresGroup != null)
                    {
                        this.MeasuresGroup.Header = newValue;
                    }
                    break;
            }
        }
        #endregion // Property Helpers
    }
}
