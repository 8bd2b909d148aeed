/*
 * Builds the application's dependency graph on the shared DependenciesFactory before any service
 * is used. Initialize binds error handling first, then resets converter catalogs, creates the
 * settings folder, runs RegisterServices, and finally lets each feature module add its own
 * bindings. RegisterServices picks cache, repository, file monitor and licensing storage from
 * AppConfig and the platform, and it hooks profile events so thumbnail and sharing settings follow
 * the active profile. The factory is kept in a static field so Shutdown and the profile event
 * handlers can reach it later. Shutdown stops the environment if one was created and then disposes
 * the factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Formats.Balsamiq;
using Infragistics.UX.Logging;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Commons;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.DevTools;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Flows;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.IOS.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Editors;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Licensing;
using Infragistics.Prototypes.Services.Cache;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Export;
using Infragistics.Prototypes.Services.FileSystem;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Infragistics.Prototypes.Services.ScreenpartLibraries;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Services.Share.LegacyVersion;
using Infragistics.Prototypes.Services.Update;
using Infragistics.Prototypes.Services.UrlThumbnail;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.Prototypes.Shell.Controls.FolderPicker;
using Infragistics.Prototypes.Shell.Licensing;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.Promotion;
using Infragistics.Prototypes.Shell.Services.Update;
using Infragistics.Prototypes.Shell.Shares;
using ErrorData = Infragistics.Prototypes.Services.Errors.ErrorData;

namespace Infragistics.Prototypes.Shell.Services
{
    /// <summary>
    /// Entry point for Prototypes services initialization
    /// </summary>
    [LocalizationRequired(false)]
    public static class AppInitializer
    {
        /// <summary>
        /// Logger for this class, created once when the type is first used.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(AppInitializer));
        /// <summary>
        /// Set at the start of Initialize and read by Shutdown and UpdateServiceConfiguration; it
        /// stays null until Initialize runs, and Shutdown does nothing in that case.
        /// </summary>
        private static DependenciesFactory _Factory;

        /// <summary>
        /// Must run once before anything resolves services from the factory; reportErrorAction
        /// becomes the handler behind the error dialog's report-bug action.
        /// </summary>
        public static void Initialize(DependenciesFactory factory, Action<ErrorData> reportErrorAction)
        {
            // Stored first so the profile event handlers subscribed in RegisterServices can
            // resolve services once those events fire.
            _Factory = factory;            

            // The error handler singleton is built lazily with a report action whose title and
            // subtitle come from localized resources.
            factory.Bind<IErrorHandlerServices>()
                .To(() => new ErrorHandlerServices(new ErrorHandlerConfig(new ErrorData
                                                                              {
                                                                                  Report = new ErrorAction
                                                                                                   {
                                                                                                       Action = reportErrorAction,
                                                                                                       Title = SR.ErrorDialog_ReportBug,
                                                                                                       Subtitle = SR.ErrorDialog_ReportBugSubtitle
                                                                                                   }
                                                                              })))
                .AsSingleton();           

            // Converter registrations are reset so a repeated Initialize starts from an empty
            // catalog; ResetCatalogs clears the same catalog along with the data type loaders.
            DataConverterCatalog.Clear();

            // A null settings path skips creation; an existing folder is left as it is.
            if (AppConfig.ApplicationSettingsPath != null && !DirectoryInfoExtensions.Exists(AppConfig.ApplicationSettingsPath, true))
            {
                Directory.CreateDirectory(AppConfig.ApplicationSettingsPath);
            }

            RegisterServices(factory);                       

            ////Licensing
            factory.Bind<ILicensingViewModel>().To<LicensingViewModel>().AsSingleton();
            // Both the interface and the concrete view model are bound, so either type can be
            // requested.
            factory.Bind<LicensingViewModel>().AsSingleton();
            factory.Bind<HelpAboutViewModel>().AsSingleton();
            // Environment info is served by the About view model.
            factory.Bind<IEnvironmentInfoServices>().To<HelpAboutViewModel>();

            ////Shell
            factory.Bind<ShellActions>().AsSingleton();
            factory.Bind<ScriptableMembers>().AsSingleton();

            ////MainPage
            factory.Bind<MainPage>().AsSingleton();
            // IExtensionPanels is provided by the main page.
            factory.Bind<IExtensionPanels>().To<MainPage>().AsSingleton();


            ////Legacy
            Module.RegisterModule(factory);
            // Each module adds its own bindings to the same factory, after the core services above
            // are registered.
            Infragistics.Prototypes.Activation.Module.RegisterModule(factory);
            Infragistics.Prototypes.Model.Module.RegisterModule(factory);
            Infragistics.Prototypes.Model.Views.Module.RegisterModule(factory);
            Infragistics.Prototypes.Model.Views.Editors.Module.RegisterModule(factory);
            Infragistics.Prototypes.Model.Flows.Module.RegisterModule(factory);
            Infragistics.Prototypes.Controls.Design.Commons.Module.RegisterModule(factory);
            Infragistics.Prototypes.Controls.Views.Bindings.Module.RegisterModule(factory);
            Infragistics.Prototypes.Documents.Module.RegisterModule(factory);
            Infragistics.Prototypes.Documents.Views.Module.RegisterModule(factory);
            Infragistics.Prototypes.Documents.Flows.Module.RegisterModule(factory);
            Infragistics.Prototypes.Controls.Design.Module.RegisterModule(factory);
            Infragistics.Prototypes.IOS.Model.Module.RegisterModule(factory);
            Infragistics.Prototypes.IOS.Design.Module.RegisterModule(factory);
            Infragistics.Prototypes.Formats.Balsamiq.Module.RegisterModule(factory);

            // The developer tools module is registered only in development builds.
            if (DeploymentConfig.IsDevelopmentVersion)
                Infragistics.Prototypes.DevTools.Module.RegisterModule(factory);
        }

        /// <summary>
        /// Any exception while stopping the environment or disposing the factory is swallowed, so
        /// Shutdown never throws to its caller.
        /// </summary>
        public static void Shutdown()
        {
            if (_Factory != null)
            {
                try
                {
                    // Create is called with false, and the result is checked for null below.
                    IEnvironmentServices environment = _Factory.Create<IEnvironmentServices>(false);

                    if (environment != null) // We can be shutting down before the first view is rendered and therefore before the environment is initialized.
                    {
                        // The completion callback is a no-op, and the factory is disposed right
                        // after the call returns.
                        environment.Shutdown(_ => { });
                    }

                    _Factory.Dispose();
                }
// ReSharper disable once EmptyGeneralCatchClause
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Clears data type loaders and data converters, so they must be registered again before
        /// use.
        /// </summary>
        public static void ResetCatalogs()
        {
            DataTypeCatalog.ClearLoaders();
            DataConverterCatalog.Clear();
        }				

        private static void RegisterServices(DependenciesFactory factory)
        {
            // The factory binds itself, so components can ask for DependenciesFactory to resolve
            // further services.
            factory.Bind<DependenciesFactory>().To(factory);
            factory.Bind<IEventAggregator>().To<EventAggregator>().AsSingleton();
            factory.Bind<ResourceRegistry>().AsSingleton();
            factory.Bind<ResourceManagerRegistry>().AsSingleton();
            // Each time the resource manager registry is created, the shell's localized resources
            // are registered under the "SRShell" key.
            factory.WhenCreating<ResourceManagerRegistry>(registry => registry.Register("SRShell", SR.ResourceManager));

            factory.Bind<IDocumentTypeServices>().To<DocumentTypeServices>().AsSingleton();
            factory.Bind<IShellServices>().To<ShellServices>().AsSingleton();

            factory.Bind<IFolderPickerDialog>().To<FolderPickerDialog>().AsSingleton();
            factory.Bind<INotificationServices>().To<PopupNotificationServices>().AsSingleton();
            factory.Bind<IShellDialogServices>().To<ShellDialogServices>().AsSingleton();

            factory.Bind<INativeClipboardServices>().To<ClipboardServices>().AsSingleton();           

            // Built from a lambda that passes in the shell services, with no singleton marker on
            // this binding.
            factory.Bind<IDocumentBrowser>().To(dependencies => new DocumentBrowser(dependencies.Get<IShellServices>()));

            factory.Bind<IUrlThumbnailServices>().To<UrlThumbnailServices>().AsSingleton();           

            factory.Bind<IFileUndoServices>().To<FileUndoServices>().AsSingleton();

            // Only the local read-write repository gets the reactive file-system monitor; every
            // other repository type gets the in-memory monitor.
            if (AppConfig.RepositoryServicesType == RepositoryServicesType.LocalReadWrite)                
                factory.Bind<IFileSystemMonitor>().To<RxFileSystemMonitor>();
            else
                factory.Bind<IFileSystemMonitor>().To<MemorySystemMonitor>();

            factory.Bind<IImageServices>().To<ImageServices>().AsSingleton();

            // The concrete environment service is the singleton binding, and its next project
            // number is seeded from App.InitialProjectNumber when it is created.
            factory.Bind<EnvironmentServices>()
                .InitWith((service) => service.NextProjectNumber = App.InitialProjectNumber)
                .AsSingleton();
            // IEnvironmentServices and IProfileServices both map to the concrete
            // EnvironmentServices binding above.
            factory.Bind<IEnvironmentServices>().To<EnvironmentServices>();
            factory.Bind<IProfileServices>().To<EnvironmentServices>();

            factory.Bind<ICustomControlServices>().To<CustomControlServices>().AsSingleton();

            factory.Bind<IThumbnailServices>().To<ThumbnailServices>().AsSingleton();

            // Runs when the event aggregator is created, so this must be registered before the Get
            // at the end of this method; both profile events are routed to the same handler, which
            // receives ProfileChangedEventArgs.
            factory.WhenCreating<IEventAggregator>(
                a =>
                    {
                        a.GetEvent<ProfileInitializedEvent>().Subscribe(UpdateServiceConfiguration);
                        a.GetEvent<ProfileChangedEvent>().Subscribe(UpdateServiceConfiguration);
                    });

            factory.Bind<ExportServices>().To<ExportServices>().AsSingleton();            

            // Share server settings and the build description come from AppConfig when the
            // singleton is created; UpdateSharingServicesConfiguration later changes the
            // ShareServerConfig object's URL.
            factory.Bind<SharingServices>().To<SharingServices>()
                .InitWith(
                    s =>
                        {
                            s.ShareServerConfig = AppConfig.ShareServerConfig;
                            s.BuildVersionDescription = AppConfig.BuildVersionDescription;
                        })
                .AsSingleton();
            factory.Bind<ISharingServices>().To<SharingServices>();

            // The legacy sharing singleton gets only the build description.
            factory.Bind<LegacySharingServices>().To<LegacySharingServices>()
                .InitWith(
                    s =>
                    {
                        s.BuildVersionDescription = AppConfig.BuildVersionDescription;
                    })
                .AsSingleton();
            factory.Bind<ILegacySharingServices>().To<LegacySharingServices>();

            factory.Bind<IShareOperationChannel>().To<ShareOperationChannelAdapter>().AsSingleton();

            factory.Bind<IFormatServices>().To<FormatServices>().AsSingleton();

            factory.Bind<SamplesGenerator>().To<SamplesGenerator>().AsSingleton();

            factory.Bind<IUpdateCheckServices>().To<UpdateCheckServices>().AsSingleton();
            factory.Bind<UpdateServices>().AsSingleton();

            factory.Bind<ITimeService>().To<DateTimeTimeService>().AsSingleton();

            // A logger instance is obtained now and bound as the ILog value.
            factory.Bind<ILog>().To(LogFactory.GetLogger());

            // The delegate resolves the event aggregator and document type services from the same
            // factory when it runs, together with the default projects folder.
            factory.Bind<IAutoRecoverServices>()
                .To(() => new AutoRecoverServices(factory.Get<IEventAggregator>(),
                                                       factory.Get<IDocumentTypeServices>(),                                                       
                                                       AppConfig.DefaultProjectsFolder,
                                                       10 * 1000))
                .AsSingleton();

            // The delegate resolves IReferenceRefactorServices, whose binding follows below;
            // resolution happens when the delegate runs, not at this point.
            factory.Bind<IScreenpartLibraryServices>()
.To(() => new ScreenpartLibraryServices(
    factory.Get<IEnvironmentServices>(),
    factory.Get<IReferenceRefactorServices>(),
    AppConfig.DefaultScreenpartLibraryFolder,
    AppConfig.DefaultProjectsFolder))
.AsSingleton();


            factory.Bind<IReferenceRefactorServices>()
                .To<ReferenceRefactorServices>()
                .AsSingleton();


            // Consumers receive a delegate that builds a new OwnServerHtmlClient on each call from
            // the folder, project and share kind.
            factory.Bind<Func<string, string, ShareKind, IShareLocalClient>>().To(
                (folder, project, kind) => new OwnServerHtmlClient(folder, project, kind));

			factory.Bind<IUpdateServices>().To<UpdateServices>();

            // The singleton is built with a key string and the environment services.
            factory.Bind<RaygunService>()
                .To(() => new RaygunService("YOUR_RAYGUN_API_KEY", factory.Get<IEnvironmentServices>()))
                .AsSingleton();
			
            factory.Bind<IPromotionServices>().To<PromotionServices>().AsSingleton();
            // Every new PromotionServices gets the configured server URL.
            factory.WhenCreating<PromotionServices>(
                x =>
                {
                    x.ServerUrl = AppConfig.ServerUrl;
                });
            // The lite startup promotion is bound only in the free edition, which matches the
            // IsFree guard in ConfigureShellStartupServices.
            if(AppConfig.IsFree)
                factory.Bind<StartupLitePromotion>().AsSingleton();

            // ConfigureFormatters resolves IFormatServices right away, so it has to run after that
            // binding above.
            ConfigureLicensing(factory);
            ConfigureFileCache(factory);
            ConfigureRepository(factory);
            ConfigureRendererServices(factory);
            ConfigureFormatters(factory);
            ConfigureShellStartupServices(factory);

            // This Get creates the event aggregator, which fires the WhenCreating hook above and
            // subscribes the profile handlers.
            NativeExtensions.EventAggregator = factory.Get<IEventAggregator>();
        }

        private static void ConfigureShellStartupServices(DependenciesFactory factory)
        {
            // When the startup services are created, the free edition registers the lite promotion
            // to run after the splash screen.
            factory.Bind<IShellStartupServices>().To<ShellStartupServices>().AsSingleton();
            factory.WhenCreating<IShellStartupServices>(
                x =>
                    {
                        if (AppConfig.IsFree)
                        {
                            x.RegisterAfterSplash(factory.Get<StartupLitePromotion>(), 0);
                        }
                    });
        }

        private static void ConfigureFormatters(DependenciesFactory factory)
        {
            // Resolves the format services singleton right away and registers a newly created
            // format instance with it.
            factory.Get<IFormatServices>().Register(factory.Create<BalsamiqFormat>());
        }

        /// <summary>
        /// Builds the list of installation key readers for each licensing storage version up to the
        /// running major version, picks the newest one as the default reader and writer, and
        /// chooses the license manager.
        /// </summary>
        private static void ConfigureLicensing(DependenciesFactory factory)
        {
            // The running assembly's major version sets how many version-3-style stores are added
            // below.
            int currentMajorVersion = new AssemblyHelper().AssemblyVersion.Major;
            // A case-insensitive match of the application name against a fixed branding name
            // changes the storage root and file names on both platforms.
            bool isIndigoBranding = string.Compare(AppConfig.ApplicationName, "Indigo Studio", StringComparison.CurrentCultureIgnoreCase) == 0;

            if (EnvironmentHelper.IsWin)
            {
                // On Windows the registry root is a fixed short name for that branding, otherwise
                // the application name.
                string registryRootName = isIndigoBranding ? "Indigo" : AppConfig.ApplicationName;

                FileInstallationKeyStorageVersion1 keyReaderVersion1 =
                    new FileInstallationKeyStorageVersion1(new RegistryLicenseStore(registryRootName, "_"), false);

                FileInstallationKeyStorageVersion2 keyStorageVersion2 =
                    new FileInstallationKeyStorageVersion2(new RegistryLicenseStore(registryRootName, "_"), false);

                // Version 1 and 2 stores are always present, so keys written by those formats can
                // still be read.
                List<IInstallationKeyReader> readers = new List<IInstallationKeyReader>
                {
                    keyReaderVersion1,
                    keyStorageVersion2
                };

                IInstallationKeyReader defaultReader = keyStorageVersion2;
                IInstallationKeyWriter defaultWriter = keyStorageVersion2;

                // For each major version from 3 up to the current one, a reader is appended and
                // the defaults move forward. For example, major version 5 adds readers for 3, 4
                // and 5 and leaves version 5 as the default reader and writer; major versions
                // below 3 keep version 2 as the default.
                if (currentMajorVersion >= 3)
                {
                    for (int version = 3; version <= currentMajorVersion; version++)
                    {
                        defaultReader = new FileInstallationKeyStorageReader3(new MultivaluedRegistryLicenseStore(registryRootName), version);
                        defaultWriter = new FileInstallationKeyStorageWriter3(new MultivaluedRegistryLicenseStore(registryRootName), version);
                        readers.Add(defaultReader);
                    }
                }

                // The lambda captures the readers list and the final default reader and writer, so
                // the detector gets the values as they stand after the loop.
                factory.Bind<LicensingVersionDetector>().To(() => new LicensingVersionDetector(readers, defaultReader, defaultWriter));
                RegistryInstallWrapperLicenseReader reader = new RegistryInstallWrapperLicenseReader("20151");
                // On Windows a registry-backed install wrapper key reader is bound as a fixed
                // instance.
                factory.Bind<IInstallWrapperKeyReader>().To(reader);
            }
            else
            {
                // Off Windows, keys are kept in a file under the local application data folder (a
                // vendor folder, with an application subfolder unless the branding matches) and in
                // isolated storage; the isolated storage file name gets the application name, with
                // spaces removed, as a prefix only for the matching branding.
                string registryRootName = isIndigoBranding ? "Infragistics" : @"Infragistics\" + AppConfig.ApplicationName;
                string isolatedStorageFileName = (isIndigoBranding ? AppConfig.ApplicationName.Replace(" ", string.Empty) + "_" : string.Empty) + "thumbs.db";
                string localAppSettingsFileName = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), registryRootName), "thumbs.db");

                FileInstallationKeyStorageVersion1 keyReaderVersion1 =
                    new FileInstallationKeyStorageVersion1(new SimpleFileLicenseStore(localAppSettingsFileName), false);

                FileInstallationKeyStorageVersion1 keyStorageVersion1 =
                    new FileInstallationKeyStorageVersion1(new IsolatedStorageLicenseStore(isolatedStorageFileName), false);

                // The same file-based and isolated-storage objects are passed for both reading and
                // writing, joined into one storage object.
                MirroredKeyStorage keyReaderVersion1Mirrored = new MirroredKeyStorage(
                        keyReaderVersion1,
                        keyStorageVersion1,
                        keyReaderVersion1,
                        keyStorageVersion1);

                FileInstallationKeyStorageVersion2 keyReaderVersion2 =
                    new FileInstallationKeyStorageVersion2(new SimpleFileLicenseStore(localAppSettingsFileName), false);

                FileInstallationKeyStorageVersion2 keyStorageVersion2 =
                    new FileInstallationKeyStorageVersion2(new IsolatedStorageLicenseStore(isolatedStorageFileName), false);

                MirroredKeyStorage keyReaderVersion2Mirrored = new MirroredKeyStorage(
                        keyReaderVersion2,
                        keyStorageVersion2,
                        keyReaderVersion2,
                        keyStorageVersion2);

				List<IInstallationKeyReader> readers = new List<IInstallationKeyReader>
				{
					keyReaderVersion1Mirrored,
					keyReaderVersion2Mirrored
				};

	            IInstallationKeyReader defaultReader = keyReaderVersion2Mirrored;
				IInstallationKeyWriter defaultWriter = keyReaderVersion2Mirrored;

				// Same version loop as on Windows, but each version has separate reader and writer
				// objects for both the file and isolated-storage stores, joined into one mirrored
				// storage that becomes the new default.
				if (currentMajorVersion >= 3)
				{
					for (int version = 3; version <= currentMajorVersion; version++)
					{
						FileInstallationKeyStorageWriter3 keyReaderVersion3Writer = new FileInstallationKeyStorageWriter3(new MultivaluedSimpleFileLicenseStore(localAppSettingsFileName), version);
						FileInstallationKeyStorageWriter3 keyStorageVersion3Writer = new FileInstallationKeyStorageWriter3(new MultivaluedIsolatedStorageLicenseStore(isolatedStorageFileName), version);

						FileInstallationKeyStorageReader3 keyReaderVersion3Mirrored =
							new FileInstallationKeyStorageReader3(new MultivaluedSimpleFileLicenseStore(localAppSettingsFileName), version);
						FileInstallationKeyStorageReader3 keyStorageVersion3Mirrored =
							new FileInstallationKeyStorageReader3(new MultivaluedIsolatedStorageLicenseStore(isolatedStorageFileName), version);

						MirroredKeyStorage keyStorageVersion3 = new MirroredKeyStorage(
							keyReaderVersion3Mirrored,
							keyStorageVersion3Mirrored,
							keyReaderVersion3Writer,
							keyStorageVersion3Writer);

						defaultReader = keyStorageVersion3;
						defaultWriter = keyStorageVersion3;
						readers.Add(keyStorageVersion3);
					}
				}


				factory.Bind<LicensingVersionDetector>().To(() => new LicensingVersionDetector(readers,defaultReader, defaultWriter));
                // Platforms other than Windows use the null install wrapper key reader.
                factory.Bind<IInstallWrapperKeyReader>().To<NullInstallWrapperLicenseReader>();
            }

            // When licensing is disabled, AppConfig supplies a mock license manager in place of
            // the real one.
            if (AppConfig.IsLicensingDisabled)
            {
                AppConfig.BindMockLicenseManager(factory);
            }
            else
            {
                // Edition and build flags are set before Initialize is called, so Initialize sees
                // them along with the assembly version.
                factory.Bind<ILicenseManager>().To<LicenseManager>().InitWith(
                c =>
                    {
                        c.IsFree = AppConfig.IsFree;
                        c.IsDevelopmentVersion = DeploymentConfig.IsDevelopmentVersion;
                        c.IsTimeBombVersion = AppConfig.IsTimeBombVersion;
                        c.Initialize(new AssemblyHelper().AssemblyVersion);
                    }).AsSingleton();
            }

            factory.Bind<ITrialExtender>().To<TrialExtenderClient>();
            // The relative handler name is resolved against a fixed licensing base when the
            // time-bomb flag is set, otherwise against the server URL; by standard Uri rules, a
            // base path that does not end in a slash has its last segment replaced.
            factory.Bind<ITrialExtenderServiceClient>()
                .To(() => new TrialExtenderServiceClient(new Uri(new Uri((AppConfig.IsTimeBombVersion) ? "https://licensing.example" : AppConfig.ServerUrl, UriKind.Absolute), new Uri("ExtendTrial.ashx", UriKind.Relative)).ToString()));


        }

        private static void ConfigureRendererServices(DependenciesFactory factory)
        {
            factory.Bind<IDataRenderServices>().To<DataRenderServices>().AsSingleton();
        }

        /// <summary>
        /// Chooses the resource cache from AppConfig.CacheType; any value other than the two
        /// handled ones falls back to NullCache.
        /// </summary>
        private static void ConfigureFileCache(DependenciesFactory factory)
        {
            switch (AppConfig.CacheType)
            {
                case CacheType.FileSystem:
                    {
                        // The cache folder is created only for the file-system cache and only when
                        // it is set and missing.
                        if (AppConfig.CacheDirectory != null && !DirectoryInfoExtensions.Exists(AppConfig.CacheDirectory, true))
                        {
                            Directory.CreateDirectory(AppConfig.CacheDirectory);
                        }
                        factory.Bind<IResourceCache>().To(() => new FileSystemCache(AppConfig.CacheDirectory)).AsSingleton();
                        break;
                    }
                case CacheType.IsolatedStorage:
                    {
                        // The isolated-storage cache uses the same CacheDirectory setting plus a
                        // fixed fractional argument.
                        factory.Bind<IResourceCache>().To(() => new IsolatedStorageCache(AppConfig.CacheDirectory, 0.8f)).AsSingleton();
                        break;
                    }
                default:
                    {
                        factory.Bind<IResourceCache>().To<NullCache>().AsSingleton();
                        break;
                    }
            }
        }

        /// <summary>
        /// The in-memory repository needs no folder; every other repository type uses the local
        /// repository under SettingsPath and creates that folder if it is missing.
        /// </summary>
        private static void ConfigureRepository(DependenciesFactory factory)
        {
            switch (AppConfig.RepositoryServicesType)
            {
                case RepositoryServicesType.Memory:
                    factory.Bind<IRepositoryServices>().To<MemoryRepositoryServices>().AsSingleton();
                    break;
                default:
                    if (AppConfig.SettingsPath != null && !DirectoryInfoExtensions.Exists(AppConfig.SettingsPath, true))
                    {
                        Directory.CreateDirectory(AppConfig.SettingsPath);
                    }

                    // The local repository resolves document types, auto-recover and image
                    // services when its delegate runs.
                    factory.Bind<IRepositoryServices>()
                        .To(() => new LocalRepositoryServices(AppConfig.SettingsPath, factory.Get<IDocumentTypeServices>(), factory.Get<IAutoRecoverServices>(), factory.Get<IImageServices>(), false))
                        .AsSingleton();
                    break;
            }

            // Share history is bound for every repository type and uses SettingsPath whichever
            // branch ran.
            factory.Bind<ShareHistoryServices>().To(() => new ShareHistoryServices(AppConfig.SettingsPath)).AsSingleton();
        }

        /// <summary>
        /// Handles both profile-initialized and profile-changed events; it relies on _Factory set
        /// in Initialize.
        /// </summary>
        private static void UpdateServiceConfiguration(ProfileChangedEventArgs e)
        {
            UpdateThumbnailServiceConfiguration(_Factory.Get<IThumbnailServices>(), e.Profile);
			UpdateSharingServicesConfiguration(_Factory.Get<SharingServices>(), e.Profile);
        }

		private static void UpdateSharingServicesConfiguration(SharingServices sharingServices, Profile profile)
		{
			// A null or empty profile URL leaves the current share server URL unchanged; otherwise
			// the URL is parsed, and that throws if the string is not a valid absolute URI.
			if (!string.IsNullOrEmpty(profile.ShareServerUrl))
				AppConfig.ShareServerConfig.ShareServerUrl = new Uri(profile.ShareServerUrl);
		}

        /// <summary>
        /// Thumbnail settings are copied from the profile each time the event fires, and the server
        /// URI always comes from AppConfig.
        /// </summary>
        private static void UpdateThumbnailServiceConfiguration(IThumbnailServices thumbnails, Profile profile)
        {
            thumbnails.ServerUri = AppConfig.ThumbnailServerUri;
            // A single profile flag turns both the persistent cache and the memory cache on or
            // off.
            thumbnails.IsCacheEnabled = profile.EnableThumbnailCache;
            thumbnails.IsMemoryCacheEnabled = profile.EnableThumbnailCache;
            thumbnails.IsEnabled = profile.EnableThumbnails;
            // Server-side thumbnails require all three conditions: the app is not on Mac, it is
            // hosted, and the profile enables them.
            thumbnails.IsServerSideThumbnailsEnabled = !EnvironmentHelper.IsMac && EnvironmentHelper.IsHosted && profile.EnableServerThumbnails;

        }        
    }
}
