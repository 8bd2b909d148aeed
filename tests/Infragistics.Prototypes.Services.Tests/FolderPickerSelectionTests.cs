/*
 * Builds a folder picker's tree by hand over real temporary directories, then sets the selected
 * path first to a folder the tree shows and then to one that exists on disk but not in the tree.
 * In both cases the current folder must be A. The Folder helper gives each view model its picker
 * and a path.
 */
using System;
using System.IO;
using Infragistics.Prototypes.Shell.Controls;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class FolderPickerSelectionTests
    {
        [Fact]
        public void AFolderNotYetInTheTreeSelectsItsDeepestShownParent()
        {
            // A picker root R showing R/A (whose subfolders are already read: B), as InitRootFolder leaves it; then the
            // user's new folder R/A/New, made on disk after A was read, is chosen (NavigateTo sets SelectedFolderPath).
            ShellSession.Start();
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "R");
            Directory.CreateDirectory(Path.Combine(root, "A", "B"));
            // "New" exists on disk but is never added to A's Folders, so the tree does not show
            // it.
            Directory.CreateDirectory(Path.Combine(root, "A", "New"));
            try
            {
                var picker = new FolderPickerRootViewModel();
                var r = Folder(picker, "R", root);
                var a = Folder(picker, "A", Path.Combine(root, "A"));
                a.Folders.Add(Folder(picker, "B", Path.Combine(root, "A", "B")));
                r.Folders.Add(a);
                picker.Folders.Add(r);

                picker.SelectedFolderPath = Path.Combine(root, "A");
                Assert.Same(a, picker.CurrentFolderViewModel);

                // The tree's deepest folder on this path is A, so A stays current.
                picker.SelectedFolderPath = Path.Combine(root, "A", "New");
                Assert.Same(a, picker.CurrentFolderViewModel);
            }
            finally
            {
                // Deleting the GUID folder above R removes the whole temporary tree, even after a
                // failed assertion.
                Directory.Delete(Path.GetDirectoryName(root), true);
            }
        }

        private static FolderViewModel Folder(FolderPickerRootViewModel picker, string name, string path)
        {
            var folder = new FolderViewModel { Root = picker, FolderName = name };
            // FolderPath is set through reflection; it is the path that SelectedFolderPath is
            // matched against.
            typeof(FolderViewModel).GetProperty("FolderPath").SetValue(folder, path);
            return folder;
        }
    }
}
