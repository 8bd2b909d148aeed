using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.Services;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class DeleteFolderTests
    {
        [Fact]
        public void AnEmptyFolderAndAFolderWithTwoScreensAreDeletedAndEachDeleteUndone()
        {
            var session = ShellSession.Start();
            var env = session.Environment;
            var project = session.NewSavedProject(out _);
            // The project tree's new folders (ShellServices.CreateNewFolder), two new screens in "Ideas", saved.
            var later = env.CreateNewFolder(project, Path.DirectorySeparatorChar + "Later");
            var ideas = env.CreateNewFolder(project, Path.DirectorySeparatorChar + "Ideas");
            var screens = new[] { session.NewDocument(ideas, DocumentType.View), session.NewDocument(ideas, DocumentType.View) }.Select(f => f.FullName).OrderBy(n => n).ToList();
            session.SaveAll();
            var ended = new List<DeleteEndedEventArgs>();
            env.EventAggregator.GetEvent<DeleteEndedEvent>().Subscribe(e => ended.Add(e));

            // The project tree's delete of each (ShellServices.DeleteFolder): gone from the listing, done, and announced;
            // then the undo panel's undo (ShellServices.UndoDeleteFolder): back under its own name, with its screens.
            foreach (var (folder, files) in new[] { (later, new List<string>()), (ideas, screens) })
            {
                var name = folder.Name;
                var deleted = env.DeleteFolder(folder);
                session.Run(() => deleted.IsCompleted);
                Assert.Equal(TaskStatus.RanToCompletion, deleted.Status);
                Assert.DoesNotContain(project.GetAllFolders(), f => f.Name == name);
                var undone = env.UndoDeleteFolder(Path.DirectorySeparatorChar + name);
                session.Run(() => undone.IsCompleted);
                var restored = Assert.Single(project.GetAllFolders(), f => f.Name == name);
                Assert.True(Directory.Exists(restored.FullName), restored.FullName);
                Assert.Equal(files, restored.Files.Select(f => f.FullName).OrderBy(n => n));
            }
            Assert.Equal(2, ended.Count(e => e.DeleteType == DeleteType.Folders));
            Assert.All(screens, name => Assert.True(System.IO.File.Exists(name), name));
        }

        [Fact]
        public void AFolderDeletedInTheProjectTreeIsBroughtBackByTheProjectHomesUndo()
        {
            var session = ShellSession.Start();
            var env = session.Environment;
            var project = session.NewSavedProject(out _);
            env.CreateNewFolder(project, Path.DirectorySeparatorChar + "Later");
            // The project tab's home as InitProjectTree leaves it with the tab's services: its project tree made (of the
            // folders alone, no document type given), its delete notice followed (its constructor makes its toolbar's WPF
            // elements, which do not load here).
            var shell = new ShellServices(null, env, new DocumentTypeServices(), null, null, env.EventAggregator, null, null, null, null, null, null, null);
            var home = (ProjectHomepageViewModel)FormatterServices.GetUninitializedObject(typeof(ProjectHomepageViewModel));
            var tree = new ProjectTreeViewModel { UpdatesFileSystem = true };
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(ProjectHomepageViewModel).GetProperty(nameof(home.ProjectTreeViewModel)).SetValue(home, tree);
            typeof(ProjectHomepageViewModel).GetField("_services", flags).SetValue(home, shell);
            home.Project = project;
            typeof(ProjectTreeViewModel).GetMethod("Refresh", flags).Invoke(tree, new object[] { shell, project, true, false });
            env.EventAggregator.GetEvent<DeleteEndedEvent>().Subscribe((Action<DeleteEndedEventArgs>)typeof(ProjectHomepageViewModel)
                .GetMethod("OnDeleteEndedEvent", flags).CreateDelegate(typeof(Action<DeleteEndedEventArgs>), home));

            // The tree's delete of the folder, then the undo panel's undo (UndoDeleteCommand).
            tree.DeleteFolder(tree.FlatCollection.Single(item => item.Folder.Name == "Later"));
            session.Run(() => project.GetAllFolders().All(f => f.Name != "Later"));
            Assert.True(home.IsFinishedDeleting);
            typeof(ProjectHomepageViewModel).GetMethod("OnUndoDelete", flags).Invoke(home, null);
            session.Run(() => project.GetAllFolders().Any(f => f.Name == "Later"));
        }
    }
}
