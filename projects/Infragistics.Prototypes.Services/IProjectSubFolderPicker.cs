using System;
using System.Windows;

namespace Infragistics.Prototypes.Services
{
    public interface IProjectSubFolderPicker
    {
        /// <summary>
        /// Opens at a screen position for a project-relative path. With alignRight (false by
        /// default) the picker's right edge is at the position, so it opens on its left.
        /// </summary>
        void SelectAndOpen(string relativePath, Point position, bool alignRight = false);

        event EventHandler<SelectedFolderChangedEventArgs> SelectedFolderChanged;

        event EventHandler Closed;

        void Unbind();
    }
}
