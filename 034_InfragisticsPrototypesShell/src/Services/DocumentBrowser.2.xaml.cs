/*
 * Shows a set of files and their states so the user can pick one, and reports the pick through the
 * FileOpen event. BrowseFiles swaps in a new, bound DocumentBrowserViewModel built from the given
 * files. Each file is wrapped in a ProjectFileViewModel whose select and open commands both go to
 * OnStateOpened. SelectedEntries reads the selected states back from whatever view model is
 * current. Unloading unbinds that view model and clears the data context.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Shell.Services
{
    /// <summary>
    /// Interaction logic for DocumentBrowser.xaml
    /// </summary>
    public sealed partial class DocumentBrowser : IDocumentBrowser
    {
        private readonly IShellServices _shellServices;

        /// <summary>
        /// Only loads the XAML: it leaves _shellServices unset, which CreateFileViewModel reads,
        /// and it does not hook Unloaded.
        /// </summary>
        public DocumentBrowser()
        {
            InitializeComponent();
        }

        public DocumentBrowser(IShellServices shellServices)
            : this()
        {
            this._shellServices = shellServices;
            // The Unloaded handler is what unbinds the current view model when the control leaves
            // the tree.
            this.Unloaded += this.OnUnloaded;
        }

        UIElement IDocumentBrowser.Control
        {
            get { return this; }
        }

        public event EventHandler<FileOpenEventArgs> FileOpen;

        public System.Collections.Generic.IEnumerable<FileEntry> SelectedEntries
        {
            get
            {
                // The query is lazy, so it reflects the selection at the moment it is enumerated.
                // It covers every state of each searched file plus that file's home state, so a
                // file with one selected state and a selected home state yields two entries.
                var viewModel = this.DataContext as DocumentBrowserViewModel;
                if (viewModel != null)
                {
                    return viewModel.ProjectHomeFilesViewModel.SearchedProjectFiles
                        .SelectMany(fileViewModel => fileViewModel.States.Concat(fileViewModel.HomeState))
                        .Where(state => state.IsSelected)
                        .Select(state => new FileEntry(state.ParentFile, state.StateId));
                }
                // With no DocumentBrowserViewModel as data context, callers get an empty sequence
                // rather than null.
                return new FileEntry[0];
            }
        }

        public bool IsMultipleSelection
        {
            // Any mode other than Single counts as multiple, including Multiple; the setter,
            // though, only ever writes Extended or Single.
            get { return this.ProjectFiles.SelectionMode != SelectionMode.Single; }
            set
            {
                this.ProjectFiles.SelectionMode = value
                    ? SelectionMode.Extended
                    : SelectionMode.Single;
            }
        }

        public void BrowseFiles(System.Collections.Generic.IEnumerable<File> files, bool canRename)
        {
            DocumentBrowserViewModel viewModel = this.DataContext as DocumentBrowserViewModel;
            
            if (viewModel != null)
            {
                // The previous view model is unbound before it is replaced, releasing whatever
                // bindings it set up.
                viewModel.Unbind();
            }

            viewModel = new DocumentBrowserViewModel();

            viewModel.Bind();

            // ToList builds all file view models now, so each one is created and bound once rather
            // than on every enumeration.
            viewModel.ResetResults(
                files.Select(f => this.CreateFileViewModel(f, canRename))
                    .Where(model => model != null)
                    .ToList());

            // The data context is assigned last, so the view only ever sees a model that already
            // holds its results.
            this.DataContext = viewModel;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as DocumentBrowserViewModel;

            if (viewModel != null)
            {
                viewModel.Unbind();
            }

            this.DataContext = null;
        }

        private ProjectFileViewModel CreateFileViewModel(File file, bool canRename)
        {
            // Select and open share one handler, so merely selecting a state raises FileOpen just
            // as opening it does.
            ProjectFileViewModel fileViewModel = new ProjectFileViewModel(file,
                                                                          this._shellServices.ActiveProject,
                                                                          this._shellServices,
                                                                          showNameWithoutExtOnBinding: false,
                                                                          useTopFileStateAsDefault: true)
                                                     {
                                                         IsRenamable = canRename,
                                                         SelectStateCommand = new DelegateCommand<ProjectFileStateViewModel>(this.OnStateOpened),
                                                         OpenStateCommand = new DelegateCommand<ProjectFileStateViewModel>(this.OnStateOpened)
                                                     };

            fileViewModel.Bind();

            return fileViewModel;
        }

        private void OnStateOpened(ProjectFileStateViewModel state)
        {
            // Nothing is raised when there are no subscribers or the command passed a null state.
            if (this.FileOpen != null && state != null)
            {
                this.FileOpen(this, new FileOpenEventArgs(new FileEntry(state.ParentFile, state.StateId)));
            }
        }
    }
}
