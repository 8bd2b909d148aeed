using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace Infragistics.Designers
{
    /// <summary>
    /// Class to provide MEF catalogs and containers with filtered public and private part controls.
    /// </summary>
    /// <remarks>
    /// Assemblies can declare exports as public or private, then throw them into the public or private
    /// catalogs, respectively.
    /// 
    /// A private asserrtion uses this kind of attribute:
    /// <code>
    /// [Export(typeof(MyPrivateInterface))]
    /// [PartMetadata(&quot;SurfaceId&quot;, &quot;Spreadsheet&quot;)]
    /// [PartMetadata(&quot;Accessibility&quot;, &quot;Private&quot;)]
    /// class MyPrivateClass : MyPrivateInterface {...}
    /// </code>
    /// 
    /// When instantiating private exports, any import statements declaring <code>RequiredCreationPolicy=CreationPolicy.Shared</code>
    /// will not match. Doing that will require code managed instantiation. 
    /// 
    /// Attempting to get a part of type <code>MyPrivateInterface</code> will fail, but attempting to get a 
    /// <code>MyPrivateClass</code>
    /// will produce the instance created by one of the above declarations.
    /// 
    /// Public exports look like this:
    /// <code>
    /// [Export(typeof(MyPublicInterface))]
    /// [PartMetadata(&quot;SurfaceId&quot;, &quot;Spreadsheet&quot;)]
    /// class MyPublicClass : MyPublicInterface {...}
    /// </code>
    /// 
    /// They come from assemblies provided in the public catalog. Attempting to get a part of type <code>MyPrivateType</code>
    /// will fail, but attempting to get a private part for <code>MyPublicType</code> will result in an instance of <code>MyPublicClass</code>.
    /// 
    /// Public exports have great flexibility they can replace parts, such as <code>BusyController</code> for example.
    /// 
    /// Producing a Public interface that is already available as a private export, is like double declaring something as an export.
    /// For example, this pair is declared in the infrastructure assembly:
    ///  <code>
    /// [Export(typeof(IPrimitiveServices))]
    /// [PartMetadata(&quot;SurfaceId&quot;, &quot;Spreadsheet&quot;)]
    /// [PartMetadata(&quot;Accessibility&quot;, &quot;Private&quot;)]
    /// class PrimitiveId
    ///    : IPrimitiveServices, ISettableControllerIdentifier
    /// {}
    /// 
    /// [Export(typeof(IPrimitiveServices))]
    /// [PartMetadata(&quot;SurfaceId&quot;, &quot;Spreadsheet&quot;)]
    /// [PartMetadata(&quot;Accessibility&quot;, &quot;Private&quot;)]
    /// [PartMetadata(&quot;Accessibility&quot;, &quot;PrivateAsPublicPart&quot;)]
    /// class PrimitiveId : IPrimitiveServices {}
    /// </code>
    /// 
    /// Internally, the <code>IPrimitiveServices</code> interface is exported, just as you would expect
    /// with a public export. But since it is also declared in a private section that a public assembly
    /// could also declare (the first part of the pair), the public export will fail unless a workaround 
    /// is provided. PublicPrivateExportProvider() handles that case.
    /// </remarks>
    internal class ContainerManager : IContainerManager
    {
        #region fields

        /// <summary>
        /// The set of assembly catalogs.
        /// </summary>
        /// <remarks>
        /// Key: <see cref="AssemblyCatalogKey.SurfaceId"/> + <see cref="Assembly"/>
        /// Values: <see cref="AssemblyCatalogValue"/>
        /// </remarks>
        private static IDictionary<AssemblyCatalogKey, AssemblyCatalogValue> _AssemblyCatalogCache;

        /// <summary>
        /// The surface type id supplied by the data model.
        /// </summary>
        private readonly string _surfaceTypeId;

        /// <summary>
        /// The services instance for the public container.
        /// </summary>
        private Infragistics.Designers.Services.IContainerServices _publicContainerService;

        /// <summary>
        /// The services instance for the private container.
        /// </summary>
        private Infragistics.Designers.Services.IContainerServices _privateContainerService;

        /// <summary>
        /// The public assembly container.
        /// </summary>
        private CompositionContainer _publicContainer = null;

        /// <summary>
        /// The internal/private assembly container.
        /// </summary>
        private CompositionContainer _privateContainer = null;

        /// <summary>
        /// The aggregate assembly catalogs for the public novel export parts.
        /// </summary>
        private AggregateCatalog _publicAggregator = null;

        /// <summary>
        /// The aggregate assembly catalogs for the private exports.
        /// </summary>
        private AggregateCatalog _privateAggregator = null;

        /// <summary>
        /// Public types registered by private assemblies.
        /// </summary>
        /// <remarks>
        /// Examples include the IPrimitiveServices case handled in <see cref="Infragistics.Designers.Services.PublicPrivateExportProvider"/>
        /// </remarks>
        private readonly HashSet<string> _privatePublicTypes;

        #endregion fields

        #region properties
        /// <summary>
        /// Gets the public catalog.
        /// </summary>
        public AggregateCatalog PublicAggregator
        {
            get
            {
                if (_publicAggregator != null)
                {
                    return _publicAggregator;
                }

                // This builds both aggregators, so reading either property also creates the other.
                this.InitializeCatalogs();
                return _publicAggregator;
            }
        }

        /// <summary>
        /// Gets the private aggregate catalog.
        /// </summary>
        public AggregateCatalog PrivateAggregator
        {
            get
            {
                if (_privateAggregator != null)
                {
                    return _privateAggregator;
                }

                // This builds both aggregators and loads this manager's own assembly again into
                // the new ones.
                this.InitializeCatalogs();
                return _privateAggregator;
            }
        }

        /// <summary>
        /// Gets the public container services.
        /// </summary>
        public Infragistics.Designers.Services.IContainerServices PublicContainerService
        {
            get
            {
                if (_publicContainerService == null)
                {
                    _publicContainerService = new Infragistics.Designers.Services.PublicContainerServices(this);
                    // The services instance registers itself, so parts importing
                    // IContainerServices get this same object.
                    _publicContainerService.ComposeExportedValue<Infragistics.Designers.Services.IContainerServices>(_publicContainerService);
                }

                return _publicContainerService;
            }
        }

        /// <summary>
        /// Gets the private container services.
        /// </summary>
        public Infragistics.Designers.Services.IContainerServices PrivateContainerService
        {
            get
            {
                if (_privateContainerService == null)
                {
                    _privateContainerService = new Infragistics.Designers.Services.PrivateContainerServices(this);
                    // The services instance registers itself, so private parts importing
                    // IContainerServices get this same object.
                    _privateContainerService.ComposeExportedValue<Infragistics.Designers.Services.IContainerServices>(_privateContainerService);
                }

                return _privateContainerService;
            }
        }


        internal CompositionContainer PrivateContainer
        {
            get
            {
                if (_privateContainer == null)
                {
                    // Using the public container as the export provider lets private parts import
                    // public exports as well as private ones.
                    _privateContainer = new CompositionContainer(this.PrivateAggregator, PublicContainer);
                    // ComposeParts is called with no parts, so nothing is composed at this point.
                    _privateContainer.ComposeParts();
                }

                return _privateContainer;
            }
        }

        /// <summary>
        /// Gets the composition container that selects the novel public exports.
        /// </summary>
        internal CompositionContainer PublicContainer
        {
            get
            {
                if (_publicContainer == null)
                {
                    // The public container gets its extra exports from
                    // PublicPrivateExportProvider, which is given this manager.
                    _publicContainer = new CompositionContainer(this.PublicAggregator, new Infragistics.Designers.Services.PublicPrivateExportProvider(this));
                    _publicContainer.ComposeParts();
                }

                return _publicContainer;
            }
        }
        #endregion properties

        /// <summary>
        /// Structure to serve as a key for private assemblies in a composable part catalog run by this 
        /// content provider instance.
        /// </summary>
        /// <remarks>Used in <see cref="_AssemblyCatalogCache"/>.</remarks>
        private struct AssemblyCatalogKey
        {
            /// <summary>
            /// The assembly instance.
            /// </summary>
            private readonly Assembly _assembly;

            /// <summary>
            /// The surface type id.
            /// </summary>
            private readonly string _surfaceId;

            public string SurfaceId { get { return _surfaceId;} }
            public Assembly Assembly { get { return _assembly; } } 


            /// <summary>
            /// Initialisation constructor.
            /// </summary>
            /// <param name="surfaceId"><see cref="_surfaceTypeId" />.</param>
            /// <param name="assembly"><see cref="_assembly"/>.</param>
            public AssemblyCatalogKey(string surfaceId, Assembly assembly)
            {
                _surfaceId = surfaceId;
                _assembly = assembly;
            }

            /// <summary>
            /// Value equality operator.
            /// </summary>
            /// <param name="value1">First object value.</param>
            /// <param name="value2">Second object value.</param>
            /// <returns></returns>
            public static bool operator ==(AssemblyCatalogKey value1, AssemblyCatalogKey value2)
            {
                // Assemblies compare by reference and surface ids by string value.
                return value1._assembly == value2._assembly && value1._surfaceId == value2._surfaceId;
            }

            /// <summary>
            /// Value inequality operator.
            /// </summary>
            /// <param name="value1">First object value.</param>
            /// <param name="value2">Second object value.</param>
            /// <returns></returns>
            public static bool operator !=(AssemblyCatalogKey value1, AssemblyCatalogKey value2)
            {
                return !(value1 == value2);
            }

            /// <summary>
            /// Object equality method.
            /// </summary>
            /// <param name="obj">Other object.</param>
            /// <returns>true if the objects are equal.</returns>
            public override bool Equals(object obj)
            {
                // The cast throws when obj is not an AssemblyCatalogKey.
                return (AssemblyCatalogKey)obj == this;
            }

            /// <summary>
            /// The object's hash code.
            /// </summary>
            /// <returns>A calculated object hash code.</returns>
            public override int GetHashCode()
            {
                // Multiplying by 397 before the XOR keeps swapped hash values apart: for hashes 1
                // and 2 the result is 397 ^ 2 = 399, versus 794 ^ 1 = 795.
                return _surfaceId.GetHashCode() * 397 ^ _assembly.GetHashCode();
            }
        }

        /// <summary>
        /// Structure to serve as a value for <see cref="AssemblyCatalogKey"/> in the <see cref="_AssemblyCatalogCache"/>
        /// dictionary for a private assembly in the <see cref="ContainerManager"/> instance.
        /// </summary>
        private struct AssemblyCatalogValue
        {
            /// <summary>
            /// Filtered catalog of public exports.
            /// </summary>
            private readonly FilteredCatalog _publicCatalog;

            /// <summary>
            /// Filtered catalog for private exports.
            /// </summary>
            private readonly FilteredCatalog _privateCatalog;

            /// <summary>
            /// Public ID exports to be surfaced as private assets. 
            /// </summary>
            private readonly FilteredCatalog _privatePublicCatalog;

            /// <summary>
            /// Collection of ids to be added to the <see cref="ContainerManager._privatePublicTypes"/>.
            /// </summary>
            private readonly string[] _privatePublicTypes;

            public FilteredCatalog PublicCatalog { get { return _publicCatalog;} }
            public FilteredCatalog PrivateCatalog { get { return _privateCatalog;} }
            public FilteredCatalog PrivatePublicCatalog { get { return _privatePublicCatalog;} }
            public string[] PrivatePublicTypes { get { return _privatePublicTypes;} }
            /// <summary>
            /// Constructor for a public only assembly.
            /// </summary>
            /// <param name="publicCatalog"><see cref="_publicCatalog"/>.</param>
            public AssemblyCatalogValue(FilteredCatalog publicCatalog)
                : this(publicCatalog, null, null, null)
            {}

            /// <summary>
            /// General Constructor.
            /// </summary>
            /// <param name="publicCatalog"><see cref="_publicCatalog"/>.</param>
            /// <param name="privateCatalog"><see cref="_privateCatalog"/>.</param>
            /// <param name="privatePublicCatalog"><see cref="_privatePublicCatalog"/>.</param>
            /// <param name="privatePublicTypes"><see cref="_privatePublicTypes"/>.</param>
            public AssemblyCatalogValue(FilteredCatalog publicCatalog, FilteredCatalog privateCatalog, FilteredCatalog privatePublicCatalog, string[] privatePublicTypes)
            {
                _publicCatalog = publicCatalog;
                _privateCatalog = privateCatalog;
                _privatePublicCatalog = privatePublicCatalog;
                _privatePublicTypes = privatePublicTypes;
            }
        }

        /// <summary>
        /// Collection of proxies generated for private export parts.
        /// </summary>
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        /// <summary>
        /// List of assemblies that declare at least one part export.
        /// </summary>
        private readonly List<String> _addedAssemblies = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerManager"/> class.
        /// </summary>
        /// <param name="surfaceTypeId">Unique id for the data model type, eg: spreadsheet.</param>
        internal ContainerManager(string surfaceTypeId)
        {
            _surfaceTypeId = surfaceTypeId;
            _privatePublicTypes = new HashSet<string>();
            // Public services start disabled, and a caller has to turn them on.
            this.EnablePublicServices = false;
        }

        #region IContainerManager  Members
        /// <summary>
        /// Gets or sets a value indicating whether public services are enabled.
        /// </summary>
        public bool EnablePublicServices { get; set; }

        /// <summary>
        /// Indicates if an export is NOT private.
        /// </summary>
        /// <param name="exportedValue">Proposed instance.</param>
        /// <returns>true if Public, otherwise false.</returns>
        public static bool IsPublicExport(object exportedValue)
        {
            // A null value has no attributes to inspect and counts as public.
            if (exportedValue == null)
            {
                return true;
            }

            Type type = exportedValue.GetType();
            foreach (Attribute attribute in type.GetCustomAttributes(typeof(PartMetadataAttribute), false))
            {
                // The exact type comparison skips attributes derived from PartMetadataAttribute.
                if (attribute.GetType() == typeof(PartMetadataAttribute))
                {
                    // Any PartMetadata whose value is "Private" makes the export non-public,
                    // whatever the metadata key is.
                    if (((PartMetadataAttribute)attribute).Value.Equals("Private"))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Registers a private assembly reference in this container.
        /// </summary>
        /// <param name="assembly">The reference assembly for the MEF container.</param>
        /// <returns>false if the assembly is null, otherwise true.</returns>
        public bool RegisterPrivateAssembly(Assembly assembly)
        {
            if (assembly == null)
            {
                return false;
            }

            // Registration is once per assembly full name per manager; a repeat call still reports
            // success.
            if (!this.IsAssemblyAlreadyLoaded(assembly))
            {
                this.LoadAssemblyCatalog(assembly, true);
                return true;
            }

            return true;
        }

        /// <summary>
        /// Adds a public catalog to this container.
        /// </summary>
        /// <param name="catalog">The catalog to add.</param>
        public void ComposePublicCatalog(ComposablePartCatalog catalog)
        {
            // Adding to the aggregator lets MEF recompose the containers built on it.
            PublicAggregator.Catalogs.Add(catalog);
        }

        /// <summary>
        /// Unregisters a private assembly reference from this container.
        /// </summary>
        /// <param name="assembly">The reference assembly for the MEF container.</param>
        /// <returns>Never returns; removing a catalog is not supported.</returns>
        public bool UnregisterPrivateAssembly(Assembly assembly)
        {
            throw new NotSupportedException("Dynamically removing a catalog not currently supported");
        }

        /// <summary>
        /// Registers a public assembly reference in this container.
        /// </summary>
        /// <param name="assembly">The reference assembly for the MEF container.</param>
        /// <returns>false if the assembly is null, otherwise true.</returns>
        public bool RegisterPublicAssembly(Assembly assembly)
        {
            if (assembly == null)
            {
                return false;
            }

            // A repeat registration of the same assembly is ignored and still reports success.
            if (!this.IsAssemblyAlreadyLoaded(assembly))
            {
                this.LoadAssemblyCatalog(assembly, false);
                return true;
            }

            return true;
        }

        /// <summary>
        /// Unregisters a public assembly reference from this container.
        /// </summary>
        /// <param name="assembly">The reference assembly for the MEF container.</param>
        /// <returns>Never returns; removing a catalog is not supported.</returns>
        public bool UnregisterPublicAssembly(Assembly assembly)
        {
            throw new NotSupportedException("Dynamically removing a catalog not currently supported");
        }

        #endregion IContainerManager Members

        /// <summary>
        /// Instantiate and inject an object instance given its <see cref="Type"/>.
        /// </summary>
        /// <param name="type">The specified type to instantiate.</param>
        /// <returns>The object instance.</returns>
        internal object InstantiateAndInjectPrivate(Type type)
        {
            return this.InstantiateAndInject(type, PrivateContainer);
        }

        /// <summary>
        /// Instantiate and inject an object instance given its <see cref="Type"/>.
        /// </summary>
        /// <param name="type">The specified type to instantiate.</param>
        /// <returns>The object instance.</returns>
        internal object InstantiateAndInjectPublic(Type type)
        {
            return this.InstantiateAndInject(type, PublicContainer);
        }

        /// <summary>
        /// Gets a value indicating whether a type is on the list of types declared by private assemblies and 
        /// declared as a private export.
        /// </summary>
        /// <param name="type">The type identifier to search.</param>
        /// <returns>true if it is in the list of private public types, otherwise false.</returns>
        internal bool IsTypeOnPrivatePublicTypeList(string type)
        {
            return _privatePublicTypes.Contains(type);
        }

        /// <summary>
        /// Instantiate and inject an object instance given its <see cref="Type"/>.
        /// </summary>
        /// <param name="type">The specified type to instantiate.</param>
        /// <param name="container">The specified container to query.</param>
        /// <returns>The object instance.</returns>
        private object InstantiateAndInject(Type type, CompositionContainer container)
        {
            // The cache is keyed by type alone, so a type first resolved through one container is
            // returned from the cache when later requested through the other.
            object instance;

            // Only do this for as many instances as we intend to use in the cache.
            if (_instances.TryGetValue(type, out instance))
            {
                return instance;
            }

            // A direct construction is tried first, and only when it yields nothing is the
            // container queried.
            instance = TryCreate(type);
            if (instance == null)
            {
                // CreationPolicy.Any with ExactlyOne accepts shared or non-shared exports but
                // demands one match.
                var contractBasedDefinition = new ContractBasedImportDefinition(AttributedModelServices.GetContractName(type), AttributedModelServices.GetTypeIdentity(type), Enumerable.Empty<KeyValuePair<string, Type>>(), ImportCardinality.ExactlyOne, false, false, CreationPolicy.Any);
                try
                {
                    var exports = container.GetExports(contractBasedDefinition, new AtomicComposition());
                    // Single throws when the container has zero or several matching exports, and
                    // that error is wrapped below with the requested type.
                    instance = exports.Single().Value;
                }
                catch (Exception ex)
                {
                    throw Infragistics.Designers.Services.UnableToInstantiateTypeException.CreateException(type, ex);
                }
            }

            // Only successful results are cached, so a failed request is attempted again on the
            // next call.
            _instances.Add(type, instance);
            return instance;
        }

        /// <summary>
        /// Gets a value indicating whether the assembly was already loaded into this container.
        /// </summary>
        /// <param name="assembly">The reference assembly for the MEF container.</param>
        /// <returns>true if the assembly was already registered, otherwise false.</returns>
        private bool IsAssemblyAlreadyLoaded(Assembly assembly)
        {
            // Comparing by full name treats two loaded copies of the same identity as one
            // assembly.
            return _addedAssemblies.Contains(assembly.FullName);
        }

        /// <summary>
        /// Load an assembly catalog.
        /// </summary>
        /// <param name="assembly">The MEF assembly reference.</param>
        /// <param name="privateAssembly">true for a private assembly, false otherwise.</param>
        private void LoadAssemblyCatalog(Assembly assembly, bool privateAssembly)
        {
            if (_publicAggregator == null)
            {
                this.InitializeCatalogs();
                if (this.IsAssemblyAlreadyLoaded(assembly))
                {
                    return;
                }
            }

            AssemblyCatalogKey catalogKey = new AssemblyCatalogKey(_surfaceTypeId, assembly);
            // The cache is static, so catalogs built for one surface type and assembly are shared
            // by every ContainerManager with the same surface type id.
            if (_AssemblyCatalogCache == null)
            {
                _AssemblyCatalogCache = new Dictionary<AssemblyCatalogKey, AssemblyCatalogValue>();
            }

            AssemblyCatalogValue catalogs;
            // A cached entry is reused unless it was built for a public-only registration and this
            // call needs the private catalogs, in which case all three catalogs are rebuilt and
            // the entry replaced.
            if (!_AssemblyCatalogCache.TryGetValue(catalogKey, out catalogs)
                || catalogs.PrivateCatalog == null && privateAssembly != false)
            {
                AssemblyCatalog assemblyCatalog = new AssemblyCatalog(assembly);

                // Parts with no Accessibility metadata count as public, so unmarked exports land
                // in the public catalog.
                FilteredCatalog publicCatalog = new FilteredCatalog(assemblyCatalog, DefinitionMatches("Public", false));
                if (privateAssembly)
                {
                    // Private and PrivateAsPublicPart both require the Accessibility key, so an
                    // unmarked part never enters either private catalog.
                    FilteredCatalog privateCatalog = new FilteredCatalog(assemblyCatalog, DefinitionMatches("Private", true));
                    FilteredCatalog privatePublicCatalog = new FilteredCatalog(assemblyCatalog, DefinitionMatches("PrivateAsPublicPart", true));
                    // The identities are read from the filtered parts now, when the catalogs are
                    // built, and are stored with the cache entry for reuse.
                    catalogs = new AssemblyCatalogValue(publicCatalog, privateCatalog, privatePublicCatalog, this.GetPrivatePublicTypes(privatePublicCatalog.Parts));
                }
                else
                {
                    catalogs = new AssemblyCatalogValue(publicCatalog);
                }

                _AssemblyCatalogCache[catalogKey] = catalogs;
            }

            // Writes the aggregator fields directly, so InitializeCatalogs must already have
            // created them before this runs.
            _publicAggregator.Catalogs.Add(catalogs.PublicCatalog);

            // A public-only entry has null private catalogs, so they are only added when this
            // registration is private, which also guarantees the entry was built with them.
            if (privateAssembly)
            {
                _privateAggregator.Catalogs.Add(catalogs.PrivateCatalog);
                // The type names go into the set before the catalog is added, so the identities
                // are already listed by the time that catalog's parts are seen.
                _privatePublicTypes.UnionWith(catalogs.PrivatePublicTypes);
                _privateAggregator.Catalogs.Add(catalogs.PrivatePublicCatalog);
            }

            // Recording the full name last means a failed load is not marked as loaded and can be
            // retried.
            _addedAssemblies.Add(assembly.FullName);
        }

        /// <summary>
        /// Gets the type identifier string of the private public type.
        /// </summary>
        /// <param name="parts">Collection of <see cref="ComposablePartDefinition"/> to examine for private public types.</param>
        /// <returns>The private type as a string (ExportTypeIdentity).</returns>
        private string[] GetPrivatePublicTypes(IEnumerable<ComposablePartDefinition> parts)
        {
            List<string> privatePublicTypes = new List<string>();
            // Only exports that carry ExportTypeIdentity metadata contribute a name; the rest are
            // skipped.
            foreach (ComposablePartDefinition cpd in parts)
            {
                foreach (ExportDefinition exportDefinition in cpd.ExportDefinitions)
                {
                    if (exportDefinition.Metadata.ContainsKey("ExportTypeIdentity"))
                    {
                        // The value is cast to string, so a non-string value throws here.
                        string typeName = (string)exportDefinition.Metadata["ExportTypeIdentity"];
                        privatePublicTypes.Add(typeName);
                    }
                }
            }

            return privatePublicTypes.ToArray();
        }

        /// <summary>
        /// Build a <see cref="System.Linq.Expressions.Expression"/> akin to the following lambda:
        /// <code>
        /// (def=&gt;
        ///     (def.Metadata.ContainsKey(&quot;Accessibility&quot;) 
        ///         &amp;&amp; (string)def.Metadata[&quot;Accessibility&quot;] == expectedScope)
        /// &amp;&amp; (!def.Metadata.ContainsKey(&quot;SurfaceId&quot;)
        ///         || (string)def.Metadata[&quot;SurfaceId&quot;] == this._surfaceTypeId))
        /// </code>
        /// When the scope is not required, the first part reads
        /// <code>(!def.Metadata.ContainsKey(&quot;Accessibility&quot;) || (string)def.Metadata[&quot;Accessibility&quot;] == expectedScope)</code>.
        /// </summary>
        /// <param name="expectedScope">"Public" or "Private"</param>
        /// <param name="scopeRequired">If true, the scope is required to be on the metadata, otherwise false.</param>
        /// <returns>The generated expression.</returns>
        private System.Linq.Expressions.Expression<Func<ComposablePartDefinition, bool>> DefinitionMatches(string expectedScope, bool scopeRequired)
        {
            System.Linq.Expressions.Expression<Func<ComposablePartDefinition, bool>> scopeExpression;
            System.Linq.Expressions.Expression<Func<ComposablePartDefinition, bool>> surfaceTypeExpression;

            System.Linq.Expressions.BinaryExpression body;
            ParameterExpression def;
            MethodCallExpression containsKey;

            ParameterExpression def1;
            UnaryExpression notContainsKey;
            System.Linq.Expressions.BinaryExpression criteria1;
            System.Linq.Expressions.BinaryExpression criteria;

            if (scopeRequired)
            {
                def1 = System.Linq.Expressions.Expression.Parameter(typeof(ComposablePartDefinition), "def");
                // Short-circuiting AndAlso keeps the indexer from running when the key is missing,
                // which would otherwise throw.
                containsKey = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Property(def1, typeof(ComposablePartDefinition).GetMethod("get_Metadata")), typeof(System.Collections.Generic.IDictionary<string, object>).GetMethod("ContainsKey"), new System.Linq.Expressions.Expression[] { System.Linq.Expressions.Expression.Constant("Accessibility") });
                // The value is cast to string and compared with string equality, so a non-string
                // value throws rather than failing the match.
                criteria1 = System.Linq.Expressions.Expression.AndAlso(containsKey, System.Linq.Expressions.Expression.Equal(System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Property(def1, typeof(ComposablePartDefinition).GetMethod("get_Metadata")), typeof(System.Collections.Generic.IDictionary<string, object>).GetMethod("get_Item"), new System.Linq.Expressions.Expression[] { System.Linq.Expressions.Expression.Constant("Accessibility") }), typeof(string)), System.Linq.Expressions.Expression.Constant(expectedScope, typeof(string)), false, typeof(string).GetMethod("op_Equality")));
                scopeExpression = System.Linq.Expressions.Expression.Lambda<Func<ComposablePartDefinition, bool>>(criteria1, new ParameterExpression[] { def1 });
            }
            else
            {
                def = System.Linq.Expressions.Expression.Parameter(typeof(ComposablePartDefinition), "def");
                notContainsKey = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Property(def, typeof(ComposablePartDefinition).GetMethod("get_Metadata")), typeof(System.Collections.Generic.IDictionary<string, object>).GetMethod("ContainsKey"), new System.Linq.Expressions.Expression[] { System.Linq.Expressions.Expression.Constant("Accessibility") }));
                // OrElse short-circuits, so the indexer is only read when the Accessibility key
                // exists.
                criteria = System.Linq.Expressions.Expression.OrElse(notContainsKey, System.Linq.Expressions.Expression.Equal(System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Property(def, typeof(ComposablePartDefinition).GetMethod("get_Metadata")), typeof(System.Collections.Generic.IDictionary<string, object>).GetMethod("get_Item"), new System.Linq.Expressions.Expression[] { System.Linq.Expressions.Expression.Constant("Accessibility") }), typeof(string)), System.Linq.Expressions.Expression.Constant(expectedScope, typeof(string)), false, typeof(string).GetMethod("op_Equality")));
                scopeExpression = System.Linq.Expressions.Expression.Lambda<Func<ComposablePartDefinition, bool>>(criteria, new ParameterExpression[] { def });
            }


            ParameterExpression def2 = System.Linq.Expressions.Expression.Parameter(typeof(ComposablePartDefinition), "def");
            UnaryExpression not = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Property(def2, typeof(ComposablePartDefinition).GetMethod("get_Metadata")), typeof(System.Collections.Generic.IDictionary<string, object>).GetMethod("ContainsKey"), new System.Linq.Expressions.Expression[] { System.Linq.Expressions.Expression.Constant("SurfaceId") }));
            // The surface id is read from this instance's field when the filter is evaluated, not
            // copied here, and a part without SurfaceId metadata matches every surface.
            System.Linq.Expressions.BinaryExpression tryExpression = System.Linq.Expressions.Expression.OrElse(not, System.Linq.Expressions.Expression.Equal(System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Property(def2, typeof(ComposablePartDefinition).GetMethod("get_Metadata")), typeof(System.Collections.Generic.IDictionary<string, object>).GetMethod("get_Item"), new System.Linq.Expressions.Expression[] { System.Linq.Expressions.Expression.Constant("SurfaceId") }), typeof(string)), System.Linq.Expressions.Expression.Field(System.Linq.Expressions.Expression.Constant(this), typeof(ContainerManager).GetField("_surfaceTypeId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), false, typeof(string).GetMethod("op_Equality")));
            surfaceTypeExpression = System.Linq.Expressions.Expression.Lambda<Func<ComposablePartDefinition, bool>>(tryExpression, new ParameterExpression[] { def2 });
            // The surface lambda is invoked with the scope lambda's parameter, so both checks
            // apply to the same definition inside one lambda.
            body = System.Linq.Expressions.Expression.AndAlso(scopeExpression.Body, System.Linq.Expressions.Expression.Invoke(surfaceTypeExpression, scopeExpression.Parameters[0]));
            System.Linq.Expressions.Expression<Func<ComposablePartDefinition, bool>> result =
                System.Linq.Expressions.Expression.Lambda<Func<ComposablePartDefinition, bool>>(body, scopeExpression.Parameters[0]);

            return result;
        }

        private class ContractBasedImportDefinition2 : ContractBasedImportDefinition
        {
            public ContractBasedImportDefinition2(string contractName, string requiredTypeIdentity, IEnumerable<KeyValuePair<string, Type>> requiredMetadata, ImportCardinality cardinality, bool isRecomposable, bool isPrerequisite, CreationPolicy requiredCreationPolicy)
                : base(contractName, requiredTypeIdentity, requiredMetadata, cardinality, isRecomposable, isPrerequisite, requiredCreationPolicy)
            {
            }

            /// <summary>
            /// Determines whether the given<see cref="ExportDefinition"/> matches this <see cref="ImportDefinition"/>.
            /// </summary>
            /// <param name="exportDefinition">
            /// The <see cref="ExportDefinition"/> that is being tested against this <see cref="ImportDefinition"/>.
            /// </param>
            /// <returns>
            /// <see langword="true"/> if <paramref name="exportDefinition"/> matches this <see cref="ImportDefinition"/>; otherwise, <see langword="false"/>.
            /// </returns>
            public override bool IsConstraintSatisfiedBy(ExportDefinition exportDefinition)
            {
                // Contract names are compared case-insensitively, unlike the ordinal match in
                // MEF's own import definition.
                bool result = StringComparer.OrdinalIgnoreCase.Equals(ContractName, exportDefinition.ContractName)
                                && this.MatchRequiredMatadata(exportDefinition);
                return result;
            }

            /// <summary>
            /// Gets a value indicating whether the metadata on the definition provided matches the required metadata specified on the import.
            /// </summary>
            /// <param name="definition">The definition to validate from.</param>
            /// <returns>True, if the definition is validated. False otherwise.</returns>
            private bool MatchRequiredMatadata(ExportDefinition definition)
            {
                if (!string.IsNullOrEmpty(RequiredTypeIdentity))
                {
                    // The indexer throws when an export has no ExportTypeIdentity metadata and a
                    // type identity is required.
                    string providedRequiredTypeIdentity = (string)definition.Metadata["ExportTypeIdentity"];
                    if (!StringComparer.OrdinalIgnoreCase.Equals(RequiredTypeIdentity, providedRequiredTypeIdentity))
                    {
                        return false;
                    }
                }

                foreach (KeyValuePair<string, Type> item in RequiredMetadata)
                {
                    string key = item.Key;
                    Type type = item.Value;

                    object value = null;
                    if (!definition.Metadata.TryGetValue(key, out value))
                    {
                        return false;
                    }

                    // A null metadata value satisfies a reference type but never a value type.
                    if (value != null)
                    {
                        if (!type.IsInstanceOfType(value))
                        {
                            return false;
                        }
                    }
                    else if (type.IsValueType)
                    {
                        return false;
                    }
                }

                if (RequiredCreationPolicy == CreationPolicy.Any)
                {
                    return true;
                }

                // The indexer throws if the export lacks creation policy metadata, but it is only
                // read when the import asks for a specific policy.
                var definitionPolicy = (CreationPolicy)definition.Metadata["System.ComponentModel.Composition.CreationPolicy"];
                if (definitionPolicy == CreationPolicy.Any)
                {
                    return true;
                }

                // Any on either side matches; otherwise the policies must be equal.
                return (definitionPolicy == this.RequiredCreationPolicy);
            }
        }

        /// <summary>
        /// Initialize the assembly catalogs for the IContainerServices instances.
        /// </summary>
        /// <remarks>
        /// The public aggregator is intended to surface the user-facing exports.
        /// The private aggregator is intended to provide SurfaceTypeId-based infrastructure exports.
        /// </remarks>
        private void InitializeCatalogs()
        {
            // Both aggregators must exist before LoadAssemblyCatalog runs, because it calls this
            // method again while the public one is null.
            this._publicAggregator = new AggregateCatalog();
            this._privateAggregator = new AggregateCatalog();
            Assembly assembly = typeof(ContainerManager).Assembly;

            // This manager's own assembly is always registered as private, so its infrastructure
            // exports are present in both aggregators from the start.
            this.LoadAssemblyCatalog(assembly, true);
        }

        /// <summary>
        /// Try instantiating the specified type by using the default constructor.
        /// </summary>
        /// <param name="type">The specified type to instantiate.</param>
        /// <returns>The new instance, or null if the type has no single default constructor.</returns>
        private object TryCreate(Type type)
        {
            ConstructorInfo defaultCtor = type.GetConstructor(Type.EmptyTypes);

            // Only a type whose sole constructor is parameterless is built here; a type with
            // overloads falls through to the container even when a default constructor exists.
            if ((defaultCtor != null) && (type.GetConstructors().Length == 1))
            {
                return defaultCtor.Invoke(null);
            }

            return null;
        }
    }
}
