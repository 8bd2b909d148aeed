/*
 * Registers the view document module with the dependency container. It binds its services as
 * singletons, hooks creation callbacks, supplies a factory that builds document runners, registers
 * document type services, adds resource dictionaries and registers string resource managers. A
 * static instance lets callers register through RegisterModule without creating a module.
 */
using System;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlInitializing;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Documents.Views.Runner;
using Infragistics.Prototypes.Documents.Views.Editors;

namespace Infragistics.Prototypes.Documents.Views
{
	/// <summary>
	/// Module that registers the view document services and resources.
	/// </summary>
	public class Module : IModule
	{
		#region Constructor
		/// <summary>
		/// Base Constructor
		/// </summary>
		public Module()
		{

		}
		#endregion

        /// <summary>
        /// Shared instance used by RegisterModule; resource dictionaries are registered against
        /// whichever instance runs Register.
        /// </summary>
        private static readonly Module _Instance = new Module();

        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

		#region IModule Methods

		#region Register
		/// <summary>
        /// Registers this module inside the container.
        /// </summary>
        /// <param name="factory"></param>
        public void Register(DependenciesFactory factory)
        {
            factory.Bind<ViewDocumentServices>().AsSingleton();

            factory.Bind<ScreenPartDocumentServices>().AsSingleton();

            factory.Bind<MetadataService>().AsSingleton();

            factory.Bind<ControlInitializingServices>().AsSingleton();

            // When the container creates ControlInitializingServices, polyline initializing
            // actions are added to it.
            factory.WhenCreating<ControlInitializingServices>(
                initServices =>
                {
                    initServices.RegisterInitializingActions(
                        Polyline.DataTypeInstance,
                        new PolylineInitializingActions());
                });

            factory.Bind<ToolboxMetadataHelper>().AsSingleton();

			// Given a view and scene id, the delegate returns a runner; the environment profile is
			// read on each call, so the choice follows the profile at that moment.
			factory.Bind<Func<View, string, IDocumentRunner>>().To((view, sceneId) =>
					{
						var environmentServices = factory.Get<IEnvironmentServices>();
						// With no profile the HTML runner is used.
						bool useSilverlightPlayer = environmentServices.Profile != null
							                            ? environmentServices.Profile.UseSilverlightPlayer
							                            : false;
						IDocumentRunner runner;
						if (useSilverlightPlayer)
						{
							runner = (IDocumentRunner) factory.CreateWith<ViewDocumentSilverlightRunner>(view, sceneId);
						}
						else
						{
							runner = (IDocumentRunner)factory.CreateWith<ViewDocumentHtmlRunner>(view, sceneId);
						}
						return runner;
					});

            // Both services are fetched from the bindings made above, so those bindings must come
            // first.
            var documentTypeServices = factory.Get<IDocumentTypeServices>();
            documentTypeServices.RegisterService(factory.Get<ViewDocumentServices>());
            documentTypeServices.RegisterService(factory.Get<ScreenPartDocumentServices>());

            // When the container creates the MetadataService, the toolbox helper loads metadata
            // and then converters into it.
            factory.WhenCreating<MetadataService>(metadataService =>
            {
                var metadataStoreServices = factory.Get<ToolboxMetadataHelper>();
                metadataStoreServices.LoadMetadata(metadataService);
                metadataStoreServices.LoadConverters(metadataService);
            });

            ResourceRegistry resourceRegistry = factory.Get<ResourceRegistry>();

            // A failing registration throws straight to the empty catch, so the dictionaries
            // listed after it are not registered.
            try
            { 
                    resourceRegistry.Register(this, "themes/Converters.xaml");
                    resourceRegistry.Register(this, "themes/Images.xaml");
                    resourceRegistry.Register(this, "themes/ToolboxIcons.xaml");
                    resourceRegistry.Register(this, "themes/DesignerStyles.xaml");
                    resourceRegistry.Register(this, "themes/PropertyEditorStyles.xaml");
                    resourceRegistry.Register(this, "themes/TargetInfo.xaml");
                    resourceRegistry.Register(this, "themes/Notices.xaml");
                    resourceRegistry.Register(this, "Chromes/Chromes.xaml");
            }
            catch (Exception) {}

			// String resources from both assemblies are registered under their own keys.
			ResourceManagerRegistry resourceManagerRegistry = factory.Get<ResourceManagerRegistry>();
			resourceManagerRegistry.Register("SRViews", SR.ResourceManager);
			resourceManagerRegistry.Register("SRModelViews", Model.Views.SR.ResourceManager);
        }
		#endregion //Register

		#endregion #IModule Methods
	}
}
