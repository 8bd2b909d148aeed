/*
 * Sets up the views document module in a dependency factory. It registers this assembly's data
 * types and binds the document and control-initialization services as singletons. It attaches an
 * initializer for each of several control types and binds a factory that builds document runners.
 * It then hands the document services to the document type registry, hooks toolbox metadata
 * loading, and registers string tables and XAML resource dictionaries. Work placed in WhenCreating
 * callbacks is deferred until the factory builds that service, while the Get calls resolve their
 * services right away, so those services must already be resolvable when Register runs.
 */
using System;
using System.Reflection;
using Infragistics.Prototypes.Controls.Design.Metadata;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Injection;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars;

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// This module can be used by any portable application to declare services it provides and to declare
    /// any other modules that it needs and where to locate those other modules.
    /// </summary>
    public class Module : IModule
    {
        /// <summary>
        /// Shared instance used by the static entry point below.
        /// </summary>
        private static readonly Module _Instance = new Module();

        /// <summary>
        /// Static entry point that runs Register on the shared instance.
        /// </summary>
        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        public void Register(DependenciesFactory factory)
        {
            // Adds the data types declared in this assembly to the catalog before any bindings are
            // made.
            DataTypeCatalog.RegisterAssembly(typeof(Module).Assembly);

            // register services as singletons. 
            factory.Bind<ViewDocumentServices>().AsSingleton();
            factory.Bind<ScreenPartDocumentServices>().AsSingleton();
            factory.Bind<ControlInitServices>().AsSingleton();

            // Each of these callbacks pairs one control data type with the object that initializes
            // it, and they run when the factory creates ControlInitServices. Adding a new control
            // initializer means adding another callback of the same shape.
            factory.WhenCreating<ControlInitServices>((initServices) =>
                {
                    var initialization = new PolylineInit();
                    initServices.RegisterInitializingActions(Polyline.DataTypeInstance, initialization);
                });

            factory.WhenCreating<ControlInitServices>((initServices) =>
                    {
                        var initialization = new ScreenpartInstanceInit();
                        initServices.RegisterInitializingActions(BorderedContent.DataTypeInstance, initialization);
                    });

            factory.WhenCreating<ControlInitServices>((initServices) =>
                    {
                        var initialization = new ImageInit();
                        initServices.RegisterInitializingActions(Image.DataTypeInstance, initialization);
                    });

            factory.WhenCreating<ControlInitServices>((initServices) =>
                    {
                        var initialization = new IconInit();
                        initServices.RegisterInitializingActions(Icon.DataTypeInstance, initialization);
                    });

            factory.WhenCreating<ControlInitServices>((initServices) =>
                    {
                        var initialization = new ArrowInit();
                        initServices.RegisterInitializingActions(Arrow.DataTypeInstance, initialization);
                    });

            factory.WhenCreating<ControlInitServices>((initServices) =>
            {
                var initialization = new GaugeMockInit();
                initServices.RegisterInitializingActions(GaugeMock.DataTypeInstance, initialization);
            });

            factory.WhenCreating<ControlInitServices>((initServices) =>
            {
                var initialization = new CalloutInit();
                initServices.RegisterInitializingActions(Callout.DataTypeInstance, initialization);
            });

            // Each call builds a new runner for the given view and scene id: the in-app preview
            // when the current profile asks for the Silverlight player, else the HTML runner.
            factory.Bind<Func<View, string, IDocumentRunner>>()
                .To((view, sceneId) =>
                {
                    // Environment services are resolved on every call, not once at registration,
                    // so each runner follows the profile in effect at that moment. A null profile
                    // falls through to the HTML runner.
                    var environmentServices = factory.Get<IEnvironmentServices>();
                    bool useSilverlightPlayer = environmentServices.Profile != null && environmentServices.Profile.UseSilverlightPlayer;
                    // The cast gives both branches of the conditional the common type
                    // IDocumentRunner.
                    return useSilverlightPlayer
                        ? (IDocumentRunner)factory.CreateWith<Runner.ViewDocumentSilverlightRunner>(view, sceneId)
                        : factory.CreateWith<ViewDocumentHtmlRunner>(view, sceneId);
                });

            // These Get calls come after the singleton bindings above, so the registry receives
            // the same service instances that the factory hands out elsewhere.
            var registry = factory.Get<IDocumentTypeServices>();
            registry.RegisterService(factory.Get<ViewDocumentServices>());
            registry.RegisterService(factory.Get<ScreenPartDocumentServices>());

            // Loading is deferred until a MetadataService is created. The helper first loads
            // toolbox metadata using the environment services and then loads the converters into
            // the same service.
            factory.WhenCreating<MetadataService>((metadataService) =>
            {
                var toolBoxMetaDataHelper = factory.Get<ToolboxMetadataHelper>();
                toolBoxMetaDataHelper.LoadMetadata(metadataService, factory.Get<IEnvironmentServices>());
                toolBoxMetaDataHelper.LoadConverters(metadataService); 
            });

            // Makes each string resource manager available under its key name.
            factory.Get<ResourceManagerRegistry>().Register("SRViews", SR.ResourceManager);
            factory.Get<ResourceManagerRegistry>().Register("SRModelViews", Prototypes.Model.Views.SR.ResourceManager);

            var resourceRegistry = factory.Get<ResourceRegistry>();
            // Register Resources
            try
            {
                // All dictionaries are registered inside one try block, so an exception from any
                // of them skips the rest. The empty catch swallows that exception, letting module
                // registration finish without those resources.
                resourceRegistry.Register(this, "themes/Converters.xaml");
                resourceRegistry.Register(this, "themes/Images.xaml");
                resourceRegistry.Register(this, "themes/ToolboxIcons.xaml");
                resourceRegistry.Register(this, "themes/DesignerStyles.xaml");
                resourceRegistry.Register(this, "themes/Adorners.xaml");
                resourceRegistry.Register(this, "themes/PropertyEditorStyles.xaml");
                resourceRegistry.Register(this, "themes/TargetInfo.xaml");
                resourceRegistry.Register(this, "Chromes/Chromes.xaml");
                resourceRegistry.Register(this, "themes/DataTemplates.xaml");
            }
            catch
            {
            } // Resource not found

        }
    }
}
