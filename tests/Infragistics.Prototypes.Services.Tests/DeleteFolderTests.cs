/*
 * Deletes two project folders, one empty and one holding two saved screens, and undoes each delete
 * in turn. Each delete and each undo returns a task that session.Run works on until it is done.
 * After the delete the folder is gone from the listing; after the undo it is back by name, on
 * disk, with the same screen paths. A DeleteEndedEvent subscription counts the folder deletes
 * announced.
 */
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
        public void AnEmptyFolderAndAFolderWithTwoScreensAreDeletedAndEachDeleteUndone()
        {
            var session = ShellSession.Start();
            var env = session.Environment;
            var project = session.NewSavedProject(out _);
            // The project tree's new folders (ShellServices.CreateNewFolder), two new screens in "Ideas", saved.
            var later = env.CreateNewFolder(project, Path.DirectorySeparatorChar + "Later");
            var ideas = env.CreateNewFolder(project, Path.DirectorySeparatorChar + "Ideas");
            // Full names are sorted so they compare in order with the restored folder's sorted
            // file names.
            var screens = new[] { session.NewDocument(ideas, DocumentType.View), session.NewDocument(ideas, DocumentType.View) }.Select(f => f.FullName).OrderBy(n => n).ToList();
            // Saved before deleting, so the screen files exist on disk to be checked after the
            // undo.
            session.SaveAll();
            var ended = new List<DeleteEndedEventArgs>();
            // Subscribed only after setup, so only the deletes below are counted.
            env.EventAggregator.GetEvent<DeleteEndedEvent>().Subscribe(e => ended.Add(e));

            // The project tree's delete of each (ShellServices.DeleteFolder): gone from the listing, done, and announced;
            // then the undo panel's undo (ShellServices.UndoDeleteFolder): back under its own name, with its screens.
            foreach (var (folder, files) in new[] { (later, new List<string>()), (ideas, screens) })
            {
                // The name is kept before deleting, since the checks after the delete and the undo
                // go by name, not by the folder object.
                var name = folder.Name;
                var deleted = env.DeleteFolder(folder);
                session.Run(() => deleted.IsCompleted);
                // Checking the status after Run makes a faulted or cancelled delete fail here.
                Assert.Equal(TaskStatus.RanToCompletion, deleted.Status);
                Assert.DoesNotContain(project.GetAllFolders(), f => f.Name == name);
                var undone = env.UndoDeleteFolder(Path.DirectorySeparatorChar + name);
                session.Run(() => undone.IsCompleted);
                var restored = Assert.Single(project.GetAllFolders(), f => f.Name == name);
                Assert.True(Directory.Exists(restored.FullName), restored.FullName);
                Assert.Equal(files, restored.Files.Select(f => f.FullName).OrderBy(n => n));
            }
            // Two folder delete notices, one per deleted folder.
            Assert.Equal(2, ended.Count(e => e.DeleteType == DeleteType.Folders));
            Assert.All(screens, name => Assert.True(System.IO.File.Exists(name), name));
        }
    }
}
