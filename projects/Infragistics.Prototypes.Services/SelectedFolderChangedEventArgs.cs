/*
 * Carries a folder path, stored as given in RelativeFolder, when the selected folder changes.
 */
using System;

namespace Infragistics.Prototypes.Services
{
    public class SelectedFolderChangedEventArgs : EventArgs
    {
        public SelectedFolderChangedEventArgs(string selectedFolder)
        {
            RelativeFolder = selectedFolder;
        }

        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        public string RelativeFolder { get; private set; }
    }
}
