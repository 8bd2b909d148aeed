/*
 * Derives the folder picker's root paths from the documents and desktop special folders and the
 * platform. It also shortens missing paths to an existing ancestor and maps any path to one of the
 * four roots. It builds root view models and copies folder subtrees that fall under a root;
 * FolderPickerRootViewModel and FolderPickerMacDialog use these to build and navigate the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.Controls
{
    public static class FolderPickerHelper
    {
        #region properties

        [LocalizationRequired(false)]
        public static string Separator
        {
            get
            {
                return FileExtensions.Separator;
            }
        }

        /// <summary>
        /// The name of the current user, taken from the last part of the user folder.
        /// </summary>
        public static string User
        {
            get
            {
                string userFolder = UserFolder;
                // Takes the text after the last separator; for example, with a separator of / and
                // a user folder of /Users/name, the index is 6 and Substring(7, 4) returns name.
                int index = userFolder.LastIndexOf(Separator, StringComparison.Ordinal);
                return userFolder.Substring(index + 1, userFolder.Length - index - 1);
            }
        }

        /// <summary>
        /// The parent folder of the documents folder.
        /// </summary>
        public static string UserFolder
        {
            get
            {
                string documentsFolder = DocumentsFolder;
                // Removes the last segment of the documents path; for example,
                // /Users/name/Documents gives /Users/name.
                return documentsFolder.Substring(0, documentsFolder.LastIndexOf(Separator, StringComparison.Ordinal));
            }
        }

        public static string DocumentsFolder
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
        }

        public static string DesktopFolder
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
        }

        [LocalizationRequired(false)]
        public static string ComputerFolder
        {
            get
            {
                // The computer root is C: on Windows and / on Mac.
                return !EnvironmentHelper.IsMac ? "C:" : "/";
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Walks up from the specified folder until an existing folder is found.
        /// </summary>
        /// <param name="initialFolder"></param>
        /// <returns></returns>
        internal static string GetVerifiedFolder(string initialFolder)
        {
            try
            {
                // Each pass removes the last separator and what follows it, until an existing path
                // remains. For example, if only /a exists, /a/b/c becomes /a/b and then /a.
                while (!initialFolder.Exists(true) && !string.IsNullOrEmpty(initialFolder))
                {
                    initialFolder = initialFolder.Substring(0, initialFolder.LastIndexOf(Separator, StringComparison.Ordinal));
                }
                // A path with no separator left makes LastIndexOf return -1 and Substring throw,
                // which ends in the empty string below.
                return initialFolder;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        internal static FolderPickerRootViewModel CreateRootViewModel(string folder)
        {
            FolderPickerRootViewModel viewModel = new FolderPickerRootViewModel();
            // InitRootFolder expands only the path down to this folder, not the whole drive.
            viewModel.InitRootFolder(folder);
            return viewModel;
        }

        /// <summary>
        /// Adds to the target the first folders below the source folders whose path contains the root path.
        /// </summary>
        internal static void FilterFolders(string rootPath, ObservableCollection<FolderViewModel> targetFolders, IEnumerable<FolderViewModel> sourceFolders)
        {
            foreach (FolderViewModel folder in sourceFolders)
            {
                // A substring match copies that folder into the target and ignores its children.
                // Otherwise the search moves down into its subfolders, so each branch contributes
                // at most one folder, the highest match.
                if (folder.FolderPath.Contains(rootPath))
                {
                    targetFolders.Add(new FolderViewModel(rootPath, folder));
                }
                else
                {
                    FilterFolders(rootPath, targetFolders, folder.Folders);
                }
            }
        }

        internal static string GetRootFolder(string initialFolder)
        {
            // Contains is a substring test, not a prefix test. Documents is checked before the
            // user folder because the user folder is the documents path minus its last segment.
            if (initialFolder.Contains(DocumentsFolder))
            {
                return DocumentsFolder;
            }
            if (initialFolder.Contains(DesktopFolder))
            {
                return DesktopFolder;
            }
            if (initialFolder.Contains(UserFolder))
            {
                return UserFolder;
            }

            // Any path outside the three named folders maps to the computer root.
            return ComputerFolder;
        }

        #endregion
    }
}
