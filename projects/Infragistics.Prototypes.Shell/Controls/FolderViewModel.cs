/*
 * Models a tree of file-system directories, loading child folders lazily when a node is expanded.
 * A placeholder child named Root.DummyFolderName stands in for unloaded subfolders until
 * LoadFolders replaces it. Selecting a node updates the shared FolderPickerRootViewModel, and
 * renaming a node moves the directory on disk. StartRename and RollbackName work together to undo
 * a rename.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class FolderViewModel : ViewModelBase
    {
        private bool _isSelected;
        private bool _isExpanded;
        private string _folderName;
        private string _previousName;

        /// <summary>
        /// Compared with lowercased full paths. A directory is skipped only when its whole path
        /// equals one of these entries.
        /// </summary>
        [LocalizationRequired(false)]
        private readonly List<string> _excludedFolders = new List<string>
        {
            "/bin",
            "/cores",
            "/dev",
            "/etc",
            "/home",
            "/net",
            "/private",
            "/network",
            "/sbin",
            "/tmp",
            "/usr",
            "/var",
            "/$recycle.bin"
        };

        public FolderViewModel()
        {
            Folders = new ObservableCollection<FolderViewModel>();
        }

        public FolderViewModel(string rootPath, FolderViewModel sourceFolder)
        {
            // Root is assigned before IsSelected, so copying a selected source also updates the
            // root's current folder.
            FolderName = sourceFolder.FolderName;
            FolderPath = sourceFolder.FolderPath;
            Root = sourceFolder.Root;
            IsSelected = sourceFolder.IsSelected;
            Folders = new ObservableCollection<FolderViewModel>();
            FolderPickerHelper.FilterFolders(rootPath, Folders, sourceFolder.Folders);
        }

        public FolderPickerRootViewModel Root { get; set; }

        public string FolderName
        {
            get { return _folderName; }
            set
            {
                var currentName = _folderName;
                try
                {
                    // The first assignment, when the current name is empty, only stores the name.
                    // Object initializers set FolderName before FolderPath, so creating a folder
                    // never moves a directory.
                    if (!string.IsNullOrEmpty(currentName) && value != currentName)
                    {
                        // The last occurrence is replaced, so only the final segment changes. For
                        // example, C:\Old\Old renamed to New becomes C:\Old\New.
                        var nameIndex = FolderPath.LastIndexOf(currentName, StringComparison.Ordinal);
                        var changedPath = FolderPath.Substring(0, nameIndex) + value + FolderPath.Substring(nameIndex + currentName.Length);
                        Directory.Move(FolderPath, changedPath);
                        FolderPath = changedPath;
                    }
                }
                catch (Exception)
                {
                    // If the move fails, the old name is assigned again. That value equals the
                    // current one, so no move is tried and the name stays as it was.
                    FolderName = currentName;
                    return;
                }
                _folderName = value;
                RaisePropertyChanged("FolderName");
            }
        }

        public string FolderPath { get; internal set; }

        public ObservableCollection<FolderViewModel> Folders { get; private set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // Only selecting a node updates the root, expands the node and so loads its
                // children. Deselecting only raises the change notification.
                if (value && Root != null)
                {
                    Root.CurrentFolderViewModel = this;
                    IsExpanded = true;
                    Root.SelectedFolderPath = FolderPath;
                }
                RaisePropertyChanged("IsSelected");
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
                // Every assignment, including a collapse, calls LoadFolders, which returns early
                // once real children are loaded.
                LoadFolders();
            }
        }

        internal FolderViewModel AddFolder(string fileName, string folderPath, bool create = false)
        {
            FolderViewModel newFolder = null;
            try
            {
                // In create mode, a missing directory is created and its node is inserted first
                // among the children. An existing one is looked up by exact path. Either node is
                // then selected.
                if (create)
                {
                    if (!DirectoryInfoExtensions.Exists(folderPath, true))
                    {
                        Directory.CreateDirectory(folderPath);
                        newFolder = new FolderViewModel { Root = Root, FolderName = fileName, FolderPath = folderPath };
                        Folders.Insert(0, newFolder);
                    }
                    else
                    {
                        newFolder = Folders.FirstOrDefault(x => x.FolderPath == folderPath);
                    }
                    if (newFolder != null)
                    {
                        newFolder.IsSelected = true;
                    }
                }
                else
                {
                    newFolder = new FolderViewModel { Root = Root, FolderName = fileName, FolderPath = folderPath };
                    try
                    {
                        var dir = new DirectoryInfo(folderPath);
                        var hasSubDirectories = dir.EnumerateDirectoriesSafe().Any();
                        if (hasSubDirectories)
                        {
                            // The placeholder shares the parent's path and only shows that the
                            // folder has subfolders. If Root is null, the exception is caught and
                            // the folder is added without a placeholder.
                            newFolder.Folders.Add(new FolderViewModel
                            { Root = Root, FolderName = Root.DummyFolderName, FolderPath = folderPath });
                        }
                    }
                    catch (Exception)
                    {
                    }
                    Folders.Add(newFolder);
                }
            }
            catch (Exception)
            {

            }
            // Exceptions are swallowed, so the result may be null, for example when the directory
            // cannot be created.
            return newFolder;
        }

        [LocalizationRequired(false)]
        internal FolderViewModel AddNewSubFolder()
        {
            var folderNamePrefix = SR.FolderPicker_NewFolderPrefix;
            var folderNumber = 0;
            // Tries the prefix, then "prefix 1", "prefix 2" and so on. If the prefix and "prefix
            // 1" already exist, folderNumber ends at 2. A separator is added only when FolderPath
            // does not already end with one.
            while (DirectoryInfoExtensions.Exists(FolderPath + (FolderPath.EndsWith(FileExtensions.Separator, StringComparison.Ordinal) ? string.Empty : FileExtensions.Separator) +
                (folderNumber == 0 ? folderNamePrefix : folderNamePrefix + " " + folderNumber), true))
            {
                folderNumber++;
            }
            folderNamePrefix = (folderNumber == 0 ? folderNamePrefix : folderNamePrefix + " " + folderNumber);
            return AddFolder(
                folderNamePrefix,
                FolderPath + (FolderPath.EndsWith(FileExtensions.Separator, StringComparison.Ordinal) ? string.Empty : FileExtensions.Separator) +
                folderNamePrefix, true);
        }

        internal void StartRename()
        {
            _previousName = FolderName;
        }

        internal void RollbackName()
        {
            // Assigning the saved name moves the directory back if it was renamed. StartRename
            // must have been called first to save that name.
            FolderName = _previousName;
            _previousName = string.Empty;
        }

        [LocalizationRequired(false)]
        private void LoadFolders()
        {
            try
            {
                if (Folders == null)
                {
                    return;
                }
                // The placeholder is removed first. If real children remain after that, they are
                // already loaded and nothing more is done.
                var dummyFolder = Folders.FirstOrDefault(x => x.FolderName == Root.DummyFolderName);
                if (dummyFolder != null)
                {
                    Folders.Remove(dummyFolder);
                }

                if (Folders.Count > 0)
                {
                    return;
                }

                // A name containing a colon is treated as a drive, so "C:" is read as "C:\".
                var folderPath = FolderName.Contains(':') ? FolderName + "\\" : FolderPath;
                var dir = new DirectoryInfo(folderPath);
                var subDirectories = dir.EnumerateDirectoriesSafe();
                Folders.Clear();
                foreach (var directoryInfo in subDirectories)
                {
                    try
                    {
                        if ((directoryInfo.Attributes & FileAttributes.System) != FileAttributes.System
                            && (directoryInfo.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            var fullName = Path.GetFullPath(directoryInfo.FullName);
                            // Dot-prefixed names and paths on the exclusion list are skipped, as
                            // are system and hidden directories above. A failure on one directory
                            // skips only that directory.
                            if (directoryInfo.Name.StartsWith(".")
                                || _excludedFolders.Contains(fullName.ToLowerInvariant()))
                            {
                                continue;
                            }
                            AddFolder(Path.GetFileName(directoryInfo.FullName), fullName);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
