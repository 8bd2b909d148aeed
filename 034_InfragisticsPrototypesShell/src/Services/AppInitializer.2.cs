/*
 * Builds the application's dependency container at startup and tears it down at exit. Initialize
 * keeps the factory, binds the error handler around the caller's report action, clears the
 * converter catalog and ensures the settings folder exists. It then calls RegisterServices for the
 * core services, registers activation, the shell view models and each feature module, and
 * registers DevTools only in development builds. Several bindings are delegates that call
 * factory.Get when they run, so they rely on other bindings in the same factory. Shutdown reuses
 * the stored factory, and ResetCatalogs clears the static data catalogs.
 */
using System;
using System.IO;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Commons;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.DevTools;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Flows;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Formats.Balsamiq;
using Infragistics.Prototypes.IOS.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Cache;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Impl.Repository;
using Infragistics.Prototypes.Shell.Licensing;
using Infragistics.Prototypes.Shell.Services.Update;
using Infragistics.UX.Logging;
using ImageServices = Infragistics.Prototypes.Services.Impl.ImageServices;
using Infragistics.Prototypes.Services.Errors;



namespace Infragistics.Prototypes.Shell.Services
{
    [LocalizationRequired(false)]
    public static class AppInitializer
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(AppInitializer));

        /// <summary>
        /// Set by Initialize and read by Shutdown; while it is still null, Shutdown does nothing.
        /// </summary>
        private static DependenciesFactory _Factory;



        /// <summary>
        /// Fills the given factory in a fixed sequence, so it has to run before Shutdown or any
        /// resolution of these services; reportErrorAction becomes the Report entry of the error
        /// handler's configuration.
        /// </summary>
        public static void Initialize(DependenciesFactory factory, Action<ErrorData> reportErrorAction)
        {
            // Kept so Shutdown can reach the same container that was filled here.
            _Factory = factory;

            // The error handler is created by a delegate that captures reportErrorAction; its
            // ErrorData carries only the Report action with its title and subtitle.
            factory.Bind<IErrorHandlerServices>().To<ErrorHandlerServices>(() => new ErrorHandlerServices(new ErrorHandlerConfig(new ErrorData()
            {
                Report = new ErrorAction()
                {
                    Action = reportErrorAction,
                    Title = SR.ErrorDialog_ReportBug,
                    Subtitle = SR.ErrorDialog_ReportBugSubtitle,
                }
            }))).AsSingleton();


            // Clear data converter catalog to ensure there are no duplicate
            // binding when a new project is loaded (e.g. sample, new, etc).
            DataConverterCatalog.Clear();

            // Only a non-null path is checked; when the Exists check reports false,
            // Directory.CreateDirectory makes the folder along with any missing parent folders.
            if (AppConfig.ApplicationSettingsPath != null && !AppConfig.ApplicationSettingsPath.Exists(autoCreate: true))
            {
                Directory.CreateDirectory(AppConfig.ApplicationSettingsPath);
            }

            // register some services from this namespace
            RegisterServices(factory);

            // register services for activation
            Activation.Module.RegisterModule(factory, AppConfig.IsDevelopmentVersion);

            factory.Bind<LicensingViewModel>().AsSingleton();

            factory.Bind<ShellActions>().AsSingleton();

            factory.Bind<ScriptableMembers>().AsSingleton();

            factory.Bind<MainPage>().AsSingleton();
            // IExtensionPanels resolves to the MainPage type as well, so code that asks for
            // extension panels receives a MainPage.
            factory.Bind<IExtensionPanels>().To<MainPage>().AsSingleton();

            // Register modules
            Prototypes.Model.Module.RegisterModule(factory);
            // Each feature module adds its own bindings to the same factory, after the core
            // services from RegisterServices and the shell bindings above are in place.
            Prototypes.Model.Views.Module.RegisterModule(factory);
            Prototypes.Model.Flows.Module.RegisterModule(factory);
            Prototypes.Controls.Design.Module.RegisterModule(factory);
            Prototypes.Documents.Module.RegisterModule(factory);
            Prototypes.Documents.Views.Module.RegisterModule(factory);
            Prototypes.Documents.Flows.Module.RegisterModule(factory);
            Prototypes.Controls.Design.Commons.Module.RegisterModule(factory);
            Prototypes.Controls.Views.Bindings.Module.RegisterModule(factory);
            Prototypes.Formats.Balsamiq.Module.RegisterModule(factory);
            Prototypes.IOS.Model.Module.RegisterModule(factory);
            Prototypes.IOS.Design.Module.RegisterModule(factory);

            // The same development flag is already passed to the activation module, so development
            // builds also get the extra DevTools bindings.
            if (AppConfig.IsDevelopmentVersion)
            {
                Prototypes.DevTools.Module.RegisterModule(factory);
            }
        }

        /// <summary>
        /// Asks the environment services to shut down and then disposes the factory stored by
        /// Initialize.
        /// </summary>
        public static void Shutdown()
        {
            if (_Factory != null)
            {
                // Any exception from resolving, shutting down or disposing is swallowed here, so
                // Shutdown does not throw; if the environment step throws, Dispose is skipped.
                try
                {
                    var environment = _Factory.Create<IEnvironmentServices>();
                    if(environment != null)
                     {
                         // The empty callback ignores whatever result the environment reports.
                         environment.Shutdown(result => { });
                     }

                    _Factory.Dispose();
                }
                catch (Exception)
                {
                    //Don't care if unable to shutdown factory
                }
            }
        }

        

        /// <summary>
        /// Clears both static catalogs, whereas Initialize clears only the converter catalog and
        /// leaves the data type loaders in place.
        /// </summary>
        public static void ResetCatalogs()
        {
            DataTypeCatalog.ClearLoaders();
            DataConverterCatalog.Clear();
        }

        /// <summary>
        /// Binds the core shell services. Implementations are chosen from AppConfig (repository
        /// type, cache type, licensing) and from the platform, and the factory is also bound to
        /// itself so that services can depend on DependenciesFactory.
        /// </summary>
        private static void RegisterServices(DependenciesFactory factory)
        {
            // register dependencies factory
            factory.Bind<DependenciesFactory>().To(factory);

            // register event aggregator
            factory.Bind<IEventAggregator>().To<EventAggregator>().AsSingleton();

            // register resource manager registry
            factory.Bind<ResourceRegistry>().AsSingleton();
            factory.Bind<ResourceManagerRegistry>().AsSingleton();
            // Creation hook for the registry: it registers SR.ResourceManager under the key
            // "SRShell".
            factory.WhenCreating<ResourceManagerRegistry>(registry =>
            {
                registry.Register("SRShell", SR.ResourceManager);
            });

            // register document type service
            factory.Bind<IDocumentTypeServices>().To<DocumentTypeServices>().AsSingleton();

            // register shell service
            factory.Bind<IShellServices>().To<ShellServices>().AsSingleton();

            // register notification services
            factory.Bind<INotificationServices>().To<PopupNotificationServices>().AsSingleton();

            // register dialog service
            factory.Bind<IShellDialogServices>().To<ShellDialogServices>().AsSingleton();

            // register native clipboard services
            factory.Bind<INativeClipboardServices>().To<Prototypes.Services.Impl.ClipboardServices>().AsSingleton();

            // register document browser service
            factory.Bind<IDocumentBrowser>().To<DocumentBrowser>(dependencies => new DocumentBrowser(dependencies.Get<IShellServices>()));

            // register filesystem monitor
            if (AppConfig.RepositoryServicesType == RepositoryServicesType.LocalReadWrite)
            {
                // Only the LocalReadWrite repository type gets the Rx-based monitor.
                factory.Bind<Prototypes.Services.FileSystem.IFileSystemMonitor>().To<Prototypes.Services.FileSystem.RxFileSystemMonitor>();
            }
            else
            {
                // Any other repository type, Memory included, gets the memory-based monitor.
                factory.Bind<Prototypes.Services.FileSystem.IFileSystemMonitor>().To<Prototypes.Services.FileSystem.MemorySystemMonitor>();
            }

            // register image service
            factory.Bind<IImageServices>().To<ImageServices>().AsSingleton();

            // register environment service
            factory.Bind<IEnvironmentServices>()
                   .To<Prototypes.Services.Impl.EnvironmentServices>()
                   .InitWith(service => service.NextProjectNumber = App.InitialProjectNumber)
                   .AsSingleton();

            // register custom control server
            factory.Bind<ICustomControlServices>().To<Prototypes.Services.Impl.CustomControlServices>().AsSingleton();

            // register thumbnail services
            factory.Bind<IThumbnailServices>().To<Prototypes.Services.Impl.ThumbnailServices>().AsSingleton();
            // Subscribes to profile events on the event aggregator, so that the thumbnail service
            // settings follow the profile carried by each event.
            factory.WhenCreating<IEventAggregator>(a =>
            {
                // The thumbnail service is resolved inside the handler, when the event arrives,
                // not at subscription time.
                a.GetEvent<ProfileInitializedEvent>().Subscribe(args => UpdateThumbnailServiceConfiguration(factory.Get<IThumbnailServices>(), args.Profile));
                // A profile change reruns the same update as initialization, so later profile
                // edits reach the thumbnail service too.
                a.GetEvent<ProfileChangedEvent>().Subscribe(args => UpdateThumbnailServiceConfiguration(factory.Get<IThumbnailServices>(), args.Profile));
            });



            // register export services
            factory.Bind<Prototypes.Services.Impl.ExportServices>().To<Prototypes.Services.Impl.ExportServices>().AsSingleton();


            factory.Bind<SharingServices>().To<SharingServices>().AsSingleton();

            factory.Bind<IFormatServices>().To<FormatServices>().AsSingleton();

            factory.Bind<SamplesGenerator>().To<SamplesGenerator>().AsSingleton();

            factory.Bind<UpdateService>().AsSingleton();

            factory.Bind<ITimeService>().To<DateTimeTimeService>().AsSingleton();

            // ILog resolves to the one logger from the parameterless GetLogger, separate from the
            // type-specific _Log field.
            factory.Bind<ILog>().To(LogFactory.GetLogger());

            // The delegate resolves the event aggregator and document type services and reads
            // AppConfig.DefaultProjectsFolder only when it is invoked, so those values reflect the
            // state at that moment.
            factory.Bind<IAutoRecoverServices>()
                   .To<Prototypes.Services.Impl.AutoRecoverServices>(() => new Prototypes.Services.Impl.AutoRecoverServices(factory.Get<IEventAggregator>(),
                                                                       factory.Get<IDocumentTypeServices>(),
                                                                       AppConfig.DefaultProjectsFolder,
                                                                       10000))
                   .AsSingleton();

            // register refactor service
            factory.Bind<IReferenceRefactorServices>().To<Prototypes.Services.Impl.ReferenceRefactorServices>().AsSingleton();

            // register share client
            factory.Bind<Func<string, string, ShareOptions, Infragistics.Prototypes.Services.Share.IShareLocalClient>>().To(
                (string folder, string project, ShareOptions options) =>
                {
                    Infragistics.Prototypes.Services.Share.IShareLocalClient shareClient;

                    // Environment services are looked up on every call to the registered Func, so
                    // the client type follows the profile that is active at that moment.
                    IEnvironmentServices environmentServices = factory.Get<IEnvironmentServices>();
                    // A null profile falls through to the HTML client. For example, a profile with
                    // UseSilverlightPlayer set to true yields the Silverlight client, which does
                    // not receive the share options.
                    if (environmentServices.Profile != null
                        && environmentServices.Profile.UseSilverlightPlayer)
                    {
                        shareClient = new ProjectHome.OwnServerSilverlightClient(
                            folderTitle: folder,
                            projectTitle: project
                            );
                    }
                    else
                    {
                        // Only the HTML client takes the ShareOptions argument.
                        shareClient = new ProjectHome.OwnServerHtmlClient(
                            folderTitle: folder,
                            projectTitle: project,
                            options: options
                            );
                    }

                    return shareClient;
                }
            );

            // register installation key storage
            if (EnvironmentHelper.IsWin)
            {
                // On Windows the key storage is backed by the registry license store.
                factory.Bind<IInstallationKeyStorage>().To<FileInstallationKeyStorage>(
                    (d) => new FileInstallationKeyStorage(licenseStore: new Prototypes.Services.RegistryLicenseStore())
                    ).AsSingleton();
            }
            else
            {
                // use mirrored storage to store on the disk and in isolated storage
                string filePath = (Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Infragistics"), "thumbs.db"));

                // On other platforms the primary store is the file at
                // LocalApplicationData/Infragistics/thumbs.db, built by the nested Path.Combine
                // calls, and the secondary store is an isolated storage entry with the same name.
                factory.Bind<IInstallationKeyStorage>().To<MirroredKeyStorage>(
                (d) => new MirroredKeyStorage(
                    primary: new FileInstallationKeyStorage(licenseStore: new Prototypes.Services.SimpleFileLicenseStore(filePath)),
                    secondary: new FileInstallationKeyStorage(licenseStore: new Prototypes.Services.IsolatedStorageLicenseStore("thumbs.db"))
                    )
                ).AsSingleton();
            }

            // register license manager
            if (AppConfig.IsLicensingDisabled)
            {
                // With licensing disabled, AppConfig supplies the mock binding in place of
                // LicenseManager.
                AppConfig.BindMockLicenseManager(factory);
            }
            else
            {
                // Each LicenseManager is initialized with the free and development flags taken
                // from AppConfig.
                factory.Bind<ILicenseManager>()
                       .To<LicenseManager>().InitWith(c =>
                       {
                           c.IsFree = AppConfig.IsFree;
                           c.IsDevelopmentVersion = AppConfig.IsDevelopmentVersion;
                       }).AsSingleton();
            }

            // register resource cache
            ConfigureFileCache(factory);

            // register repositories
            ConfigureRepository(factory);

            // Renderer
            ConfigureRendererServices(factory);

            // Resolves the event aggregator after the profile subscription hook above has been
            // registered, and hands it to NativeExtensions through a static property.
            NativeExtensions.EventAggregator = factory.Get<IEventAggregator>();
        }

        private static void ConfigureRendererServices(DependenciesFactory factory)
        {
            factory.Bind<IDataRenderServices>().To<Prototypes.Services.Impl.DataRenderServices>().AsSingleton();
        }

        /// <summary>
        /// Selects the resource cache from AppConfig.CacheType; any value other than FileSystem or
        /// IsolatedStorage falls to NullCache.
        /// </summary>
        private static void ConfigureFileCache(DependenciesFactory factory)
        {
            switch (AppConfig.CacheType)
            {
                case CacheType.FileSystem:
                    // Makes sure the cache folder exists before FileSystemCache is bound to it.
                    if (AppConfig.CacheDirectory != null && !AppConfig.CacheDirectory.Exists(autoCreate: true))
                    {
                        Directory.CreateDirectory(AppConfig.CacheDirectory);
                    }

                    // CacheDirectory is read inside the delegate, at creation time, not at binding
                    // time.
                    factory.Bind<IResourceCache>().To<FileSystemCache>(() => new FileSystemCache(AppConfig.CacheDirectory)).AsSingleton();
                    break;
                case CacheType.IsolatedStorage:
                    // The isolated storage cache also receives AppConfig.CacheDirectory, but no
                    // directory is created for it here.
                    factory.Bind<IResourceCache>().To<IsolatedStorageCache>(() => new IsolatedStorageCache(AppConfig.CacheDirectory, 0.8f)).AsSingleton();
                    break;
                default:
                    factory.Bind<IResourceCache>().To<NullCache>().AsSingleton();
                    break;
            }
        }

        /// <summary>
        /// Selects the repository: Memory gets the in-memory implementation, and every other type
        /// gets LocalRepositoryServices rooted at SettingsPath.
        /// </summary>
        private static void ConfigureRepository(DependenciesFactory factory)
        {
            if (AppConfig.RepositoryServicesType == RepositoryServicesType.Memory)
            {
                factory.Bind<IRepositoryServices>().To<MemoryRepositoryServices>().AsSingleton();
            }
            else
            {
                // The settings folder is ensured only on the local branch, because the memory
                // repository does not use it.
                if (AppConfig.SettingsPath != null && !AppConfig.SettingsPath.Exists(autoCreate: true))
                {
                    Directory.CreateDirectory(AppConfig.SettingsPath);
                }

                // The delegate resolves document type, auto-recover and image services, which
                // RegisterServices binds before calling this method.
                factory.Bind<IRepositoryServices>()
                       .To<LocalRepositoryServices>(() => new LocalRepositoryServices(AppConfig.SettingsPath,
                                                                  factory.Get<IDocumentTypeServices>(),
                                                                  factory.Get<IAutoRecoverServices>(),
                                                                  factory.Get<IImageServices>(),
                                                                  false))
                       .AsSingleton();
            }
        }

        /// <summary>
        /// Copies the profile's thumbnail settings onto the service. Both cache switches follow
        /// EnableThumbnailCache, and the server URI always comes from AppConfig.
        /// </summary>
        private static void UpdateThumbnailServiceConfiguration(IThumbnailServices thumbnails, Prototypes.Model.Profile profile)
        {
            thumbnails.ServerUri = AppConfig.ThumbnailServerUri;
            thumbnails.IsCacheEnabled = profile.EnableThumbnailCache;
            thumbnails.IsMemoryCacheEnabled = profile.EnableThumbnailCache;
            thumbnails.IsEnabled = profile.EnableThumbnails;
            // Server-side thumbnails require all three conditions: for example, a hosted Windows
            // session with EnableServerThumbnails set gives true, and the same profile on a Mac
            // gives false.
            thumbnails.IsServerSideThumbnailsEnabled = (!EnvironmentHelper.IsMac && EnvironmentHelper.IsHosted && profile.EnableServerThumbnails);
        }
    }
}
