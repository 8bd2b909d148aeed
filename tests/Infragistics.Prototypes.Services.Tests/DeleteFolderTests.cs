using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services.Events;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class DeleteFolderTests
    {
        [Fact]
        public void AnEmptyFolderAndAFolderWithTwoScreensAreDeletedAndTheLastDeleteUndone()
        {
            var session = ShellSession.Start();
            var env = session.Environment;
            var project = session.NewSavedProject(out _);
            // The project tree's new folders (ShellServices.CreateNewFolder), two new screens in "Ideas", saved.
            var later = env.CreateNewFolder(project, Path.DirectorySeparatorChar + "Later");
            var ideas = env.CreateNewFolder(project, Path.DirectorySeparatorChar + "Ideas");
            var path = ideas.FullName;
            var screens = new[] { session.NewDocument(ideas, DocumentType.View), session.NewDocument(ideas, DocumentType.View) }.Select(f => f.FullName).ToList();
            session.SaveAll();
            var ended = new List<DeleteEndedEventArgs>();
            env.EventAggregator.GetEvent<DeleteEndedEvent>().Subscribe(e => ended.Add(e));

            // The project tree's delete of each (ShellServices.DeleteFolder): gone from the listing, done, and announced.
            foreach (var folder in new[] { later, ideas })
            {
                var deleted = env.DeleteFolder(folder);
                session.Run(() => deleted.IsCompleted);
                Assert.Equal(TaskStatus.RanToCompletion, deleted.Status);
                Assert.DoesNotContain(project.GetAllFolders(), f => f.Name == folder.Name);
            }
            Assert.Equal(2, ended.Count(e => e.DeleteType == DeleteType.Folders));

            // The undo panel's undo of the last delete (ShellServices.UndoDeleteFolder): "Ideas" again, with its screens.
            var undone = env.UndoDeleteFolder(Path.DirectorySeparatorChar + "Ideas");
            session.Run(() => undone.IsCompleted);
            var restored = Assert.Single(project.GetAllFolders(), f => f.Name != Project.ScreenPartsFolderName);
            Assert.Equal(path, restored.FullName);
            Assert.Equal(screens, restored.Files.Select(f => f.FullName).OrderBy(n => n));
            Assert.All(screens, name => Assert.True(System.IO.File.Exists(name), name));
        }
    }
}
