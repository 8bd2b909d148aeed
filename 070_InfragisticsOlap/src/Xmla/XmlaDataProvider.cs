/*
 * Loads OLAP schema metadata from an XMLA server in stages and builds SQL Analysis Services 2008
 * schema objects from the rows returned. Each public load method creates a new core XMLA service
 * on the shared connection. It copies the configured discover properties into key/value pairs,
 * adds a Catalog property when none is present, and starts a discover task. That task's
 * continuation runs on the UI task scheduler, converts the core results, attaches them to the
 * cube, level, hierarchy or member it was given, and raises the matching completed event from the
 * base class. Dimension loading chains three requests (dimensions, hierarchies, levels). Member
 * loads share one helper whose continuation dispatches on the object the caller passed.
 */
namespace Infragistics.Olap.Xmla
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Infragistics.Olap.Core;
    using Infragistics.Olap.Core.Data;
    using XmlaCore = Infragistics.Olap.Xmla.Core;
    using CoreData = Infragistics.Olap.Core.Data;
    using OlapSchemaData = Infragistics.Olap.Data;
    using XmlaData = Infragistics.Olap.Data.Xmla;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Infragistics.Olap.Core.Data.Xmla;

    public partial class XmlaDataProvider : DataProviderBase
    {
        #region Constants
        protected const string SchemaCatalogsStringConstant = "DBSCHEMA_CATALOGS";
        protected const string SchemaCubesStringConstant = "MDSCHEMA_CUBES";
        protected const string RestrictionListStringConstant = "RestrictionList";
        protected const string PropertyListStringConstant = "PropertyList";
        /// <summary>
        /// Restriction key, sent in the restriction list to limit rows to one catalog; it is
        /// separate from the Catalog property key below, which travels in the property list.
        /// </summary>
        protected const string CatalogNameStringConstant = "CATALOG_NAME";

        protected const string DataSourceInfoStringConstant = "DataSourceInfo";

        /// <summary>
        /// Property key that EnsureCatalogNameProperty adds to a request's property list, so the
        /// request carries the cube's catalog even when the configured discover properties lack
        /// one.
        /// </summary>
        protected const string CatalogPropertyNameStringConstant = "Catalog";

        protected const string SchemaNameStringConstant = "SCHEMA_NAME";
        protected const string RowStringConstant = "row";
        protected const string CubeNameStringConstant = "CUBE_NAME";
        protected const string CubeCaptionStringConstant = "CUBE_CAPTION";
        protected const string DescriptionStringConstant = "DESCRIPTION";
        protected const string CubeTypeStringConstant = "CUBE_TYPE";
        protected const string LastDataUpdateStringConstant = "LAST_DATA_UPDATE";
        protected const string LastSchemaUpdateStringConstant = "LAST_SCHEMA_UPDATE";

        protected const string CubeStringConstant = "CUBE";
        protected const string DimensionStringConstant = "DIMENSION";

        protected const string SchemaDimensionsStringConstant = "MDSCHEMA_DIMENSIONS";
        protected const string SchemaMeasureGroupsStringConstant = "MDSCHEMA_MEASUREGROUPS";
        protected const string MeasureGroupNameStringConstant = "MEASUREGROUP_NAME";
        protected const string MeasureGroupCaptionStringConstant = "MEASUREGROUP_CAPTION";

        protected const string SchemaMeasureGroupDimensionsStringConstant = "MDSCHEMA_MEASUREGROUP_DIMENSIONS";

        protected const string DimensionNameStringConstant = "DIMENSION_NAME";
        protected const string DimensionUniqueNameStringConstant = "DIMENSION_UNIQUE_NAME";
        protected const string DimensionCaptionStringConstant = "DIMENSION_CAPTION";

        protected const string SchemaMeasuresStringConstant = "MDSCHEMA_MEASURES";
        protected const string MeasureNameStringConstant = "MEASURE_NAME";
        protected const string MeasureUniqueNameStringConstant = "MEASURE_UNIQUE_NAME";
        protected const string MeasureCaptionStringConstant = "MEASURE_CAPTION";
        protected const string MeasureAggregatorStringConstant = "MEASURE_AGGREGATOR";
        protected const string DimensionTypeStringConstant = "DIMENSION_TYPE";

        protected const string SchemaHierarchiesStringConstant = "MDSCHEMA_HIERARCHIES";
        protected const string HierarchyNameStringConstant = "HIERARCHY_NAME";
        protected const string HierarchyUniqueNameStringConstant = "HIERARCHY_UNIQUE_NAME";
        protected const string HierarchyCaptionStringConstant = "HIERARCHY_CAPTION";
        protected const string HierarchyOriginStringConstant = "HIERARCHY_ORIGIN";
        protected const string DefaultMemberStringConstant = "DEFAULT_MEMBER";
        protected const string AllMemberStringConstant = "ALL_MEMBER";

        protected const string LevelNameStringConstant = "LEVEL_NAME";
        protected const string LevelCaptionStringConstant = "LEVEL_CAPTION";
        protected const string LevelUniqueNameStringConstant = "LEVEL_UNIQUE_NAME";
        protected const string LevelNumberStringConstant = "LEVEL_NUMBER";
        protected const string LevelCardinalityStringConstant = "LEVEL_CARDINALITY";
        protected const string SchemaLevelsStringConstant = "MDSCHEMA_LEVELS";

        protected const string SchemaMembersStringConstant = "MDSCHEMA_MEMBERS";
        /// <summary>
        /// Member loads for a member or filter member send this with the value 1 next to the
        /// member's unique name; the continuation then treats the returned rows as children of that
        /// member.
        /// </summary>
        protected const string TreeOpStringConstant = "TREE_OP";
        protected const string MemberNameStringConstant = "MEMBER_NAME";
        protected const string MemberUniqueNameStringConstant = "MEMBER_UNIQUE_NAME";
        protected const string MemberCaptionStringConstant = "MEMBER_CAPTION";
        protected const string ParentUniqueNameStringConstant = "PARENT_UNIQUE_NAME";
        protected const string ChildrenCardinalityStringConstant = "CHILDREN_CARDINALITY";

        protected const string DefaultFormatStringConstant = "DEFAULT_FORMAT_STRING";

        protected const string HierarchyDisplayFolderStringConstant = "HIERARCHY_DISPLAY_FOLDER";

        protected const string ScopeStringConstant = "SCOPE";
        #endregion Constants

        #region Events
        /// <summary>
        /// Raised by OnInitXmlaMethod each time a core service invokes its init callback; handlers
        /// get the IXmlaSoapMethod wrapped in InitXmlaMethodEventArgs.
        /// </summary>
        public event EventHandler<InitXmlaMethodEventArgs> InitXmlaMethod;
        #endregion Events

        #region Members

        /// <summary>
        /// Set with an as-cast, so callers must pass an XmlaConnection: anything else leaves this
        /// null, and ConnectionSettings, DiscoverProperties and every load read through it.
        /// </summary>
        private readonly XmlaConnection _xmlaConnection;
        /// <summary>
        /// Every discover continuation is scheduled here, so result conversion and the completed
        /// events run on the scheduler from UITaskScheduler.Instance, not on whatever thread
        /// finished the request.
        /// </summary>
        private TaskScheduler _taskScheduler;
        #endregion Members
        #region Constructors
        public XmlaDataProvider(IOlapConnection connection)
        {
            _xmlaConnection = connection as XmlaConnection;
            _taskScheduler = UITaskScheduler.Instance;
        }
        #endregion Constructors

        #region Properties
        public override IConnectionSettings ConnectionSettings
        {
            get
            {
                return _xmlaConnection.ConnectionSettings;
            }
        }

        public XmlaConnection Connection
        {
            get
            {
                return _xmlaConnection;
            }
        }

        /// <summary>
        /// Also an as-cast: the connection's settings must be XmlaConnectionSettings, or
        /// DiscoverProperties dereferences null.
        /// </summary>
        protected XmlaConnectionSettings XmlaConnectionSettings
        {
            get
            {
                return ConnectionSettings as XmlaConnectionSettings;
            }
        }



        /// <summary>
        /// Read again on each load, so a change to the settings' discover properties applies to the
        /// next request. Each load copies the entries into its own KeyValueItem list before adding
        /// anything.
        /// </summary>
        protected XmlaPropertiesCollection DiscoverProperties
        {
            get
            {
                return this.XmlaConnectionSettings.DiscoverProperties;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Discovers catalogs with a null restriction list and only the configured properties; no
        /// Catalog property is forced here because no catalog has been chosen yet.
        /// </summary>
        public override void LoadSchemaAsync()
        {
            // A fresh core service per request, all sharing one connection and the same init
            // callback; no service instance is kept between calls.
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            Task<IEnumerable<CoreData.Catalog>> task =
                service.DiscoverCatalogsAsync(properties, null);
            // ContinueWith without options runs after success, fault and cancellation alike, so
            // the completed handler always runs and can report task.Exception and the cancel flag.
            task.ContinueWith(XmlaServiceDiscoverSchemaCompleted, _taskScheduler);
        }

        /// <summary>
        /// The CATALOG_NAME restriction limits the cube rows to catalogName, while the Catalog
        /// property is only added when the configured properties lack one.
        /// </summary>
        public override void LoadCubesAsync(string catalogName)
        {
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> restrictions =
                new List<KeyValueItem>
                {
                    new KeyValueItem { Key = CatalogNameStringConstant, Value = catalogName }
                };

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            // A configured Catalog property wins: with properties {Catalog = "A"} and catalogName
            // "B", the restriction asks for B while the property stays A.
            this.EnsureCatalogNameProperty(properties, catalogName);

            Task<IEnumerable<CoreData.Cube>> task =
                service.DiscoverCubesAsync(properties, restrictions);
            task.ContinueWith(XmlaServiceDiscoverCubesCompleted, _taskScheduler);
        }

        /// <summary>
        /// The cube must be an SqlAnalysisServices2008.Cube: the cast runs inside the continuation,
        /// after the request has already been sent, and the measures are added to that same object.
        /// </summary>
        public override void LoadMeasuresAsync(OlapSchemaData.ICube cube)
        {
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> restrictions =
                new List<KeyValueItem>(new[]
                {
                    new KeyValueItem { Key = CatalogNameStringConstant, Value = cube.CatalogName },
                    new KeyValueItem { Key = CubeNameStringConstant, Value = cube.Name }
                });

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            this.EnsureCatalogNameProperty(properties, cube.CatalogName);

            Task<IEnumerable<CoreData.Measure>> task =
                service.DiscoverMeasuresAsync(properties, restrictions);
            task.ContinueWith(t => XmlaServiceDiscoverMeasuresCompleted(t, (XmlaData.SqlAnalysisServices2008.Cube)cube),
                _taskScheduler);
        }

        /// <summary>
        /// Starts the dimension chain. The dimensions continuation requests hierarchies, and the
        /// hierarchies continuation requests levels. The dimension completed event is raised once:
        /// after levels, or at the first step that faults or is cancelled.
        /// </summary>
        public override void LoadDimensionsAsync(OlapSchemaData.ICube cube)
        {
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> restrictions =
                new List<KeyValueItem>(new[]
                {
                    new KeyValueItem { Key = CatalogNameStringConstant, Value = cube.CatalogName },
                    new KeyValueItem { Key = CubeNameStringConstant, Value = cube.Name }
                });

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            this.EnsureCatalogNameProperty(properties, cube.CatalogName);

            Task<IEnumerable<CoreData.Dimension>> task =
                service.DiscoverDimensionsAsync(properties, restrictions);
            task.ContinueWith(t => XmlaServiceDiscoverDimensionsCompleted(t, (XmlaData.SqlAnalysisServices2008.Cube)cube),
                _taskScheduler);
        }

        /// <summary>
        /// Fetches measure group to dimension links for the cube; the continuation records each
        /// link by measure group name and dimension unique name.
        /// </summary>
        public override void LoadMeasureGroupDimensionsAsync(OlapSchemaData.ICube cube)
        {
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> restrictions =
                new List<KeyValueItem>(
                    new[] 
                    {
                        new KeyValueItem { Key = CatalogNameStringConstant, Value = cube.CatalogName },
                        new KeyValueItem { Key = CubeNameStringConstant, Value = cube.Name }
                    }
                );

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            this.EnsureCatalogNameProperty(properties, cube.CatalogName);

            Task<IEnumerable<CoreData.MeasureGroupDimension>> task = service.DiscoverMeasureGroupDimensionsAsync(properties, restrictions);
            task.ContinueWith(t => XmlaServiceDiscoverMeasureGroupDimensionsCompleted(t, (XmlaData.SqlAnalysisServices2008.Cube)cube), _taskScheduler);
        }

        /// <summary>
        /// Fetches the cube's measure groups; the continuation adds them to the cube passed in,
        /// after an all-groups entry.
        /// </summary>
        public override void LoadMeasureGroupsAsync(OlapSchemaData.ICube cube)
        {
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> restrictions =
                new List<KeyValueItem>(
                    new[] 
                    {
                        new KeyValueItem { Key = CatalogNameStringConstant, Value = cube.CatalogName }, 
                        new KeyValueItem { Key = CubeNameStringConstant, Value = cube.Name }
                    }
                );

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            this.EnsureCatalogNameProperty(properties, cube.CatalogName);

            Task<IEnumerable<CoreData.MeasureGroup>> task = service.DiscoverMeasureGroupsAsync(properties, restrictions);
            task.ContinueWith(t => XmlaServiceDiscoverMeasureGroupsCompleted(t, (XmlaData.SqlAnalysisServices2008.Cube)cube), _taskScheduler);
        }

        /// <summary>
        /// Non-2008 levels are ignored: the method returns without sending a request or raising a
        /// completed event. The level itself becomes the user state, which picks the level branch
        /// in XmlaServiceDiscoverMembersCompleted.
        /// </summary>
        public override void LoadMembersAsync(OlapSchemaData.ICube cube, OlapSchemaData.ILevel level)
        {
            XmlaData.SqlAnalysisServices2008.Level xmlaLevel = level as XmlaData.SqlAnalysisServices2008.Level;
            if (xmlaLevel == null)
            {
                return;
            }
            var restrictions = new Dictionary<string, object>();
            restrictions.Add(LevelUniqueNameStringConstant, level.UniqueName);
            this.LoadMembersAsyncImpl(cube, xmlaLevel, restrictions);
        }

        /// <summary>
        /// Same pattern keyed by HIERARCHY_UNIQUE_NAME; the response holds members of all the
        /// hierarchy's levels, which the continuation sorts out level by level.
        /// </summary>
        public override void LoadMembersAsync(OlapSchemaData.ICube cube, OlapSchemaData.IHierarchy hierarchy)
        {
            XmlaData.SqlAnalysisServices2008.Hierarchy xmlaHierarchy = hierarchy as XmlaData.SqlAnalysisServices2008.Hierarchy;
            if (xmlaHierarchy == null)
            {
                return;
            }
            var restrictions = new Dictionary<string, object>();
            restrictions.Add(HierarchyUniqueNameStringConstant, hierarchy.UniqueName);
            this.LoadMembersAsyncImpl(cube, xmlaHierarchy, restrictions);
        }

        /// <summary>
        /// The restriction uses the inner member's unique name, but the filter member itself
        /// becomes the user state. The continuation unwraps it again, and the completed event
        /// reports the filter member.
        /// </summary>
        public override void LoadMembersAsync(OlapSchemaData.ICube cube, OlapSchemaData.IFilterMember filterMember)
        {
            XmlaData.SqlAnalysisServices2008.Member xmlaMember = filterMember.Member as XmlaData.SqlAnalysisServices2008.Member;
            // Converted with ToString in LoadMembersAsyncImpl, so it is sent as the text "1".
            int treeOp = 1;

            if (xmlaMember == null)
            {
                return;
            }
            var restrictions = new Dictionary<string, object>();
            restrictions.Add(TreeOpStringConstant, treeOp);
            restrictions.Add(MemberUniqueNameStringConstant, xmlaMember.UniqueName);

            this.LoadMembersAsyncImpl(cube, filterMember, restrictions);
        }

        /// <summary>
        /// The member is passed as user state, so its children are added to it and to the next
        /// level down.
        /// </summary>
        public override void LoadMembersAsync(OlapSchemaData.ICube cube, OlapSchemaData.IMember member)
        {
            XmlaData.SqlAnalysisServices2008.Member xmlaMember = member as XmlaData.SqlAnalysisServices2008.Member;
            if (xmlaMember == null)
            {
                return;
            }
            var restrictions = new Dictionary<string, object>();
            restrictions.Add(TreeOpStringConstant, 1);
            restrictions.Add(MemberUniqueNameStringConstant, xmlaMember.UniqueName);
            this.LoadMembersAsyncImpl(cube, xmlaMember, restrictions);
        }

        /// <summary>
        /// Runs synchronously on whatever thread the core service invokes the callback, with this
        /// provider as sender. The args object is built even when nobody has subscribed.
        /// </summary>
        protected void OnInitXmlaMethod(IXmlaSoapMethod method)
        {
            InitXmlaMethodEventArgs e = new InitXmlaMethodEventArgs(method);
            if (this.InitXmlaMethod != null)
            {
                this.InitXmlaMethod(this, e);
            }
        }
        #endregion Methods

        #region Internal Methods

        /// <summary>
        /// Writes straight into the cube's KPI collection, with no duplicate check here.
        /// </summary>
        protected static void AddKeyPerformanceIndicator(XmlaData.SqlAnalysisServices2008.Cube cube, XmlaData.SqlAnalysisServices2008.KeyPerformanceIndicator keyPerformanceIndicator)
        {
            cube.KeyPerformanceIndicatorsCollection.Add(keyPerformanceIndicator);
        }

        /// <summary>
        /// Appends the database to the schema's databases collection; the catalogs continuation
        /// calls it once per returned catalog.
        /// </summary>
        protected static void AddDatabase(XmlaData.SqlAnalysisServices2008.OlapSchema schema, XmlaData.IDatabase database)
        {
            schema.DatabasesCollection.Add(database);
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Same rule as the list overload, applied to a SOAP method's property collection: an
        /// existing Catalog property is left untouched.
        /// </summary>
        private void EnsureCatalogNameProperty(XmlaSoapMethod method, string catalogName)
        {
            if (!method.Properties.Contains(CatalogPropertyNameStringConstant))
            {
                method.Properties.Add(new XmlaQueryProperty(CatalogPropertyNameStringConstant, catalogName));
            }
        }

        /// <summary>
        /// Mutates the list it is given. Keys are compared with ==, which is ordinal and
        /// case-sensitive, so a configured "catalog" entry does not count and a second entry keyed
        /// Catalog is appended.
        /// </summary>
        private void EnsureCatalogNameProperty(IList<KeyValueItem> properties, string catalogName)
        {
            KeyValueItem item = properties.FirstOrDefault(p => p.Key == CatalogPropertyNameStringConstant);
            if (item == null)
            {
                properties.Add(new KeyValueItem { Key = CatalogPropertyNameStringConstant, Value = catalogName });
            }
        }

        /// <summary>
        /// The explicit XElement conversions below read the element's text: a missing element
        /// yields the fallback, while a present element with unparsable text throws FormatException
        /// in the DateTime and int versions.
        /// </summary>
        private static string StringOrNull(XElement element)
        {
            return element != null ? (string)element : null;
        }

        private static string StringOrEmpty(XElement element)
        {
            return element != null ? (string)element : string.Empty;
        }

        /// <summary>
        /// Returns defaultDateTime only when the element is absent; an empty element still goes
        /// through the DateTime conversion.
        /// </summary>
        private static DateTime DateTimeOrDeafult(XElement element, DateTime defaultDateTime)
        {
            return element != null ? (DateTime)element : defaultDateTime;
        }

        /// <summary>
        /// A missing element gives 0, so callers cannot tell an absent value from an explicit zero.
        /// </summary>
        private static int IntValue(XElement element)
        {
            return element != null ? (int)element : 0;
        }
        /// <summary>
        /// Returns the element text, or the default number as text; a missing element with
        /// enumDefault 3 yields "3".
        /// </summary>
        private static string EnumValue(XElement element, int enumDefault)
        {
            return element != null ? (string)element : enumDefault.ToString();
        }

        #region Members Utilities

        /// <summary>
        /// Shared by all four member loads. The cube's catalog and name come first in the
        /// restriction list, followed by the caller's restrictions, and userState is carried
        /// through to the continuation and the completed event unchanged.
        /// </summary>
        private void LoadMembersAsyncImpl(OlapSchemaData.ICube cube, object userState, IDictionary<string, object> restrictions)
        {
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> restrictionsList =
                new List<KeyValueItem>(new[]
                {
                    new KeyValueItem { Key = CatalogNameStringConstant, Value = cube.CatalogName },
                    new KeyValueItem { Key = CubeNameStringConstant, Value = cube.Name }
                });

            foreach (KeyValuePair<string, object> kvp in restrictions)
            {
                // Each value is turned into text with ToString, so values must be non-null;
                // TREE_OP 1 is sent as "1".
                restrictionsList.Add(new KeyValueItem { Key = kvp.Key, Value = kvp.Value.ToString() });
            }

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            this.EnsureCatalogNameProperty(properties, cube.CatalogName);

            Task<IEnumerable<CoreData.Member>> task = service.DiscoverMembersAsync(properties, restrictionsList);
            // The cube is cast to the 2008 type here, inside the continuation, so an ICube of
            // another type fails only after the request finishes.
            task.ContinueWith(t => XmlaServiceDiscoverMembersCompleted(t, (XmlaData.SqlAnalysisServices2008.Cube)cube, userState), _taskScheduler);
        }

        #endregion
        #endregion

        #region Discover completed methods

        // callback method for getting catalogs
        private void XmlaServiceDiscoverSchemaCompleted(Task<IEnumerable<CoreData.Catalog>> task)
        {
            // Each call builds a new schema rather than adding to an earlier one; on a fault or
            // cancellation the empty schema is still reported.
            XmlaData.SqlAnalysisServices2008.OlapSchema schema = new XmlaData.SqlAnalysisServices2008.OlapSchema();

            if (!task.IsFaulted && !task.IsCanceled)
            {
                XmlaData.SqlAnalysisServices2008.Database database;

                // Each catalog becomes a Database with its name, unique name, caption and
                // description copied across.
                foreach (CoreData.Catalog catalog in task.Result)
                {
                    database = new XmlaData.SqlAnalysisServices2008.Database(catalog.Name, catalog.UniqueName,
                                                               catalog.Caption, catalog.Description);
                    XmlaDataProvider.AddDatabase(schema, database);
                }
            }

            // Raised on every outcome: task.Exception is null on success and holds the error when
            // the task faulted.
            base.OnLoadSchemaCompleted(
                new LoadSchemaCompletedEventArgs(schema, task.Exception, task.IsCanceled, schema));
        }

        private void XmlaServiceDiscoverCubesCompleted(Task<IEnumerable<CoreData.Cube>> task)
        {
            // Like the catalog handler, this works on a new schema, so the cubes reported are only
            // those from this response.
            XmlaData.SqlAnalysisServices2008.OlapSchema schema = new XmlaData.SqlAnalysisServices2008.OlapSchema();

            if (!task.IsFaulted && !task.IsCanceled)
            {
                // Runs on the schema created just above, before any cube is added.
                DataProviderBase.ClearCubes(schema);
                XmlaData.SqlAnalysisServices2008.Cube cube;

                foreach (CoreData.Cube coreCube in task.Result)
                {
                    // Each cube keeps the catalog name from its row, which later member and
                    // dimension loads send as both restriction and Catalog property.
                    cube = new XmlaData.SqlAnalysisServices2008.Cube(coreCube.Name, coreCube.Caption, coreCube.Description,
                                                       coreCube.CubeType, coreCube.CatalogName,
                                                       coreCube.LastProcessed, coreCube.LastUpdated);
                    DataProviderBase.AddCube(schema, cube);
                }
            }

            // Raised whether or not the task succeeded, with the new schema in the args.
            base.OnLoadCubesCompleted(new LoadCubesCompletedEventArgs(schema, task.Exception, task.IsCanceled, schema));
        }

        /// <summary>
        /// Measures are added to the cube object passed through the continuation, so a second
        /// successful load adds the rows again through AddMeasure.
        /// </summary>
        private void XmlaServiceDiscoverMeasuresCompleted(Task<IEnumerable<CoreData.Measure>> task, XmlaData.SqlAnalysisServices2008.Cube cube)
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                XmlaData.SqlAnalysisServices2008.Measure measure;

                foreach (CoreData.Measure coreMeasure in task.Result)
                {
                    measure = new XmlaData.SqlAnalysisServices2008.Measure(coreMeasure.Name, coreMeasure.UniqueName,
                                         coreMeasure.Caption, coreMeasure.Description,
                                         coreMeasure.DefaultFormatString, coreMeasure.MeasureGroupName,
                                         coreMeasure.AggregatorType);
                    // The display folder is not a constructor argument and is copied separately.
                    measure.MeasureDisplayFolder = coreMeasure.MeasureDisplayFolder;

                    XmlaDataProvider.AddMeasure(cube, measure);
                }
            }

            // The cube is the user state, on success and failure alike.
            base.OnLoadMeasuresCompleted(new AsyncCompletedEventArgs(task.Exception, task.IsCanceled, cube));
        }

        private void XmlaServiceDiscoverDimensionsCompleted(Task<IEnumerable<CoreData.Dimension>> task, XmlaData.SqlAnalysisServices2008.Cube cube)
        {
            // On failure the event reports the task's error and the cancel flag.
            if (task.IsFaulted || task.IsCanceled)
            {
                base.OnLoadDimensionsCompleted(new AsyncCompletedEventArgs(task.Exception, task.IsCanceled, cube));
                return;
            }

            XmlaData.SqlAnalysisServices2008.Dimension dimension;
            // Same object as cube; the typed reference is handed on to the hierarchy continuation.
            XmlaData.SqlAnalysisServices2008.Cube coreCube = (XmlaData.SqlAnalysisServices2008.Cube)cube;

            foreach (CoreData.Dimension coreDimension in task.Result)
            {
                dimension = new XmlaData.SqlAnalysisServices2008.Dimension(coreDimension.Name, coreDimension.UniqueName, coreDimension.Caption,
                                             coreDimension.Description, coreDimension.DimensionType);

                // A measure-type dimension is not added to the cube's dimension collection; it is
                // stored as the cube's MeasureDimension instead, and a later row of that type
                // replaces an earlier one.
                if (dimension.DimensionType != XmlaData.SqlAnalysisServices2008.DimensionType.Measure)
                {
                    DataProviderBase.AddDimension(cube, dimension);
                }
                else
                {
                    coreCube.MeasureDimension = dimension;
                }
            }



            // On success no completed event is raised here; the chain moves on to hierarchies with
            // the same catalog and cube restrictions.
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> restrictions =
                new List<KeyValueItem>(new[] 
                {
                    new KeyValueItem { Key = CatalogNameStringConstant, Value = cube.CatalogName }, 
                    new KeyValueItem { Key = CubeNameStringConstant, Value = cube.Name } 
                });

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            this.EnsureCatalogNameProperty(properties, cube.CatalogName);

            Task<IEnumerable<CoreData.Hierarchy>> taskHierarchy =
                service.DiscoverHierarchiesAsync(properties, restrictions);
            // Captures coreCube, so the hierarchy step works on the cube that just received its
            // dimensions.
            taskHierarchy.ContinueWith(t => XmlaServiceDiscoverHierarchiesCompleted(t, coreCube),
                _taskScheduler);
        }

        private void XmlaServiceDiscoverMeasureGroupDimensionsCompleted(Task<IEnumerable<CoreData.MeasureGroupDimension>> task, XmlaData.SqlAnalysisServices2008.Cube cube)
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                CoreData.MeasureGroupDimension measureGroupDimension;

                // Each row is copied into a new MeasureGroupDimension, and only its two name
                // fields reach AddMeasureGroupDimensions.
                foreach (CoreData.MeasureGroupDimension coreMgDimension in task.Result)
                {
                    measureGroupDimension = new CoreData.MeasureGroupDimension()
                    {
                        DimensionUniqueName = coreMgDimension.DimensionUniqueName,
                        MeasureGroupName = coreMgDimension.MeasureGroupName
                    };

                    DataProviderBase.AddMeasureGroupDimensions(cube, measureGroupDimension.MeasureGroupName,
                                                             measureGroupDimension.DimensionUniqueName);
                }
            }

            // Raised on every outcome, with the cube as user state.
            base.OnLoadMeasureGroupDimensionsCompleted(new AsyncCompletedEventArgs(task.Exception, task.IsCanceled, cube));
        }

        private void XmlaServiceDiscoverMeasureGroupsCompleted(Task<IEnumerable<CoreData.MeasureGroup>> task, XmlaData.SqlAnalysisServices2008.Cube cube)
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                // Count enumerates the result once here and the loop below enumerates it again.
                // The all-groups entry is added first and only when at least one group came back:
                // three groups give the cube four entries, and none gives zero.
                if (task.Result.Count() > 0)
                {
                    DataProviderBase.AddMeasureGroup(cube, OlapSchemaData.Base.MeasureGroup.AllMeasureGroup);
                }

                OlapSchemaData.Base.MeasureGroup measureGroup;

                foreach (CoreData.MeasureGroup coreMeasureGroup in task.Result)
                {
                    measureGroup = new OlapSchemaData.Base.MeasureGroup(coreMeasureGroup.Name, coreMeasureGroup.Caption, coreMeasureGroup.Description);
                    DataProviderBase.AddMeasureGroup(cube, measureGroup);
                }
            }

            base.OnLoadMeasureGroupsCompleted(new AsyncCompletedEventArgs(task.Exception, task.IsCanceled, cube));
        }

        /// <summary>
        /// Second step of the dimension chain; on success it ends by requesting levels rather than
        /// raising an event.
        /// </summary>
        private void XmlaServiceDiscoverHierarchiesCompleted(Task<IEnumerable<CoreData.Hierarchy>> task, XmlaData.SqlAnalysisServices2008.Cube cube)
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                // Errors at this step close the dimension load with the same event as success,
                // carrying the task's error.
                base.OnLoadDimensionsCompleted(new AsyncCompletedEventArgs(task.Exception, task.IsCanceled, cube));
                return;
            }

            XmlaData.SqlAnalysisServices2008.Hierarchy hierarchy;

            foreach (CoreData.Hierarchy coreHierarchy in task.Result)
            {
                // Parent lookup by dimension unique name in the cube's dimensions; the measure
                // dimension was kept out of that collection by the previous step.
                OlapSchemaData.IDimension parentDimension = cube.Dimensions[coreHierarchy.DimensionUniqueName];

                hierarchy = new XmlaData.SqlAnalysisServices2008.Hierarchy(coreHierarchy.Name, coreHierarchy.UniqueName, coreHierarchy.Caption,
                                                     coreHierarchy.Description, coreHierarchy.DefaultMember,
                                                     coreHierarchy.AllMember, parentDimension, coreHierarchy.HierarchyDisplayFolder,
                                                     coreHierarchy.HierarchyOrigin);

                // A hierarchy is attached only when its ParentDimension is non-null; otherwise it
                // is built and dropped.
                if (hierarchy.ParentDimension != null)
                {
                    DataProviderBase.AddHierarchy(hierarchy.ParentDimension as XmlaData.SqlAnalysisServices2008.Dimension, hierarchy);
                }
            }

            // Third request of the chain, again limited to this cube's catalog and name.
            XmlaCore.XmlaDataProvider service = new XmlaCore.XmlaDataProvider(_xmlaConnection, OnInitXmlaMethod);

            IList<KeyValueItem> restrictions =
                            new List<KeyValueItem>(new[] 
                            {
                                new KeyValueItem { Key = CatalogNameStringConstant, Value = cube.CatalogName }, 
                                new KeyValueItem { Key = CubeNameStringConstant, Value = cube.Name } 
                            });

            IList<KeyValueItem> properties = new List<KeyValueItem>();
            foreach (XmlaQueryProperty prop in this.DiscoverProperties)
            {
                properties.Add(new KeyValueItem() { Key = prop.PropertyName, Value = prop.Value });
            }

            this.EnsureCatalogNameProperty(properties, cube.CatalogName);

            Task<IEnumerable<CoreData.Level>> taskLevel = service.DiscoverLevelsAsync(properties, restrictions);
            taskLevel.ContinueWith(t => XmlaServiceDiscoverLevelsCompleted(t, (XmlaData.SqlAnalysisServices2008.Cube)cube),
                _taskScheduler);
        }

        /// <summary>
        /// Last step of the dimension chain; its event is the one callers of LoadDimensionsAsync
        /// receive on success.
        /// </summary>
        private void XmlaServiceDiscoverLevelsCompleted(Task<IEnumerable<CoreData.Level>> task, XmlaData.SqlAnalysisServices2008.Cube cube)
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                // Sorting by depth hands levels to AddLevel shallowest first, so rows at depths 2,
                // 0, 1 are added as 0, 1, 2. The member handlers look levels up with Levels[Depth
                // + 1] and Levels[Depth - 1].
                foreach (CoreData.Level coreLevel in task.Result.OrderBy(l => l.Depth))
                {
                    OlapSchemaData.IDimension parentDimension = cube.Dimensions[coreLevel.DimensionUniqueName];
                    // Rows whose dimension or hierarchy is not found are skipped, with no error
                    // reported.
                    if (parentDimension != null)
                    {
                        OlapSchemaData.IHierarchy parentHierarchy =
                            parentDimension.Hierarchies[coreLevel.HierarchyUniqueName];

                        // MembersCount is copied from the row's cardinality; this step does not
                        // load the members themselves.
                        XmlaData.SqlAnalysisServices2008.Level level = new XmlaData.SqlAnalysisServices2008.Level(coreLevel.Name, coreLevel.Caption,
                                             coreLevel.UniqueName, coreLevel.Description,
                                             coreLevel.Depth, parentHierarchy) { MembersCount = coreLevel.MembersCount };

                        if (level.ParentHierarchy != null)
                        {
                            DataProviderBase.AddLevel(level.ParentHierarchy as XmlaData.SqlAnalysisServices2008.Hierarchy,
                                                    level);
                        }
                    }
                }
            }

            // Raised on every outcome; on a fault the event carries task.Exception and the levels
            // are left unadded.
            base.OnLoadDimensionsCompleted(new AsyncCompletedEventArgs(task.Exception, task.IsCanceled, cube));
        }

        /// <summary>
        /// Fills one level from a LEVEL_UNIQUE_NAME response.
        /// </summary>
        private void XmlaServiceDiscoverLevelMembersCompleted(IEnumerable<CoreData.Member> members, XmlaData.SqlAnalysisServices2008.Level levelToFill)
        {
            // A level already filled, by this path or by a hierarchy load, is left as it is, so
            // repeat responses do not add members twice.
            if (levelToFill.IsLoaded)
            {
                return;
            }

            XmlaData.SqlAnalysisServices2008.Member member;
            foreach (CoreData.Member coreMember in members)
            {
                // Every row is attached to levelToFill, whatever LevelUniqueName the row carries.
                member = new XmlaData.SqlAnalysisServices2008.Member(
                    coreMember.Name,
                    coreMember.UniqueName,
                    coreMember.Caption,
                    coreMember.ParentUniqueName,
                    coreMember.LevelUniqueName,
                    coreMember.LevelDepth,
                    levelToFill,
                    coreMember.ChildrenCardinality,
                    false,
                    false,
                    false) { Scope = coreMember.Scope };

                XmlaDataProvider.AddMember(levelToFill, member);
            }

            // Set only after every member is added, so a level stays unloaded if conversion throws
            // partway through.
            levelToFill.IsLoaded = true;
        }

        /// <summary>
        /// Puts a member's children on the level one below the member's own level, looked up by
        /// position.
        /// </summary>
        private void XmlaServiceDiscoverMemberMembersCompleted(IEnumerable<CoreData.Member> members, XmlaData.SqlAnalysisServices2008.Member parentMember)
        {
            if (parentMember.IsLoaded)
            {
                return;
            }

            OlapSchemaData.IHierarchy parentHierarchy = parentMember.ParentLevel.ParentHierarchy;
            // A member on the deepest level gets no children. In a hierarchy with 3 levels, a
            // member at depth 2 gives 3 < 3, which is false, so nothing is added but the member is
            // still marked loaded.
            if (parentMember.ParentLevel.Depth + 1 < parentHierarchy.Levels.Count)
            {
                OlapSchemaData.ILevel parentLevel = parentHierarchy.Levels[parentMember.ParentLevel.Depth + 1];

                XmlaData.SqlAnalysisServices2008.Member member;

                foreach (CoreData.Member coreMember in members)
                {
                    member = new XmlaData.SqlAnalysisServices2008.Member(
                        coreMember.Name,
                        coreMember.UniqueName,
                        coreMember.Caption,
                        coreMember.ParentUniqueName,
                        coreMember.LevelUniqueName,
                        coreMember.LevelDepth,
                        parentLevel,
                        coreMember.ChildrenCardinality,
                        false,
                        false,
                        false) { Scope = coreMember.Scope };

                    // Each child goes into both the next level's member list and the parent
                    // member's own list.
                    DataProviderBase.AddMember((XmlaData.SqlAnalysisServices2008.Level)parentLevel, member);
                    DataProviderBase.AddMember(parentMember, member);
                }
            }

            parentMember.IsLoaded = true;
        }

        /// <summary>
        /// One HIERARCHY_UNIQUE_NAME response holds members of every level; each level takes its
        /// share in turn.
        /// </summary>
        private void XmlaServiceDiscoverHierarchyMembersCompleted(IEnumerable<CoreData.Member> members, XmlaData.SqlAnalysisServices2008.Hierarchy parentHierarchy)
        {
            if (parentHierarchy.IsLoaded)
            {
                return;
            }

            // Ascending level order matters: when level i is resolved, the members of level i - 1
            // are already in place, so ResolveLoadedMembers can link parents to children.
            for (int i = 0; i < parentHierarchy.Levels.Count; i++)
            {
                XmlaData.SqlAnalysisServices2008.Level parentLevel =
                    (XmlaData.SqlAnalysisServices2008.Level)parentHierarchy.Levels[i];
                // A level filled earlier by a level load is skipped, and its members are not
                // linked to the children added at the next level.
                if (parentLevel.IsLoaded)
                {
                    continue;
                }

                this.ResolveLoadedMembers(members, parentLevel);

                parentLevel.IsLoaded = true;
            }
        }

        /// <summary>
        /// Converts the rows at one depth into members of parentLevel, then links them to their
        /// parents on the level above.
        /// </summary>
        private void ResolveLoadedMembers(IEnumerable<CoreData.Member> coreMembers, XmlaData.SqlAnalysisServices2008.Level parentLevel)
        {
            // filter the returned members on the parent level
            var filteredMembers = coreMembers.Where(coreObject => coreObject.LevelDepth == parentLevel.Depth);
            // ToList materialises the members once, so the same instances go into the level and
            // into their parents' lists; a deferred query would build new objects on each
            // enumeration.
            var convertedMembers =
                filteredMembers.Select(coreObject => new XmlaData.SqlAnalysisServices2008.Member(
                    coreObject.Name,
                    coreObject.UniqueName,
                    coreObject.Caption,
                    coreObject.ParentUniqueName,
                    coreObject.LevelUniqueName,
                    coreObject.LevelDepth,
                    parentLevel,
                    coreObject.ChildrenCardinality,
                    false,
                    false,
                    false) { Scope = coreObject.Scope }).ToList();

            foreach (XmlaData.SqlAnalysisServices2008.Member member in convertedMembers)
            {
                XmlaDataProvider.AddMember(parentLevel, member);
            }

            // get the parent member

            if (parentLevel.Depth > 0)
            {
                // The parent level is looked up by position Depth - 1, which relies on levels
                // having been added in depth order.
                OlapSchemaData.ILevel parentMemberLevel = parentLevel.ParentHierarchy.Levels[parentLevel.Depth - 1];
                if (parentMemberLevel != null)
                {
                    // Parent members come from the level above, filled earlier in the hierarchy
                    // loop or by a previous load.
                    foreach (XmlaData.SqlAnalysisServices2008.Member parentMemberItem in parentMemberLevel.Members)
                    {

                        // Children match on ParentUniqueName equal to the parent's UniqueName; a
                        // row with no matching parent stays on its level only.
                        var tempAllMembers = from lm in convertedMembers
                                             where lm.ParentUniqueName == parentMemberItem.UniqueName
                                             select lm;
                        foreach (XmlaData.SqlAnalysisServices2008.Member tempMember in tempAllMembers)
                        {
                            XmlaDataProvider.AddMember(parentMemberItem, tempMember);
                        }

                        // Each parent on the level above is marked loaded even when this response
                        // holds none of its children, so a later children load for it adds
                        // nothing.
                        parentMemberItem.IsLoaded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on the user state. A hierarchy is checked first, then a level, then a member,
        /// and last a filter member whose inner member is a 2008 Member.
        /// </summary>
        private void XmlaServiceDiscoverMembersCompleted(Task<IEnumerable<CoreData.Member>> task, XmlaData.SqlAnalysisServices2008.Cube cube, object userState)
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                XmlaData.SqlAnalysisServices2008.Hierarchy hierarchy = userState as XmlaData.SqlAnalysisServices2008.Hierarchy;
                XmlaData.SqlAnalysisServices2008.Level level = userState as XmlaData.SqlAnalysisServices2008.Level;
                XmlaData.SqlAnalysisServices2008.Member member = null;

                if (hierarchy == null && level == null)
                {
                    member = userState as XmlaData.SqlAnalysisServices2008.Member;
                    if (member == null)
                    {
                        OlapSchemaData.IFilterMember filterMember = userState as OlapSchemaData.IFilterMember;
                        if (filterMember == null)
                        {
                            // With an unrecognised user state the method returns here, before the
                            // completed event, so the caller receives no notification.
                            return;
                        }
                        member = filterMember.Member as XmlaData.SqlAnalysisServices2008.Member;

                        if (member == null)
                        {
                            return;
                        }
                    }
                }

                if (hierarchy != null)
                {
                    // task.Result is read only on this success path; it would rethrow for a
                    // faulted task.
                    this.XmlaServiceDiscoverHierarchyMembersCompleted(task.Result, hierarchy);
                }
                else if (level != null)
                {
                    this.XmlaServiceDiscoverLevelMembersCompleted(task.Result, level);
                }
                else
                {
                    this.XmlaServiceDiscoverMemberMembersCompleted(task.Result, member);
                }
            }

            // Reached on success and on fault; the original user state is reported, so a
            // filter-member load reports the filter member, not its inner member.
            base.OnLoadMembersCompleted(new AsyncCompletedEventArgs(task.Exception, task.IsCanceled, userState));
        }
        #endregion Discover completed methods
    }
}
