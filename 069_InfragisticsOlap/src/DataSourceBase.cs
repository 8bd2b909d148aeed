/*
 * Holds the state of an OLAP view-model: the filter, column, row and measure area collections, the
 * chosen cube and measure group, the metadata tree and the results. The constructor builds the
 * area collections, wires their change handlers and starts every result at Result.Empty. The Cube
 * and MeasureGroup setters hold back values given during initialization or as string placeholders,
 * and resolve them by name once cubes or measure-group dimensions are loaded. MeasureListIndex
 * moves the measure list item within the rows or columns area by removing it and inserting it
 * again. Changes are announced through OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using Infragistics.Olap.Core;
using Infragistics.Olap.Core.Data;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using System.Collections.Specialized;
using System.Windows;
using System.Linq;
using System.Windows.Markup;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Olap.Data.Base.Exceptions;
using Infragistics.Controls.Grids.Primitives;
namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a base class for OLAP view-models.
    /// </summary>
    [ContentProperty("ConnectionSettings")]
    public abstract partial class DataSourceBase : IOlapViewModel, INotifyPropertyChanged, ISortableOlapDatasource, ISupportInitialize
    {
        #region Members
        /// <summary>
        /// Identifies the Result property name.
        /// </summary>
        public const string ResultPropertyName = "Result";
        /// <summary>
        /// Area collections are readonly, so the property setters below can only copy an initial
        /// value into them and never swap the instances.
        /// </summary>
        private readonly AreaItemsCollection _filters;
        /// <summary>
        /// One group object is passed to the filters, columns, rows and row-groups collections, so
        /// those four are tied to the same group.
        /// </summary>
        private readonly UniqueItemsCollectionsGroup<AreaItemsCollection> _filtersUniqueGroup = new UniqueItemsCollectionsGroup<AreaItemsCollection>();
        private readonly AreaItemsCollection _columns;
        private readonly AreaItemsCollection _rows;
        private readonly AreaItemsCollection _rowsGroups;
        /// <summary>
        /// Gets its own new group in the constructor, so it is not tied to the filter, column or
        /// row collections.
        /// </summary>
        private readonly AreaItemsCollection _rowsCollection;
        private readonly AreaItemsCollection _measures;
        /// <summary>
        /// Separate group used only by the measures collection.
        /// </summary>
        private readonly UniqueItemsCollectionsGroup<AreaItemsCollection> _measuresUniqueGroup = new UniqueItemsCollectionsGroup<AreaItemsCollection>();
        private OlapElementCollection<ICube> _cubes;
        private List<ICube> _cubesList;
        private OlapElementCollection<IMeasureGroup> _measureGroups;
        private ICube _cube;
        private IMeasureGroup _measureGroup;
        private IDataProvider _dataProvider;
        private readonly ObservableCollection<HierarchicalItem> _metadata = new ObservableCollection<HierarchicalItem>();
        private bool _processing;
        private BackgroundWorker _currentWorker;
        private bool _parentInFrontForColumns;
        private bool _parentInFrontForRows;
        private bool _deferredLayoutUpdate;
        private LevelSortDirectionCollection _membersSortDirections = new LevelSortDirectionCollection();
        private List<LevelSortDirection> _levelDefaultSortDirections = new List<LevelSortDirection>();
        private bool _isMetadaLoaded;
        private bool _loadSchemaPending;
        /// <summary>
        /// When true, the MeasureGroup setter skips rebuilding the metadata tree.
        /// </summary>
        private bool _cubeChanged;
        /// <summary>
        /// Cube given during initialization or as a StringCube placeholder; kept until it can be
        /// resolved against the loaded cubes.
        /// </summary>
        private ICube _initialCubeValue;
        /// <summary>
        /// Measure group given during initialization or as a StringMeasureGroup placeholder, kept
        /// for later resolution by name.
        /// </summary>
        private IMeasureGroup _initialMeasureGroupValue;
        /// <summary>
        /// Gates the Cube setter: until this is true, real cube values are ignored and placeholders
        /// are only stored.
        /// </summary>
        private bool _cubesLoaded;
        private IList<ITuple> _visibleColumnsTuples = new List<ITuple>();
        private IList<ITuple> _visibleRowsTuples = new List<ITuple>();
        private IList<ITuple> _columnsTuplesCache = new List<ITuple>();
        private IList<ITuple> _rowsTuplesCache = new List<ITuple>();
        private SortDescriptionCollection _sortDescriptors;
        protected const string RefreshGridWorkId = "RefreshGrid";
        protected const string AxisChangedWorkId = "AxisChanged";
        protected const string SwitchMemberWorkId = "SwitchMember";
        private bool _isMeasureListVisible;
        private Work _currentWork;
        object _workLocker = new object();
        IList<Work> _workQueue = new List<Work>();
        IDictionary<IHierarchy, HierarchyInfo> _registeredHierarchies = new Dictionary<IHierarchy, HierarchyInfo>();
        AreaFieldSettings _areaFieldSettings;
        private int _notLoadedFilters;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceBase"/> class. 
        /// </summary>
        protected DataSourceBase()
        {
            // Starts true; the MeasureListIndex setter is the only shown code that turns it off,
            // around its reinsertion step.
            this.SkipRefreshGrid = true;
            this._filters = new AreaItemsCollection(this._filtersUniqueGroup);
            this._columns = new AreaItemsCollection(this._filtersUniqueGroup);
            this._rows = new AreaItemsCollection(this._filtersUniqueGroup);
            this._rowsGroups = new AreaItemsCollection(this._filtersUniqueGroup);
            // A fresh group, not shared with any other collection.
            this._rowsCollection = new AreaItemsCollection(new UniqueItemsCollectionsGroup<AreaItemsCollection>());
            this._measures = new AreaItemsCollection(this._measuresUniqueGroup);

            // The measure list view model wraps the same measures collection, titled with the
            // localized "Measures" string.
            this.MeasureListViewModel = new MeasureListViewModel(SR.GetString("Measures"), this._measures);
            this.MeasureListViewModel.MeasureListLocation = this.MeasureListLocation;
            // Goes through the MeasureListIndex setter: DesiredMeasureListIndex becomes -1, and a
            // move happens only if the computed index differs and the measure list is found in its
            // area.
            this.MeasureListIndex = -1;

            // Handlers are attached after all collections exist, so later adds and removes in
            // these four areas reach the On...Changed methods.
            this.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(OnColumnsChanged);
            this.Rows.CollectionChanged += new NotifyCollectionChangedEventHandler(OnRowsChanged);
            this.Filters.CollectionChanged += new NotifyCollectionChangedEventHandler(OnFiltersChanged);
            this.Measures.CollectionChanged += new NotifyCollectionChangedEventHandler(OnMeasuresChanged);

            this.PreserveMembersOrder = true;

            // All four results start as Result.Empty, so they hold an empty result rather than
            // null until something assigns them.
            this.FullResult = Infragistics.Olap.Data.Base.Result.Empty;
            this.RawResult = Infragistics.Olap.Data.Base.Result.Empty;
            this.HierarchizedResult = Infragistics.Olap.Data.Base.Result.Empty;
            this.Result = Infragistics.Olap.Data.Base.Result.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceBase"/> class.
        /// </summary>
        /// <param name="provider">Specifies the data provider of the <see cref="DataSourceBase"/>.</param>
        protected DataSourceBase(IDataProvider provider) : this()
        {
            // The provider is assigned after the parameterless constructor has built the
            // collections and handlers.
            this.DataProvider = provider;
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when loading of the schema is completed.
        /// </summary>
        public event EventHandler<LoadSchemaCompletedEventArgs> LoadSchemaCompleted;

        /// <summary>
        /// Occurs when loading of the cubes is completed.
        /// </summary>
        public event EventHandler<LoadCubesCompletedEventArgs> LoadCubesCompleted;

        /// <summary>
        /// Occurs when loading of the measures is completed.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadMeasuresCompleted;

        /// <summary>
        /// Occurs when loading of the measure groups is completed.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupsCompleted;

        /// <summary>
        /// Occurs when loading of the dimensions is completed.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadDimensionsCompleted;

        /// <summary>
        /// Occurs when loading of the members is completed.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadMembersCompleted;

        /// <summary>
        /// Occurs when the result changes.
        /// </summary>
        public event EventHandler<ResultChangedEventArgs> ResultChanged;

        /// <summary>
        /// Occurs when the <see cref="DataSourceBase"/> is initialized.
        /// </summary>
        public event EventHandler<EventArgs> Initialized;

        /// <summary>
        /// Occurs when an item is about to be added to the metadata tree.
        /// </summary>
        public event EventHandler<MetadataTreeEventArgs> MetadataTreeItemAdding;

        #endregion

        #region Properties

        #region Protected

        /// <summary>
        /// Derived classes supply the data build itself, run with the given BackgroundWorker and
        /// its DoWorkEventArgs.
        /// </summary>
        protected abstract void BuildDataInternal(BackgroundWorker backgroundWorker, DoWorkEventArgs e);

        protected bool IsPivoting { get; private set; }
        #endregion

        #region Public

        public HierarchyExpansionMode HierarchyExpansionMode { get; set; }

        /// <summary>
        /// Gets or sets the AreaItemsCollection for Filters.
        /// </summary>
        [TypeConverter(typeof(StringToAreaMemberCollectionConverter))]
        public AreaItemsCollection Filters
        {
            get { return _filters; }
            // Only InitialValue is copied from the given collection (for example one made by the
            // type converter from a string); the instance wired in the constructor stays in place.
            set { _filters.InitialValue = value.InitialValue; }
        }

        /// <summary>
        /// Gets or sets the AreaItemsCollection for Columns.
        /// </summary>
        [TypeConverter(typeof(StringToAreaMemberCollectionConverter))]
        public AreaItemsCollection Columns
        {
            get { return _columns; }
            // Same rule as Filters: the existing collection keeps its handlers and only takes the
            // initial value.
            set { _columns.InitialValue = value.InitialValue; }
        }

        /// <summary>
        /// Gets or sets the AreaItemsCollection for Rows.
        /// </summary>
        [TypeConverter(typeof(StringToAreaMemberCollectionConverter))]
        public AreaItemsCollection Rows
        {
            get { return _rows; }
            // Same rule as Filters and Columns.
            set { _rows.InitialValue = value.InitialValue; }
        }

        /// <summary>
        /// Gets or sets the AreaItemsCollection for Measures.
        /// </summary>
        [TypeConverter(typeof(StringToAreaMemberCollectionConverter))]
        public AreaItemsCollection Measures
        {
            get
            {
                return _measures;
            }
            // Same rule as the other areas; the measure list view model keeps wrapping this same
            // instance.
            set { _measures.InitialValue = value.InitialValue; }
        }

        /// <summary>
        /// Gets the OLAP cubes.
        /// </summary>
        public OlapElementCollection<ICube> Cubes
        {
            get
            {
                // Created lazily from CubesList on first read; the protected setter can replace it
                // and raises PropertyChanged.
                if (this._cubes == null)
                {
                    this._cubes = new OlapElementCollection<ICube>(this.CubesList);
                }

                return this._cubes;
            }
            protected set
            {
                this._cubes = value;
                this.OnPropertyChanged("Cubes");
            }
        }

        /// <summary>
        /// Gets or sets the current cube.
        /// </summary>
        [TypeConverter(typeof(StringToCubeConverter))]
        public ICube Cube
        {
            get
            {
                return this._cube;
            }
            set
            {
                // While initializing, the value is only stored for later and nothing else happens.
                if (IsInitializing)
                {
                    this._initialCubeValue = value;
                    return;
                }

                // A placeholder is stored; once cubes are loaded it is looked up by name in Cubes
                // and assigned again, which takes the real-cube path below.
                if (value is StringCube)
                {
                    _initialCubeValue = value;

                    if (_cubesLoaded)
                    {
                        Cube = Cubes[_initialCubeValue.Name];
                    }

                    return;
                }

                // Before cubes are loaded a real cube value is dropped without any change or
                // notification.
                if (this._cubesLoaded)
                {
                    // Null is accepted, but a cube not in Cubes throws ArgumentException.
                    if (value != null && !this.Cubes.Contains(value))
                    {
                        throw new ArgumentException("WrongCube");
                    }

                    if (this._cube != value)
                    {
                        // Area collections are cleared only when switching away from an existing
                        // cube, not on the first assignment.
                        if (this._cube != null)
                        {
                            this.ClearAreaItemsCollections();
                        }
                        this._cube = value;
                        // OnCubeChanged runs before the Cube PropertyChanged is raised.
                        this.OnCubeChanged();
                        this.OnPropertyChanged("Cube");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the current measure group.
        /// </summary>
        [TypeConverter(typeof(StringToMeasureGroupConverter))]
        public IMeasureGroup MeasureGroup
        {
            get
            {
                return this._measureGroup;
            }
            set
            {
                // Mirrors the Cube setter: during initialization the value is only kept.
                if (IsInitializing)
                {
                    _initialMeasureGroupValue = value;
                    return;
                }

                if (value is StringMeasureGroup)
                {
                    _initialMeasureGroupValue = value;

                    // The placeholder is resolved by name only when a cube is set and its
                    // measure-group dimensions are loaded; otherwise it stays stored.
                    if (this.Cube != null
                        && ((Cube)this.Cube).MeasureGroupDimensionsLoaded)
                    {
                        MeasureGroup = MeasureGroups[_initialMeasureGroupValue.Name];
                    }

                    return;
                }

                // Nothing happens when the same measure group is assigned again.
                if (this._measureGroup != value)
                {
                    this._measureGroup = value;
                    this.OnPropertyChanged("MeasureGroup");
                    // The metadata tree is rebuilt right away only when _cubeChanged is false.
                    if (this._cubeChanged == false)
                    {
                        this.CreateMetadataTree();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the available measure groups.
        /// </summary>
        public OlapElementCollection<IMeasureGroup> MeasureGroups
        {
            get
            {
                return this._measureGroups;
            }
            private set
            {
                // PropertyChanged is raised only when the reference actually changes.
                if (this._measureGroups != value)
                {
                    this._measureGroups = value;
                    this.OnPropertyChanged("MeasureGroups");
                }
            }
        }

        /// <summary>
        /// Gets the meta data tree with the dimension hierarchies and the measures.
        /// </summary>
        public ObservableCollection<HierarchicalItem> Metadata
        {
            get
            {
                return this._metadata;
            }
        }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        public Exception Error
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets the index of the measures in the rows or columns areas.
        /// </summary>
        public int MeasureListIndex
        {
            get
            {
                // Computed on each read by GetMeasureListIndex, so it can differ from
                // DesiredMeasureListIndex.
                return this.GetMeasureListIndex();
            }
            set
            {
                // The requested index is recorded every time, even when no move follows.
                DesiredMeasureListIndex = value;

                if (value != MeasureListIndex)
                {
                    this.SetMeasureListIndex(value);

                    int index = -1;
                    // MeasureListLocation picks which area is searched; any value other than Rows
                    // means Columns.
                    if (MeasureListLocation == MeasureListLocation.Rows)
                    {
                        // If the measure list is not in the rows area, nothing is moved.
                        if (this.Rows.Where(item => item is IMeasureListViewModel).FirstOrDefault() != null)
                        {
                            var measureList = this.Rows.Where(item => item is IMeasureListViewModel).Cast<MeasureListViewModel>().FirstOrDefault();

                            // The switching flag brackets the move; only the Insert runs with
                            // SkipRefreshGrid false.
                            IsSwitchingAreaItemLocation = true;
                            this.SkipRefreshGrid = true;
                            this.Rows.Remove(measureList);   
                            this.SkipRefreshGrid = false;
                            // Out-of-range values go to the end. With three rows including the
                            // measure list, two remain after removal: value 1 inserts at 1, while
                            // 5 or -1 inserts at 2, the end.
                            index = value >= 0 && value < this.Rows.Count ? value : this.Rows.Count;
                            this.Rows.Insert(index, measureList);
                            IsSwitchingAreaItemLocation = false;
                        }
                    }
                    else if (this.Columns.Where(item => item is IMeasureListViewModel).FirstOrDefault() != null)
                    {
                        // The same move as for rows, applied to the columns area.
                        var measureList = this.Columns.Where(item => item is IMeasureListViewModel).Cast<MeasureListViewModel>().FirstOrDefault();

                        IsSwitchingAreaItemLocation = true;
                        this.SkipRefreshGrid = true;
                        this.Columns.Remove(measureList);
                        this.SkipRefreshGrid = false;
                        // Same clamping as for rows: an index outside 0 to Count-1 after removal
                        // means append at the end.
                        index = value >= 0 && value < this.Columns.Count ? value : this.Columns.Count;
                        this.Columns.Insert(index, measureList);

                        IsSwitchingAreaItemLocation = false;
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
