/*
 * Presents a set of files as a browsable list, backed by a DocumentBrowserViewModel held in
 * DataContext. Each BrowseFiles call unbinds the previous view model and builds and binds a new
 * one filled with one ProjectFileViewModel per file. The select and open commands on those models
 * raise FileOpen. SelectedEntries flattens the selected states into FileEntry values. CurrentFile
 * is kept in a field and also pushed into the view model when one is present. On unload, the view
 * model is unbound and DataContext is cleared.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ProjectHome;

#endregion

namespace Infragistics.Prototypes.Shell.Services
{
    public sealed partial class DocumentBrowser : UserControl, IDocumentBrowser
    {
        #region Private members
        private readonly IShellServices _shellServices;
        private File _currentFile;
        #endregion //Private members

        #region Constructor
        public DocumentBrowser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor stores the shell services and hooks Unloaded.
        /// </summary>
        public DocumentBrowser(IShellServices shellServices)
            : this()
        {
            _shellServices = shellServices;
            Unloaded += OnUnloaded;
        }

        #endregion //Constructor

        #region IDocumentBrowser implementation

        UIElement IDocumentBrowser.Control
        {
            get { return this; }
        }

        public IEnumerable<FileEntry> SelectedEntries
        {
            get
            {
                var dataContext = DataContext as DocumentBrowserViewModel;
                if (dataContext != null)
                {
                    // The query is deferred, so states are read when the caller enumerates. It
                    // walks the states of every searched file, keeps the selected ones and turns
                    // each into a FileEntry of its parent file and state id.
                    return dataContext.ProjectHomeFilesViewModel.SearchedProjectFiles
                                      .SelectMany(fileViewModel => fileViewModel.States)
                                      .Where(state => state.IsSelected)
                                      .Select(state => new FileEntry(state.ParentFile, state.StateId));
                }

                // Empty while no view model is in place.
                return new FileEntry[] {};
            }
        }

        public PanelId PanelId { get; set; }

        #endregion //IDocumentBrowser implementation

        #region Public properties

        public string OpenDetailText { get; set; }

        public File CurrentFile
        {
            get
            {
                // While a view model is present, its value wins over the stored field.
                var dataContext = DataContext as DocumentBrowserViewModel;
                if (dataContext != null)
                {
                    return dataContext.CurrentFile;
                }

                return _currentFile;
            }
            set
            {
                // The change check uses the field, and the value reaches the view model only when
                // a view model is present.
                if (_currentFile != value)
                {
                    _currentFile = value;

                    var dataContext = DataContext as DocumentBrowserViewModel;
                    if (dataContext != null)
                    {
                        dataContext.CurrentFile = value;
                    }
                }
            }
        }

        #endregion //Public properties

        #region MultipleSelection props
        public bool IsMultipleSelection
        {
            // Any mode other than Single counts as multiple, but setting true always chooses
            // Extended.
            get { return ProjectFiles.SelectionMode != SelectionMode.Single; }

            set { ProjectFiles.SelectionMode = value ? SelectionMode.Extended : SelectionMode.Single; }
        }

        #endregion // End of IsMultipleSelection props
        #region Public methods

        public void BrowseFiles(IEnumerable<File> files, bool canRename)
        {
            var dataContext = DataContext as DocumentBrowserViewModel;
            if (dataContext != null)
            {
                // The old view model is unbound before it is replaced, so its child models are
                // released.
                dataContext.Unbind();
            }

            // The CurrentFile getter still reads the old DataContext here, so the current file
            // carries over to the new view model.
            dataContext = new DocumentBrowserViewModel {CurrentFile = this.CurrentFile};
            dataContext.Bind();
            // ToList materializes every file model, each already bound by CreateFileViewModel,
            // before the results are reset.
            dataContext.ResetResults(files.Select(
                f => CreateFileViewModel(f, canRename))
                .Where(model => model != null).ToList());

            // DataContext is assigned last, so bindings first see a model that is already bound
            // and filled.
            DataContext = dataContext;
        }

        #endregion //Public methods

        #region Private methods
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            var dataContext = DataContext as DocumentBrowserViewModel;
            if (dataContext != null)
            {
                dataContext.Unbind();
            }

            DataContext = null;
        }

        private ProjectFileViewModel CreateFileViewModel(File file, bool canRename)
        {
            // Both commands point at OnStateOpened, so selecting a state or opening it raises the
            // same FileOpen event.
            var model = new ProjectFileViewModel(
                file,
                _shellServices.ActiveProject,
                _shellServices)
                {
                    IsRenamable = canRename,
                    SelectStateCommand =
                        new DelegateCommand<FileSelectionViewModel>(OnStateOpened),
                    OpenStateCommand =
                        new DelegateCommand<FileSelectionViewModel>(OnStateOpened),
                    OpenDetailText = OpenDetailText,
                    PanelId = this.PanelId,
                };

            if (!String.IsNullOrEmpty(OpenDetailText))
            {
                model.OpenDetailText = OpenDetailText;
            }

            // Bound before it is returned, so the caller receives a live model.
            model.Bind();
            return model;
        }

        private void OnStateOpened(FileSelectionViewModel state)
        {
            // Does nothing when there are no subscribers or the state is null.
            if (FileOpen != null && state != null)
            {
                FileOpen(this, new FileOpenEventArgs(new FileEntry(state.File, state.Parameter)));
            }
        }
        #endregion //Private methods
        
        #region Event Handlers
        public event EventHandler<FileOpenEventArgs> FileOpen;
        #endregion //Event Handlers        
        
    }
}
