/*
 * Binds the player's services in a DependenciesFactory and then has the model, view, runner and
 * bindings modules add their bindings to the same factory. One Module instance is created in the
 * static constructor, and RegisterModule forwards to it, so callers register through the static
 * entry point. Most bindings are singletons, and IThumbnailServices is bound to one ready-made
 * instance, so each Get of these types returns the one object the player shares.
 */
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;

namespace Infragistics.Prototypes.Player
{
    /// <summary>
    /// Declaration of module's dependencies
    /// </summary>
    public class Module : IModule
    {
        private static readonly Module _Instance;

        static Module()
        {
           _Instance = new Module();
        }

        /// <summary>
        /// Entry point that MainPage calls before it resolves any service from the factory.
        /// </summary>
        public static void RegisterModule(DependenciesFactory factory)
        {
           _Instance.Register(factory);
        }

        /// <summary>
        /// Explicit module registration - binds interfaces to implementations, creates collections, etc.
        /// </summary>
        public void Register(DependenciesFactory factory)
        {            
            factory.Bind<IDataRenderServices>().To<DataRenderServices>().AsSingleton();

            // The player keeps no backups: its repository has no auto-recover services.
            factory.Bind<IRepositoryServices>().To(() => new MemoryRepositoryServices(null)).AsSingleton();
            factory.Bind<ResourceRegistry>().AsSingleton();
            factory.Bind<DownloadNotifier>().AsSingleton();

            factory.Bind<ResourceManagerRegistry>().AsSingleton();
            factory.Bind<INotificationServices>().To<PlayerNotificationServices>().AsSingleton();
            factory.Bind<IImageServices>().To<PlayerImageServices>().AsSingleton();
            factory.Bind<IDocumentTypeServices>().To<DocumentTypeServices>().AsSingleton();
            factory.Bind<IShellDialogServices>().To<PlayerShellDialogServices>().AsSingleton();
            factory.Bind<IEventAggregator>().To<EventAggregator>().AsSingleton();
            // Bound to a single instance created here, not to a type the factory constructs.
            factory.Bind<IThumbnailServices>(new PlayerThumbnailServices());
            factory.Bind<IUpdateServices>().To<PlayerUpdateServices>().AsSingleton();
            factory.Bind<IFileUndoServices>().To<FileUndoServices>().AsSingleton();
            factory.Bind<IEnvironmentServices>().To<EnvironmentServices>().AsSingleton();

            // MainPage resolves this loader to open downloaded or embedded project streams.
            factory.Bind<PlayerProjectLoader>().AsSingleton();

            // After its own services, the module chains the registrations of the model, views,
            // runner and bindings modules. The bindings module uses its player-specific
            // registration.
            Model.Module.RegisterModule(factory);
            Model.Views.Module.RegisterModule(factory);
            Documents.Views.Runner.Module.RegisterModule(factory);
            Controls.Views.Bindings.Module.RegisterModuleForPlayer(factory);
        }
    }
}
