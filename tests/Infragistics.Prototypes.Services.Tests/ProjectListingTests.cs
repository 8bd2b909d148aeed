using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services.FileSystem;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Shell;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.Services;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class ProjectListingTests
    {
        [Fact]
        public void AReopenedProjectListsEachDocumentOnceAndARenameADeleteAndItsUndoLeaveOneEntryEach()
        {
            var session = ShellSession.Start();
            var env = session.Environment;
            var saved = session.NewSavedProject(out _);
            var names = saved.GetAllFiles().Select(f => f.FullName).OrderBy(n => n).ToList();
            var project = session.Reopen(saved);
            Func<IEnumerable<string>> listing = () => project.GetAllFiles().Select(f => f.FullName).OrderBy(n => n);
            Assert.Equal(names, listing());
            Assert.Single(project.GetAllFolders());

            // The project home's rename of a screen (not open) to "Harvest" (ProjectFileViewModel: opened detached, renamed).
            var screen = project.GetAllFiles().First(f => f.IsScreen);
            var harvest = Path.Combine(Path.GetDirectoryName(screen.FullName), "Harvest.screen");
            names = names.Select(n => n == screen.FullName ? harvest : n).OrderBy(n => n).ToList();
            AsyncResult<RenameResult> renamed = null;
            env.Open(screen, RepositoryOptions.Detached, r => env.Rename(screen, r.Data, "Harvest.screen", done => renamed = done));
            session.Run(() => renamed != null);
            Assert.Equal(names, listing());

            // Its delete (ProjectHomeFilesViewModel.DeleteFiles), then the undo panel's undo (OnUndoDelete).
            var deleted = env.Delete(new[] { project.GetAllFiles().Single(f => f.FullName == harvest) });
            session.Run(() => deleted.IsCompleted);
            Assert.Equal(names.Where(n => n != harvest), listing());
            var undone = env.UndoDelete(env.FileUndoService.GetDeletedFiles(project));
            session.Run(() => undone.IsCompleted);
            Assert.Equal(names, listing());
        }

        [Fact]
        public void AnUndoOfADeleteWhoseRestoreFailsEndsFaulted()
        {
            // The undo panel's undo (OnUndoDelete) over a repository whose restore from the archive fails.
            var session = ShellSession.Start();
            var events = new EventAggregator();
            var env = new EnvironmentServices(null, (IRepositoryServices)new FailingRestore(session.Environment.RepositoryServices).GetTransparentProxy(),
                null, null, null, new ImageServices(() => null, new MemorySystemMonitor(), events), events, null, null, new FileUndoServices(events));
            var undone = env.UndoDelete(new[] { Tuple.Create(Path.DirectorySeparatorChar + "Ideas", "Harvest.screen") });
            session.Run(() => undone.IsCompleted);
            Assert.True(undone.IsFaulted);
        }

        [Fact]
        public void ADeleteOfAScreenPartWhoseReferencesCannotBeCountedEndsFaulted()
        {
            // The screen part toolbox's delete (ScreenpartToolboxBoundViewModel.OnDelete) while counting its references fails.
            var session = ShellSession.Start();
            var events = new EventAggregator();
            var refactor = (IReferenceRefactorServices)new FailingCount().GetTransparentProxy();
            var env = new EnvironmentServices(null, session.Environment.RepositoryServices, null, null, null,
                new ImageServices(() => null, new MemorySystemMonitor(), events), events, () => refactor, null, new FileUndoServices(events));
            var deleted = env.Delete(new[] { Model.Files.File.Create(AppConfig.DefaultProjectsFolder, "Header", Model.Files.File.ScreenPartExtension) });
            session.Run(() => deleted.IsCompleted);
            Assert.True(deleted.IsFaulted);
        }

        private sealed class FailingCount : RealProxy
        {
            public FailingCount() : base(typeof(IReferenceRefactorServices)) { }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Assert.Equal(nameof(IReferenceRefactorServices.CountReferences), call.MethodName);
                var result = Task.Factory.StartNew<ReferenceCountResult>(() => throw new IOException("A screen cannot be read."));
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private sealed class FailingRestore : RealProxy
        {
            private readonly IRepositoryServices _repository;
            public FailingRestore(IRepositoryServices repository) : base(typeof(IRepositoryServices)) { _repository = repository; }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var result = call.MethodName == nameof(IRepositoryServices.UndoArchive)
                    ? Task.Factory.StartNew<UndoArchiveResult>(() => throw new IOException("The archive cannot be read."))
                    : call.MethodBase.Invoke(_repository, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void AScreensTileBoundAgainShowsItsThumbnailOnceMore()
        {
            // A saved screen's tile in the project home (ProjectHomeFilesViewModel's ProjectFileViewModel), unbound as the
            // home unbinds its files, then bound again with the screen unchanged.
            var session = ShellSession.Start();
            var env = session.Environment;
            var project = session.NewSavedProject(out _);
            var shell = new ShellServices(null, env, null, null, null, env.EventAggregator, null, null, null, null, null, null, null);
            var tile = new ProjectFileViewModel(project.GetAllFiles().First(f => f.IsScreen), project, shell);
            tile.Bind();
            Assert.Single(tile.States);

            tile.Unbind();
            tile.Bind();
            Assert.Single(tile.States);
            Assert.NotNull(tile.DefaultStateViewModel);
        }
    }
}
