using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.DragDrop;
using Infragistics.Olap;
using System.ComponentModel;
using System.Windows.Media.Animation;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// A custom control providing a UI for creating/modifying a pivot view. “XamPivotDataSelector” represents the basic model to present the OLAP data.
    /// </summary>
    [TemplateVisualState(Name = "Normal", GroupName = "DataSourceTypeVisualParts")]
    [TemplateVisualState(Name = "FlatDataSource", GroupName = "DataSourceTypeVisualParts")]
    public class XamPivotDataSelector : Control, IPivotViewModel, IPivotStringSetting, ICommandTarget, IPivotDragDrop
    {
        #region Fields

        bool _isTemplateApplied = false;
        bool _isLayoutUpdated = false;
        PivotStringSettings _setting;


        Primitives.FieldsDropAreaControl _rowsDropArea;
        Primitives.FieldsDropAreaControl _columnsDropArea;
        Primitives.FieldsDropAreaControl _filtersDropArea;
        Primitives.FieldsDropAreaControl _measuresDropArea;


        Dropdown _databasesDropDown;
        Dropdown _cubesDropDown;
        Dropdown _measureGroupsDropDown;

        #endregion //Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="XamPivotDataSelector"/> class.
        /// </summary>
        public XamPivotDataSelector()
        {
            bool designmode = DesignerProperties.GetIsInDesignMode(this);


            // Makes the control take its default template from the theme style keyed by this type.
            DefaultStyleKey = typeof(XamPivotDataSelector);

            // Schema loading is put off until the first layout pass, when the template is in
            // place.
            LayoutUpdated += new EventHandler(XamPivotDataSelector_LayoutUpdated);

            _setting = new PivotStringSettings();
        }

        #endregion //constructor

        #region Events
        /// <summary>
        /// The event is raised when drag starts.
        /// </summary>
        public event EventHandler<PivotItemDragDropStartEventArgs> PivotItemDragStart;

        /// <summary>
        /// The event is raised when drag enters.
        /// </summary>
        public event EventHandler<PivotItemDragDropEventArgs> PivotItemDragEnter;

        /// <summary>
        /// The event is raised when drag leaves.
        /// </summary>
        public event EventHandler<PivotItemDragDropEventArgs> PivotItemDragLeave;

        /// <summary>
        /// The event is raised when drop.
        /// </summary>
        public event EventHandler<PivotItemDragDropEventArgs> PivotItemDrop;

        /// <summary>
        /// The event is raised when end drag.
        /// </summary>
        public event EventHandler<PivotItemDragDropEventArgs> PivotItemDragEnd;
        #endregion

        #region Dependency

        /// <summary>
        /// It represents the data source. This is a dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(IOlapViewModel), typeof(XamPivotDataSelector), new PropertyMetadata(DataSourceChanged));
        /// <summary>
        /// Gets/Sets the data source.
        /// </summary>
        public IOlapViewModel DataSource
        {
            get { return (IOlapViewModel)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>
        /// Identifies the EnableAdvancedFiltering dependency property.
        /// </summary>
        public static readonly DependencyProperty EnableAdvancedFilteringProperty = DependencyProperty.Register("EnableAdvancedFiltering", typeof(bool), typeof(XamPivotDataSelector), null);

        #endregion //Dependency

        #region Override
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"></see>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _isTemplateApplied = true;

            // Each template part is optional; a missing or wrongly typed part stays null and is
            // skipped by the null checks that follow.
            _filtersDropArea = GetTemplateChild("FiltersDropArea") as Primitives.FieldsDropAreaControl;
            InitializeDropArea(_filtersDropArea);

            _columnsDropArea = GetTemplateChild("ColumnsDropArea") as Primitives.FieldsDropAreaControl;
            InitializeDropArea(_columnsDropArea);

            _rowsDropArea = GetTemplateChild("RowsDropArea") as Primitives.FieldsDropAreaControl;
            InitializeDropArea(_rowsDropArea);

            _measuresDropArea = GetTemplateChild("MeasuresDropArea") as Primitives.FieldsDropAreaControl;
            InitializeDropArea(_measuresDropArea);

            _databasesDropDown = GetTemplateChild("DatabasesDropDown") as Dropdown;

            _cubesDropDown = GetTemplateChild("CubesDropDown") as Dropdown;

            _measureGroupsDropDown = GetTemplateChild("MeasureGroupsDropDown") as Dropdown;

            // The data source may have been set before the template existed, when the drop-downs
            // were still null; bindings and state are applied again now that the parts are
            // available.
            CreateBinding();
            ChangeVisualState();
        }
        #endregion

        #region IPivotDragDrop 

        bool IPivotDragDrop.RaisePivotItemDragStart(DragDropEventArgs dragDropEventArgs, object data)
        {
            PivotItemDragDropStartEventArgs args = new PivotItemDragDropStartEventArgs(dragDropEventArgs, data);
            if (OnPivotItemDragStart(args))
            {
                return true;
            }
            return false;
        }


        void IPivotDragDrop.RaisePivotItemDragEnter(DragDropEventArgs dragDropEventArgs, PivotPartType pivotPartType, object data)
        {
            PivotItemDragDropEventArgs args = new PivotItemDragDropEventArgs(dragDropEventArgs, pivotPartType, data);
            OnPivotItemDragEnter(args);
        }

        void IPivotDragDrop.RaisePivotItemDragLeave(DragDropEventArgs dragDropEventArgs, PivotPartType pivotPartType, object data)
        {
            PivotItemDragDropEventArgs args = new PivotItemDragDropEventArgs(dragDropEventArgs, pivotPartType, data);
            OnPivotItemDragLeave(args);
        }

        void IPivotDragDrop.RaisePivotItemDrop(DragDropEventArgs dragDropEventArgs, PivotPartType pivotPartType, int index, NeedChangeAction? changeAction, object data)
        {
            PivotItemDragDropEventArgs args = new PivotItemDragDropEventArgs(dragDropEventArgs, pivotPartType, data);
            // Host handlers run first; setting Handled skips the built-in collection change, so
            // cancelling a drop never touches the data source.
            OnPivotItemDrop(args);
            if (args.Handled)
            {
                return;
            }
            // A null change action means the drop leaves the area collections as they are, after
            // the event has still been raised.
            if (changeAction != null)
            {

                ModifyCollectionInfo modifyWaitBack = new ModifyCollectionInfo();
                modifyWaitBack.Index = index;
                modifyWaitBack.PivotPartType = pivotPartType;
                // The nullable was checked above, so this cast cannot throw; it records the add,
                // move or remove to apply at the drop position.
                modifyWaitBack.ChangeAction = (NeedChangeAction)changeAction;
                modifyWaitBack.Items.Add(data);

                AreaItemsCollection itemsCollection = null;
                // Dropping on the delete area has no target collection of its own, so the
                // collection is found from the dragged item; data that is not an area item view
                // model leaves it null and nothing is changed.
                if (pivotPartType == PivotPartType.DeleteArea)
                {
                    IAreaItemViewModel iAreaItemViewModel = data as IAreaItemViewModel;
                    if (iAreaItemViewModel != null)
                    {
                        itemsCollection = PivotExtensions.GetItemsCollectionFromItem(DataSource, iAreaItemViewModel);
                    }
                }
                else
                {
                    itemsCollection = PivotExtensions.GetItemCollection(DataSource, pivotPartType);
                }

                // No matching collection, for example an unknown part type, ends the drop without
                // changing the data source.
                if (itemsCollection == null)
                {
                    return;
                }
                PivotExtensions.ModifyCollections(DataSource, modifyWaitBack, itemsCollection);

            }
        }

        void IPivotDragDrop.RaisePivotItemDragEnd(DragDropEventArgs dragDropEventArgs, PivotPartType pivotPartType, object data)
        {
            PivotItemDragDropEventArgs args = new PivotItemDragDropEventArgs(dragDropEventArgs, pivotPartType, data);
            OnPivotItemDragEnd(args);
        }

        #endregion

        #region Methods


        #region Static
        private static void DataSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamPivotDataSelector pivotDataSelector = obj as XamPivotDataSelector;
            IOlapViewModel iOlapVmNew = e.NewValue as IOlapViewModel;
            IOlapViewModel iOlapVmOld = e.OldValue as IOlapViewModel;

            if (pivotDataSelector != null)
            {
                // The drop-downs still point at the old source; they are cleared first so its
                // two-way selected item bindings stop writing back before new bindings are made.
                if (iOlapVmOld != null)
                {
                    //old data source disconnect to ui.
                    pivotDataSelector.ClearTemplateBindings();
                }
                // Runs even when the new value is null, so the visual state still reflects the
                // current source; CreateBinding returns early in that case.
                pivotDataSelector.CreateBinding();
                pivotDataSelector.ChangeVisualState();
                // Schema loading waits for the first layout pass; before that, the LayoutUpdated
                // handler loads it, so each source is loaded once by whichever runs second.
                if (iOlapVmNew != null  && pivotDataSelector._isLayoutUpdated)
                {
                    iOlapVmNew.LoadSchemaAsync();
                }
            }
        }
        #endregion
        /// <summary>
        /// Gets the filters drop area which is a -<see cref="Primitives.FieldsDropAreaControl"/>.
        /// </summary>
        public Primitives.FieldsDropAreaControl FiltersDropArea
        {
            get { return _filtersDropArea; }
        }
		/// <summary>
        /// Gets the columns drop area which is a -<see cref="Primitives.FieldsDropAreaControl"/>.
        /// </summary>
        public Primitives.FieldsDropAreaControl ColumnsDropArea
        {
            get { return _columnsDropArea; }
        }
		/// <summary>
        /// Gets the rows drop area which is a -<see cref="Primitives.FieldsDropAreaControl"/>.
        /// </summary>
        public Primitives.FieldsDropAreaControl RowsDropArea
        {
            get { return _rowsDropArea; }
        }
		/// <summary>
        /// Gets the measures drop area which is a -<see cref="Primitives.FieldsDropAreaControl"/>.
        /// </summary>
        public Primitives.FieldsDropAreaControl MeasuresDropArea
        {
            get { return _measuresDropArea; }
        }
		/// <summary>
        /// Gets the databases drop down which is a - <see cref="Dropdown"/>>.
        /// </summary>
        public Dropdown DatabasesDropDown
        {
            get { return _databasesDropDown; }
        }
		/// <summary>
        /// Gets the cubes drop down which is a - <see cref="Dropdown"/>>.
        /// </summary>
        public Dropdown CubesDropDown
        {
            get { return _cubesDropDown; }
        }
		/// <summary>
        /// Gets the measure gropus drop down which is a - <see cref="Dropdown"/>>.
        /// </summary>
        public Dropdown MeasureGroupsDropDown
        {
            get { return _measureGroupsDropDown; }
        }

        /// <summary>
        /// Gets or sets the EnableAdvancedFiltering.
        /// </summary>
        public bool EnableAdvancedFiltering
        {
            get { return (bool)GetValue(EnableAdvancedFilteringProperty); }
            set { SetValue(EnableAdvancedFilteringProperty, value); }
        }

        /// <summary>
        /// Creates a binding for the drop menus.
        /// </summary>
        protected virtual void CreateBinding()
        {
            // Flat data has no databases, cubes or measure groups, so no drop-down bindings are
            // made; the visual state hides those parts instead. Only a DataSourceBase can report
            // flat data.
            if (DataSource == null || (DataSource is DataSourceBase && (DataSource as DataSourceBase).IsFlatData))
            {
                return;
            }
            if (_databasesDropDown != null)
            {

                // Paths start at this control rather than at the source object, so the binding
                // keeps following the DataSource property itself.
                Binding bsDatabase = new Binding("DataSource.Databases") { Source = this };
                _databasesDropDown.SetBinding(ItemsControl.ItemsSourceProperty, bsDatabase);

                // Two-way, so picking an item in the drop-down sets the source's current database,
                // cube or measure group.
                Binding bsSelectDatabase = new Binding("DataSource.Database") { Mode = BindingMode.TwoWay, Source = this };
                _databasesDropDown.SetBinding(Selector.SelectedItemProperty, bsSelectDatabase);
            }

            if (_cubesDropDown != null)
            {

                Binding bsCubesBase = new Binding("DataSource.Cubes") { Source = this };
                _cubesDropDown.SetBinding(ItemsControl.ItemsSourceProperty, bsCubesBase);

                Binding bsSelectCubes = new Binding("DataSource.Cube") { Mode = BindingMode.TwoWay, Source = this };
                _cubesDropDown.SetBinding(Selector.SelectedItemProperty, bsSelectCubes);


            }
            if (_measureGroupsDropDown != null)
            {

                Binding bsMeasureGroupsBase = new Binding("DataSource.MeasureGroups") { Source = this };
                _measureGroupsDropDown.SetBinding(ItemsControl.ItemsSourceProperty, bsMeasureGroupsBase);

                Binding bsMeasureGroup = new Binding("DataSource.MeasureGroup") { Mode = BindingMode.TwoWay, Source = this };
                _measureGroupsDropDown.SetBinding(Selector.SelectedItemProperty, bsMeasureGroup);

            }
        }

        /// <summary>
        /// Clears binding for the drop menus.
        /// </summary>
        void ClearTemplateBindings()
        {
            if (_databasesDropDown != null)
            {
                _databasesDropDown.ClearValue(Selector.SelectedItemProperty);
                _databasesDropDown.ClearValue(ItemsControl.ItemsSourceProperty);
            }
            if (_cubesDropDown != null)
            {
                _cubesDropDown.ClearValue(Selector.SelectedItemProperty);
                _cubesDropDown.ClearValue(ItemsControl.ItemsSourceProperty);
            }
            if (_measureGroupsDropDown != null)
            {
                _measureGroupsDropDown.ClearValue(Selector.SelectedItemProperty);
                _measureGroupsDropDown.ClearValue(ItemsControl.ItemsSourceProperty);
            }
        }

        /// <summary>
        /// Changes the control visual state. 
        /// </summary>
        protected virtual void ChangeVisualState()
        {
            string strState = "Normal";

            // A source that is not a DataSourceBase, or no source, leaves the visual state
            // unchanged rather than resetting it to Normal.
            if (DataSource != null && DataSource is DataSourceBase)
            {
                if ((DataSource as DataSourceBase).IsFlatData)
                {
                    strState = "FlatDataSource";
                }
                VisualStateManager.GoToState(this, strState, false);
            }
        }

        /// <summary>
        /// Raised when drag starts.
        /// </summary>
        /// <param name="args"></param>
        protected virtual bool OnPivotItemDragStart(PivotItemDragDropStartEventArgs args)
        {
            if (PivotItemDragStart != null)
            {
                PivotItemDragStart(this, args);

                // Returns false when a handler sets Cancel, which stops the drag; with no handlers
                // attached the drag always proceeds.
                return !args.Cancel;
            }
            return true;
        }

        /// <summary>
        /// Raised when drag enters.
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnPivotItemDragEnter(PivotItemDragDropEventArgs args)
        {
            if (PivotItemDragEnter != null)
            {
                PivotItemDragEnter(this, args);
            }
        }

        /// <summary>
        /// Raised when drag leaves.
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnPivotItemDragLeave(PivotItemDragDropEventArgs args)
        {
            if (PivotItemDragLeave != null)
            {
                PivotItemDragLeave(this, args);
            }
        }

        /// <summary>
        /// Raised when drop.
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnPivotItemDrop(PivotItemDragDropEventArgs args)
        {
            if (PivotItemDrop != null)
            {
                PivotItemDrop(this, args);
            }
        }

        /// <summary>
        /// Raised when end drag.
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnPivotItemDragEnd(PivotItemDragDropEventArgs args)
        {
            if (PivotItemDragEnd != null)
            {
                PivotItemDragEnd(this, args);
            }
        }

        /// <summary>
        /// Initializes the area.
        /// </summary>
        /// <param name="dropAreaControl">The drop area control.</param>
        protected virtual void InitializeDropArea(Primitives.FieldsDropAreaControl dropAreaControl)
        {
            if (dropAreaControl != null)
            {
                // Connects the area to this control so it can reach the data source and raise the
                // drag-drop events through it.
                dropAreaControl.PivotViewModel = this;
            }
        }
        #endregion

        #region EventHandler
        void XamPivotDataSelector_LayoutUpdated(object sender, System.EventArgs e)
        {
            // Layout can run before the template is applied; applying it here makes the drop areas
            // and drop-downs exist before the schema loads.
            if (!_isTemplateApplied)
            {
                ApplyTemplate();
            }

            // Unsubscribed on the first pass, so this setup and the schema load happen only once
            // per control instance.
            LayoutUpdated -= new System.EventHandler(XamPivotDataSelector_LayoutUpdated);
            // Set before loading so later DataSource changes load their schema right away in
            // DataSourceChanged.
            _isLayoutUpdated = true;
            if (DataSource!=null)
            {
                DataSource.LoadSchemaAsync();
            }

        }
        #endregion

        #region IPivotStringSetting
        /// <summary>
        /// Gets the StringSetting.
        /// </summary>
        public PivotStringSettings StringSetting
        {
            get
            {
                return _setting;
            }
            set
            {
                _setting = value;
            }
        }
        #endregion

        #region ICommandTarget


        public bool SupportsCommand(ICommand command)
        {
            // Only the two refresh commands are handled; both get the current data source as their
            // parameter.
            return command is RefreshGridImmediatelyCommand || command is RefreshGridCommand;
        }

        public object GetParameter(CommandSource source)
        {
            if (source.Command is RefreshGridImmediatelyCommand || source.Command is RefreshGridCommand)
            {
                return DataSource;
            }

            // Commands this control does not support get no parameter.
            return null;
        }
        #endregion
    }
}
