/*
 * Shows a child window that lists project files and hands the first file the user selects to a
 * caller-supplied callback, then closes. ShowDialog builds a new window, sets the view model as
 * its DataContext and stores the callback. The constructor subscribes to the file list's selection
 * changes and to Closed, and the Closed handler removes the selection subscription again.
 */
using Infragistics.Prototypes.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class ProjectHomeSelectRunStartViewModel : Extensions.ViewModelBase
    {
        public ProjectHomeFilesViewModel FilesViewModel { get; set; }
        public string Hint { get; set; }
    }

    public partial class ProjectHomeSelectRunStart : ExtendedChildWindow
    {
        /// <summary>
        /// Overwritten by every ShowDialog call, so it refers to the most recently opened window.
        /// </summary>
        private static ProjectHomeSelectRunStart _Instance;


        private Action<ProjectFileViewModel> _callback;

        public ProjectHomeSelectRunStart()
        {

            this.InitializeComponent();
            Title = SR.SelectRunStart_Title;
            this.HasCloseButton = true;

            ProjectFiles.FilesSelectionChanged += ProjectFilesFilesSelectionChanged;

            Closed += ProjectHomeSelectRunStartClosed;

        }

        public static void ShowDialog(ProjectHomeSelectRunStartViewModel viewModel, Action<ProjectFileViewModel> callback)
        {
            _Instance = new ProjectHomeSelectRunStart() { DataContext = viewModel, _callback = callback };
            _Instance.Show();
        }

        void ProjectFilesFilesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no callback, selections are ignored and the window stays open.
            if (_callback == null) return;

            // Only the first newly added item counts; items that are not ProjectFileViewModel
            // leave the window open.
            if (e.AddedItems.Count == 0) return;
            var item = e.AddedItems[0] as ProjectFileViewModel;
            if (item != null)
            {
                _callback(item);
                // The callback runs before Close, so it sees the window still open.
                Close();
            }
        }

        void ProjectHomeSelectRunStartClosed(object sender, EventArgs e)
        {
            ProjectFiles.FilesSelectionChanged -= ProjectFilesFilesSelectionChanged;
        }
    }
}
