/*
 * Shows a dialog in which picking a project file hands that file to a caller-supplied callback and
 * then closes the dialog. ShowDialog builds a fresh instance, gives it the view model and
 * callback, and shows it. Each selection change in ProjectFiles runs the handler wired in the
 * constructor, and closing the dialog detaches that handler.
 */
using System;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class ProjectHomeSelectRunStartViewModel : ViewModelBase
    {
        public ProjectHomeFilesViewModel FilesViewModel { get; set; }

        public string Hint { get; set; }
    }

    public partial class ProjectHomeSelectRunStart
    {
        /// <summary>
        /// Each ShowDialog call overwrites this with the newest dialog.
        /// </summary>
        private static ProjectHomeSelectRunStart _Instance;
        private Action<ProjectFileViewModel> _callback;

        public ProjectHomeSelectRunStart()
        {
            InitializeComponent();
            Title = SR.SelectRunStart_Title;
            HasCloseButton = true;
            ProjectFiles.FilesSelectionChanged += ProjectFilesFilesSelectionChanged;
            Closed += ProjectHomeSelectRunStartClosed;
        }

        public static void ShowDialog (ProjectHomeSelectRunStartViewModel viewModel, Action<ProjectFileViewModel> callback)
        {
            _Instance = new ProjectHomeSelectRunStart
            {
                DataContext = viewModel,
                _callback = callback
            };
            _Instance.Show();
        }

        private void ProjectFilesFilesSelectionChanged (
            object sender,
            SelectionChangedEventArgs e
            )
        {
            // Without a callback, selections are ignored and the dialog stays open.
            if (_callback == null)
                return;

            if (e.AddedItems.Count == 0)
                return;

            // Only the first added item counts; if it is not a ProjectFileViewModel, nothing
            // happens and the dialog stays open.
            var selectedFile = e.AddedItems[0] as ProjectFileViewModel;
            if (selectedFile != null)
            {
                _callback(selectedFile);
                // Closing raises Closed, which detaches the selection handler.
                Close();
            }
        }

        private void ProjectHomeSelectRunStartClosed (object sender, EventArgs e)
        {
            ProjectFiles.FilesSelectionChanged -= ProjectFilesFilesSelectionChanged;
        }
    }
}
