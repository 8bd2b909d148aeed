using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Extensions.Native;

namespace Infragistics.Prototypes.Shell.Controls
{
    /// <summary>
    /// Tree model for one picker root. It builds only the chain of folders down to the selected
    /// path instead of the whole drive.
    /// </summary>
    public class FolderPickerRootViewModel : ViewModelBase
    {
        #region members

        string _selectedFolderPath;
        bool _expanding;
        bool _init;

        #endregion
        #region ctor
        
        [LocalizationRequired(false)]
        public FolderPickerRootViewModel()
        {
            Folders = new ObservableCollection<FolderViewModel>();
            // A GUID suffix makes the dummy name unlikely to clash with a real folder name.
            DummyFolderName = "dummy" + Guid.NewGuid();
        }

        #endregion

        #region properties

        /// <summary>
        /// Currently one of the four root folders we support, i.e C:/ or /User/{blank}/Documents/.  
        ///
        /// For viewing a sub-folder in the tree it will be the sub-folder full path.
        /// </summary>
        public string SelectedFolderPath
        {
            get
            {
                return _selectedFolderPath;
            }
            set
            {
                // Resolved to an existing ancestor first. An empty result is ignored, and no
                // change is raised.
                value = FolderPickerHelper.GetVerifiedFolder(value);

                // Dont allow empty strings or null to be set.
                if (!string.IsNullOrEmpty(value))
                {
                    _selectedFolderPath = value;
                    if (!_init)
                    {
                        // No expansion during InitRootFolder, which builds its own collection.
                        Expand(_selectedFolderPath, Folders);
                    }

                    RaisePropertyChanged("SelectedFolderPath");
                }
            }
        }

        /// <summary>
        /// Contains all nodes in the tree.
        /// </summary>
        public ObservableCollection<FolderViewModel> Folders { get; private set; }

        /// <summary>
        /// Used for determining s selected node when a context menu is used over one of the nodes and as a target for creating a new folder from the files dialog.
        /// </summary>
        public FolderViewModel CurrentFolderViewModel { get; set; }

        /// <summary>
        /// Pass this into the editing template to distinguish between real folders and a fake one we have added to show the editable text box.
        /// </summary>
        internal string DummyFolderName { get; set; }
        #endregion
        #region methods

        /// <summary>
        /// Initializes the root objects for the specified root folder.  As we don't have to navigate up in the tree we only want to create the corresponding folders for the initial folder.
        ///
        /// This is done so we don't have a potentially giant tree of all the folders on the drive we are looking at.
        /// </summary>
        /// <param name="folder"></param>
        public void InitRootFolder(string folder)
        {
            // _init makes Expand create missing folders instead of falling back to the first root.
            _init = true;
            // Need to use this as our base to traverse down the tree so we have a base to reference.
            ObservableCollection<FolderViewModel> initalFolders = new ObservableCollection<FolderViewModel>();
            // Built into a scratch collection. FilterFolders then copies from where the root path
            // matches, which drops the ancestors above the root.
            Expand(folder, initalFolders);
            // Clear any existing folders
            Folders.Clear();
            // Refresh the tree with the folders passed into the tree.
            FolderPickerHelper.FilterFolders(folder, Folders, initalFolders);
            _init = false;
        }

        void Expand(string selectedFolder, ObservableCollection<FolderViewModel> rootFolders)
        {
            // Guards against re-entry if expansion triggers another expand.
            if (!_expanding)
            {
                try
                {
                    _expanding = true;
                    FolderViewModel result = Expand(rootFolders, rootFolders, selectedFolder);
                    // If nothing is returned, the null dereference lands in the empty catch, so
                    // the selection silently stays as it was.
                    result.IsSelected = true;
                }
                catch (Exception)
                {


                }
                finally
                {
                    _expanding = false;
                }

            }
        }

        [LocalizationRequired(false)]
        FolderViewModel Expand(ObservableCollection<FolderViewModel> rootFolders, IEnumerable<FolderViewModel> childFolders, string path)
        {
            // If we dont need to expand anymore just return null.  Once all expansions are complete we want the root and all child collections to be exposed.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string currentFolderName = path;

            // base case we want to expand to.
            // If we have a forward or backslash, we want to expand as much as we can.
            if (path.Contains('/') || path.Contains('\\'))
            {
                // Consumes one segment per call. For /Users/ann this gives "" and "Users/ann", and
                // the empty segment becomes "/" on Mac.
                int index = path.IndexOfAny(new[] { '/', '\\' });
                currentFolderName = path.Substring(0, index);
                path = path.Substring(index + 1);
                // Need this for expanding to {blank)/User/{blank}/, and need to return /
                if (string.IsNullOrEmpty(currentFolderName) && EnvironmentHelper.IsMac)
                {
                    currentFolderName = "/";
                }
            }
            else  // We didn't contain a separator, need to cancel looping because we are done.
            {
                path = null;
            }

            // Get our next folder
            IEnumerable<FolderViewModel> folders = childFolders.Where(folder => folder.FolderName == currentFolderName);
            // Where never returns null, so this test always passes.
            if (folders != null)
            {
                var period = folders.FirstOrDefault();
                if (period == null)
                {
                    // This can happen if we need to initialize our root folders with what exists in the current path.
                    if (_init)
                    {
                        period = new FolderViewModel()
                                    {
                                        Root = this,
                                        FolderName = currentFolderName,
                                        FolderPath = currentFolderName
                                    };
                        rootFolders.Add(period);
                    }
                    else // Set the root we want to expand and unwind the recursion.
                    {
                        // Outside init, an unknown segment restarts from the first root, which
                        // skips the folders above it; an unknown last segment ends the descent, so
                        // expansion stops at the deepest folder found.
                        if (string.IsNullOrEmpty(path) && childFolders != rootFolders)
                        {
                            return null;
                        }
                        period = rootFolders.FirstOrDefault();
                    }
                }
                // Expand whatever we got
                period.IsExpanded = true;

                // Recursively call the rest of the path.
                FolderViewModel result = Expand(rootFolders, period.Folders, path);
                if (result != null)
                {
                    return result;
                }
                // Returns the deepest folder reached, which becomes the selection.
                return period;
            }
            return null;
        }
        #endregion

    }
}
