using System;
using System.Windows;

namespace Infragistics.Prototypes.Services
{
    public interface IProjectSubFolderPicker
    {
        /// <summary>
        /// Opens at a screen position for a project-relative path. renderOnLeft defaults to false.
        /// </summary>
        void SelectAndOpen(string relativePath, Point position, bool renderOnLeft = false);

        event EventHandler<SelectedFolderChangedEventArgs> SelectedFolderChanged;

        event EventHandler Closed;

        void Unbind();
    }
}
