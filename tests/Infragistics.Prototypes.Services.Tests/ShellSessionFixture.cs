using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services.Cache;
using Infragistics.Prototypes.Services.FileSystem;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Infragistics.Prototypes.Shell;
using Infragistics.UX.Logging;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Tests
{
    /// <summary>
    /// The Shell's session under Mono, made once as the plug-in starts the Shell and 034's AppInitializer binds its
    /// services, with its settings, projects and cache in a scratch folder; then StartSession's OpenUserRoot. Each test
    /// takes it with <see cref="Start"/> on its own thread, whose posts (the UI's synchronization context) Run pumps.
    /// </summary>
    public sealed class ShellSession : SynchronizationContext
    {
        private static ShellSession _Current;
        private readonly Queue<Action> _posts = new Queue<Action>();
        public readonly EnvironmentServices Environment;
        public readonly IEventAggregator Events = new EventAggregator();
        /// <summary>
        /// A project's answer in the unsaved-documents window: save it into this folder instead. Save All waits while
        /// a test that sets one holds it.
        /// </summary>
        public readonly Dictionary<Project, string> SaveInto = new Dictionary<Project, string>();

        private ShellSession()
        {
            // Installed and elevated, with a dispatcher whose thread has ended: RunOnUi runs work where it is called.
            ApplicationMembers.StartOutOfBrowser = ApplicationMembers.StartWithElevatedPermissions = true;
            var application = new Application();
            var ended = new Thread(() => { });
            ended.Start();
            ended.Join();
            typeof(DispatcherObject).GetField("base_thread", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, ended);
            Application.Current = application;
            AppConfig.ApplicationSettingsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(AppConfig.CacheDirectory);
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Directory.Delete(AppConfig.ApplicationSettingsPath, true);

            Infragistics.UX.Portable.Module.Configure();
            Analytics.AnalyticsTracker.ConfigureTracker(null);
            DataConverterCatalog.Clear();
            var factory = new DependenciesFactory();
            factory.Bind<DependenciesFactory>().To(factory);
            factory.Bind<IEventAggregator>().To(Events);
            factory.Bind<ResourceRegistry>().AsSingleton();
            factory.Bind<ResourceManagerRegistry>().AsSingleton();
            var documentTypes = new DocumentTypeServices();
            factory.Bind<IDocumentTypeServices>().To(documentTypes);
            // A first start off Windows: the license kept in a file, no trial started yet.
            var keys = new FileInstallationKeyStorageVersion2(new SimpleFileLicenseStore(Path.Combine(AppConfig.ApplicationSettingsPath, "thumbs.db")));
            var licenses = new LicenseManager(new DateTimeTimeService(), new LicensingVersionDetector(new List<IInstallationKeyReader>(), keys, keys), null, new NullLog(), null);
            licenses.Initialize(new Version(5, 0));
            factory.Bind<ILicenseManager>().To(licenses);
            Activation.Module.RegisterModule(factory);
            Model.Module.RegisterModule(factory);
            Model.Views.Module.RegisterModule(factory);
            Model.Views.Editors.Module.RegisterModule(factory);
            Model.Flows.Module.RegisterModule(factory);

            ReferenceRefactorServices refactor = null;
            var autoRecover = new AutoRecoverServices(Events, documentTypes, AppConfig.DefaultProjectsFolder, 10000);
            var images = new ImageServices(() => Environment, new MemorySystemMonitor(), Events);
            var repository = new LocalRepositoryServices(AppConfig.SettingsPath, documentTypes, autoRecover, images, false);
            var thumbnails = new ThumbnailServices(documentTypes, repository, new FileSystemCache(AppConfig.CacheDirectory));
            Environment = new EnvironmentServices(documentTypes, repository, thumbnails, null, (IShellDialogServices)new Dialogs().GetTransparentProxy(),
                images, Events, () => refactor, null, new FileUndoServices(Events));
            refactor = new ReferenceRefactorServices(repository, Environment, autoRecover, documentTypes);
            factory.Bind<IEnvironmentServices>().To(Environment);
            factory.Bind<IRepositoryServices>().To(repository);
            factory.Bind<IThumbnailServices>().To(thumbnails);
            factory.Bind<IImageServices>().To(images);
            factory.Bind<IDataRenderServices>().To<DataRenderServices>().AsSingleton();
            // Under Mono the document modules stop at WPF's resource dictionaries, after registering their document types.
            foreach (var register in new Action<DependenciesFactory>[] { Documents.Module.RegisterModule, Documents.Views.Module.RegisterModule,
                Documents.Flows.Module.RegisterModule, IOS.Model.Module.RegisterModule })
            {
                try { register(factory); } catch (Exception e) when (e is TypeLoadException || e is MissingMethodException || e is BadImageFormatException) { }
            }
            Environment.OpenUserRoot("", r => Assert.True(r.Succeeded));
        }

        public static ShellSession Start()
        {
            _Current = _Current ?? new ShellSession();
            SetSynchronizationContext(_Current);
            return _Current;
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (_posts) _posts.Enqueue(() => callback(state));
        }

        /// <summary>
        /// As a user makes a project with the Shell (ShellServices' NewProject, NewView three times, NewScreenPart and
        /// NewFlow), then saves it with Save All; what Save All reported comes out as saved.
        /// </summary>
        public Project NewSavedProject(out List<AsyncResult<SaveResult>> saved)
        {
            var project = Environment.CreateNewProject();
            Environment.OpenAndActivate(project.ProjectFile, null);
            var screenParts = project.CreateScreenPartsFolder();
            foreach (var type in new[] { DocumentType.View, DocumentType.View, DocumentType.View, DocumentType.ScreenPart, DocumentType.Flow })
            {
                NewDocument(type == DocumentType.ScreenPart ? screenParts : project, type);
            }
            saved = SaveAll();
            return project;
        }

        /// <summary>As ShellServices.NewDocument: a new document of the type in the folder, opened (a screen part as modified).</summary>
        public File NewDocument(IFolder folder, DocumentType type)
        {
            var file = Environment.CreateNewDocument(folder, type, RepositoryOptions.Tracked, null, null, false, true);
            Environment.OpenAndActivate(file, r => Assert.True(r.Succeeded), null, true, type == DocumentType.ScreenPart);
            return file;
        }

        /// <summary>As ShellActions' Save All; what it reported.</summary>
        public List<AsyncResult<SaveResult>> SaveAll()
        {
            var saved = new List<AsyncResult<SaveResult>>();
            lock (SaveInto)
            {
                Environment.SaveAllProjects(saved.Add);
                Run(() => saved.Count > 0);
            }
            return saved;
        }

        /// <summary>The project closed, then opened from its project file as the recent projects list opens it.</summary>
        public Project Reopen(Project project)
        {
            var path = project.ProjectFile.FullName;
            Environment.CloseProject(project, r => Assert.True(r.Succeeded));
            AsyncResult<Project> opened = null;
            Environment.OpenProject(File.Create(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path), Project.FileExtension), r => opened = r);
            Run(() => opened != null);
            return opened.Data;
        }

        /// <summary>Runs the UI's posts, as the Shell's thread would, until none is left and done.</summary>
        public void Run(Func<bool> done)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                Action post = null;
                lock (_posts) if (_posts.Count > 0) post = _posts.Dequeue();
                if (post != null) post();
                else if (done()) return;
                else { Assert.True(DateTime.UtcNow < deadline, "the session's work did not end"); Thread.Sleep(10); }
            }
        }

        /// <summary>
        /// The Shell's dialogs, answered as a user would: the unsaved-documents window saves every document where it
        /// stands, a new project under Projects in its name, or one not taken yet (as UnsavedDocumentsViewModel.Save
        /// builds its answer), or a project into the folder that SaveInto gives it.
        /// </summary>
        private sealed class Dialogs : RealProxy
        {
            public Dialogs() : base(typeof(IShellDialogServices)) { }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Assert.Equal(nameof(IShellDialogServices.ShowUnsavedDocumentsWindow), call.MethodName);
                var project = (Project)call.Args[0];
                var projects = AppConfig.DefaultProjectsFolder;
                var name = project.IsNew ? projects.BuildNonConflictingName(project.Name, string.Empty) : project.Name;
                var folder = project.IsNew ? Path.Combine(projects, name) : project.ProjectFile.ParentFolder.ToString();
                if (_Current.SaveInto.TryGetValue(project, out var into)) name = Path.GetFileName(folder = into);
                var projectAction = new UnsavedProjectResultAction { FullSavePath = folder, Name = name };
                projectAction.File = File.Create(folder, string.Empty, name, Project.FileExtension);
                var documents = new Collection<UnsavedDocumentResultAction>();
                foreach (var item in (IEnumerable<OpenItem>)call.Args[1])
                {
                    var file = File.Create(folder, Path.DirectorySeparatorChar + item.File.RelativeFolder, item.File.NameWithoutExtension, item.File.Extension);
                    file.Content = _Current.Environment.RepositoryServices.BuildReference(file);
                    documents.Add(new UnsavedDocumentResultAction { Item = item, FullSavePath = folder, File = file, Name = item.File.NameWithoutExtension });
                }
                ((Action<UnsavedDocumentsResultEventArgs, Action<SaveResult>>)call.Args[3])(UnsavedDocumentsResultEventArgs.Save(projectAction, documents), closeWindow => { });
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
