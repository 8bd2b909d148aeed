/*
 * Shows a dialog listing a project's unsaved documents and lets the user pick a folder per item,
 * then save, discard or cancel. The static Show chooses a default folder and builds a project tree
 * view model and an UnsavedDocumentsViewModel. It attaches the view model through the ViewModel
 * setter, which binds it and subscribes to its events, and keeps the window in the shared
 * OpenInstances list until the view model raises Done. A folder picked in the ProjectTree popup
 * flows into the clicked item's RelativePath. Focus is steered by ArrangeOverride, OnOpened,
 * FixFocus and FocusFirstDesign, falling back to DummyTextBox when nothing editable should take
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    public partial class UnsavedDocumentsWindow
    {
        #region Fields

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(UnsavedDocumentsWindow));
        /// <summary>
        /// Static and created lazily by OpenInstances. It holds each window shown by Show until its
        /// Done handler removes it, and OnDismiss uses it to pick which dialog to focus next.
        /// </summary>
        private static Collection<UnsavedDocumentsWindow> _OpenInstances;
        private UnsavedDocumentsViewModel _unsavedDocumentsViewModel;
        /// <summary>
        /// Item whose change-folder link was clicked last. OnSelectedDocumentFolderChanged writes
        /// the picked path into it, so it has to be set before the tree raises
        /// SelectedFolderChanged.
        /// </summary>
        private UnsavedDocumentItemViewModel _selectedDocument;

        #endregion

        #region Constructor

        /// <summary>
        /// Wires the popup tree events once per window. AppConfig.IsFree decides whether the item
        /// list or the device list is visible, and OnDesignTextBoxGotFocus uses the same flag to
        /// choose which scroll viewer to scroll.
        /// </summary>
        public UnsavedDocumentsWindow()
        {
            InitializeComponent();
            ProjectTreeDismissibleContent.Dismiss += this.OnProjectTreeDismissed;
            this.ProjectTreePopup.Closed += this.OnProjectTreePopupClosed;
            this.ProjectTree.SelectedFolderChanged += this.OnSelectedDocumentFolderChanged;

            if (AppConfig.IsFree)
            {
                this.UnsavedItemsContainer.Visibility = Visibility.Visible;
                this.UnsavedDevicesContainer.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.UnsavedItemsContainer.Visibility = Visibility.Collapsed;
                this.UnsavedDevicesContainer.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Creates the shared list on first read, so callers never see null.
        /// </summary>
        public static Collection<UnsavedDocumentsWindow> OpenInstances
        {
            get { return _OpenInstances ?? (_OpenInstances = new Collection<UnsavedDocumentsWindow>()); }
        }

        /// <summary>
        /// Set by Show before the view model exists and passed to it as the starting folder.
        /// </summary>
        public string DefaultFolder { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        internal UnsavedDocumentsViewModel ViewModel
        {
            get
            {
                return this._unsavedDocumentsViewModel;
            }
            // The value must not be null because Bind is called on it directly. Bind runs and the
            // handlers attach before DataContext is set, so bindings see a model that is already
            // bound.
            set
            {
                this._unsavedDocumentsViewModel = value;

                this._unsavedDocumentsViewModel.Bind();
                this._unsavedDocumentsViewModel.PropertyChanged += this.OnViewModelPropertyChanged;
                this._unsavedDocumentsViewModel.FolderPickerDone += this.OnFolderPickerDone;

                this.DataContext = this._unsavedDocumentsViewModel;
            }
        }

        /// <summary>
        /// Closes the current.
        /// </summary>
        public void CloseCurrent()
        {
            // Cancels through the view model, then detaches the property-changed handler so a
            // closed window no longer reacts to Folder changes.
            this.ViewModel.Cancel();
            this.ViewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
        }

        /// <summary>
        /// Shows the specified shell services.
        /// </summary>
        /// <param name="shellServices">The shell services.</param>
        /// <param name="thumbnailServices">The thumbnail services.</param>
        /// <param name="documentPrefixResolver">The document prefix resolver.</param>
        /// <param name="project">The project.</param>
        /// <param name="unsavedItems">The unsaved items.</param>
        /// <param name="allProjectOpenItems">All project open items.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="invokedFromCloseAction">if set to <c>true</c> [invoked from close action].</param>
        /// <param name="closingEnvironment">if set to <c>true</c> [closing environment].</param>
        /// <param name="invokedFromSaveAsAction">if set to <c>true</c> [invoked from save as action].</param>
        [LocalizationRequired(false)]
        public static void Show(IShellServices shellServices, IThumbnailServices thumbnailServices, Func<DocumentType, string> documentPrefixResolver, Project project, IEnumerable<OpenItem> unsavedItems, IEnumerable<OpenItem> allProjectOpenItems, Action<UnsavedDocumentsResultEventArgs> callback, bool invokedFromCloseAction, bool closingEnvironment, bool invokedFromSaveAsAction)
        {
            // Chooses a default folder and returns early when an existing project has nothing
            // unsaved. Otherwise it builds the tree and dialog view models, shows the window and
            // registers it in OpenInstances.
            UnsavedDocumentsWindow widget;

            // For local read-write repositories the default is a Projects folder under the
            // settings path, created when missing; a settings path S gives S + separator +
            // Projects. Every other repository type uses a fixed C:\Temp.
            if (AppConfig.RepositoryServicesType == RepositoryServicesType.LocalReadWrite)
            {
                widget = new UnsavedDocumentsWindow { DefaultFolder = AppConfig.ApplicationSettingsPath + FileExtensions.Separator + "Projects" };
                if (!widget.DefaultFolder.Exists(true))
                {
                    System.IO.Directory.CreateDirectory(widget.DefaultFolder);
                }
            }
            else
            {
                widget = new UnsavedDocumentsWindow { DefaultFolder = "C:\\Temp" };
            }

            // A new project always reaches the dialog, even with no items. For an existing
            // project, a null or empty list returns here, so no window is shown and callback is
            // not called.
            if (!project.IsNew)
            {
                if (unsavedItems == null || !unsavedItems.Any())
                {
                    return;
                }
            }

            // The tree works on its own Project from BuildProjectForTreeViewModel. For a saved
            // project this call blocks until the reopened project arrives.
            var tempProject = BuildProjectForTreeViewModel(shellServices, project);

            // The same tree view model becomes ProjectTree's DataContext, is passed to the dialog
            // view model, and is unbound in the Done handler.
            var projectTreeViewModel = new ProjectTreeViewModel(
                tempProject,
                shellServices,
                setFolderSelectionPerFolder: true,
                onlyThoseSelectableFolders: false);

            widget.ViewModel = new UnsavedDocumentsViewModel(
                shellServices,
                thumbnailServices,
                documentPrefixResolver,
                project,
                unsavedItems,
                allProjectOpenItems,
                widget.DefaultFolder,
                projectTreeViewModel,
                invokedFromCloseAction,
                closingEnvironment,
                invokedFromSaveAsAction);

            // Teardown runs once because the captured widget is set to null at the end, so a later
            // Done does nothing. The handler unbinds both view models, sets DialogResult, detaches
            // the tree, hands the result to callback, and then removes the window from
            // OpenInstances.
            widget.ViewModel.Done += (sender, e) =>
            {
                if (widget != null)
                {
                    projectTreeViewModel.Unbind();
                    if (widget._unsavedDocumentsViewModel != null)
                    {
                        widget._unsavedDocumentsViewModel.Unbind();
                    }

                    widget.DialogResult = true;
                    widget.ProjectTree.DataContext = null;
                    callback(e);

                    OpenInstances.Remove(widget);
                    widget = null;
                }
            };

            // The tree's DataContext is set before Show, and the window joins OpenInstances only
            // after Show returns.
            widget.ProjectTree.DataContext = projectTreeViewModel;
            widget.Show();
            OpenInstances.Add(widget);
        }

        #endregion

        #region Controls event handlers

        /// <summary>
        /// Called when [change folder].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="routedEventArgs">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        public void OnChangeDocumentFolderClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Only HyperlinkButton senders are handled, and the button's DataContext item becomes
            // the target of the next folder pick. The popup opens at the link's position in
            // LayoutRoot shifted 50 right and 15 down, so a link at (100, 200) places it at (150,
            // 215).
            var widget = sender as HyperlinkButton;
            if (widget != null)
            {
                this._selectedDocument = widget.DataContext as UnsavedDocumentItemViewModel;
                var positionOfEditFolderWithinChildWindow = widget.GetCoordinates(this.LayoutRoot);

                this.ProjectTreePopup.HorizontalOffset = positionOfEditFolderWithinChildWindow.X + 50;
                this.ProjectTreePopup.VerticalOffset = positionOfEditFolderWithinChildWindow.Y + 15;

                this.ProjectTreePopup.IsOpen = true;
            }
        }

        /// <summary>
        /// Handles the Click event of the OnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        internal void OnCancel(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Cancel();
        }

        /// <summary>
        /// Handles the Click event of the OnDiscardAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        internal void OnDiscardAll(object sender, RoutedEventArgs e)
        {
            this.ViewModel.DiscardAll();
        }

        /// <summary>
        /// Handles the Click event of the OnSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        internal void OnSave(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Save();
        }

        #endregion

        #region Overriden members
        /// <summary>
        /// Provides the behavior for the Arrange pass of Silverlight layout. Classes can override this method to define their own Arrange pass behavior.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Runs on every arrange pass. If focus is nowhere, is on DummyTextBox or sits outside
            // this window's visual tree, FixFocus queues a correction; the arrange itself is
            // unchanged.
            var focused = FocusManager.GetFocusedElement() as UIElement;
            if (focused == null || focused == this.DummyTextBox || !this.IsVisualParent(focused))
            {
                this.FixFocus();
            }

            return base.ArrangeOverride(finalSize);
        }

        protected override void OnDismiss(DismissEventArgs e)
        {
            // Cancels and detaches first, then hands focus to the first window still listed.
            // FirstOrDefault yields null on an empty list, in which case nothing is focused.
            this.CloseCurrent();

            // After closing, focus the first window in the queue
            var firstWindow = UnsavedDocumentsWindow.OpenInstances.FirstOrDefault();
            if (firstWindow != null)
            {
                firstWindow.Focus();
            }
        }

        protected override void OnOpened()
        {
            // Deferred through the dispatcher so the search runs after the current layout work.
            // New projects skip this and leave focus to FixFocus.
            this.Dispatcher.BeginInvoke(() =>
            {
                if (!ViewModel.Project.IsNew)
                {
                    this.FocusFirstDesign();
                }
            });
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter saves only when CanSave is true and is never passed to the base handler; every
            // other key goes to the base.
            if (e.Key == Key.Enter)
            {
                if (this.ViewModel.CanSave)
                {
                    this.ViewModel.Save();
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
        #endregion

        #region Methods

        private void FocusFirstDesign()
        {
            // Takes the first TextBox in the visual tree other than DummyTextBox and does nothing
            // when none exists.
            var child = this.FindVisualChildrenByType<TextBox>().FirstOrDefault(x => x != this.DummyTextBox);
            if (child != null)
            {
                child.Focus();
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Folder change reacts: DummyTextBox leaves the tab order, and focus moves to
            // the first text box on the next dispatcher turn.
            if (e.PropertyName == "Folder")
            {
                this.DummyTextBox.IsTabStop = false;

                this.Dispatcher.BeginInvoke(this.FocusFirstDesign);
            }
        }

        /// <summary>
        /// Loose-file projects are returned unchanged. A new project is copied into a fresh project
        /// of the current major version, which gets the first file of a clone of the project file's
        /// parent folder and the original name. An existing project is reopened from its file with
        /// no cache, and the original is returned if that open fails.
        /// </summary>
        private static Project BuildProjectForTreeViewModel(IShellServices shellServices, Project originalProject)
        {
            var project = originalProject;
            if (!originalProject.IsForLooseFiles)
            {
                if (originalProject.IsNew)
                {
                    project = Project.CreateProject(Features.GetMajorVersion());
                    // Works on a clone of the parent folder rather than the live one; Files[0]
                    // requires the folder to hold at least one file.
                    var folder = (originalProject.ProjectFile.Parent as Folder).Clone();
                    var fileSrc = folder.Files[0];
                    File.SetSource(project, fileSrc);
                    project.Name = originalProject.Name;
                }
                else
                {
                    // Blocks until the Open callback sets the event, so Show does not go on until
                    // the project has loaded or the load has failed.
                    using (var waitHandler = new System.Threading.ManualResetEvent(initialState: false))
                    {
                        var projectFile = originalProject.ProjectFile;
                        // Opens a new File built from the existing file's root folder, name
                        // without extension and extension.
                        shellServices.Open(
                            File.Create(projectFile.RootFolder.FullName, projectFile.NameWithoutExtension,
                                        projectFile.Extension),
                            RepositoryOptions.NoCache,
                            x =>
                                {
                                    if (x.Succeeded)
                                    {
                                        project = x.Data as Project;
                                    }

                                    waitHandler.Set();
                                });

                        waitHandler.WaitOne();
                    }
                }
            }

            return project;
        }

        private void CloseProjectTreePopup()
        {
            // Closing the popup confirms the tree's current selection, and the IsOpen check stops
            // a second call from confirming twice.
            if (this.ProjectTreePopup.IsOpen)
            {
                this.ProjectTreePopup.IsOpen = false;
                this.ProjectTree.ConfirmSelection();
            }
        }

        private void OnProjectTreeDismissed(object sender, DismissEventArgs e)
        {
            this.CloseProjectTreePopup();
        }

        private void OnProjectTreePopupClosed(object sender, EventArgs e)
        {
        }

        private void OnSelectedDocumentFolderChanged(object sender, ProjectTreeResultEventArgs e)
        {
            // Relies on OnChangeDocumentFolderClick having set _selectedDocument; the popup is
            // then closed, which confirms the tree selection.
            this._selectedDocument.RelativePath = e.RelativePath;
            this.CloseProjectTreePopup();
        }

        private void OnDesignTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // Selects all the text, runs the item's MouseEnterCommand with the box as parameter,
            // and scrolls the box into view in whichever list the constructor made visible.
            var widget = sender as TextBox;
            if (widget != null)
            {
                widget.SelectAll();

                var viewModel = widget.DataContext as UnsavedDocumentItemViewModel;
                if (viewModel != null)
                {
                    viewModel.MouseEnterCommand.Execute(widget);
                }

                if (AppConfig.IsFree)
                {
                    this.UnsavedItemsScrollViewer.ScrollIntoView(widget);
                }
                else
                {
                    this.UnsavedDevicesScrollViewer.ScrollIntoView(widget);
                }
            }
        }

        private void FixFocus()
        {
            // Deferred to the dispatcher. DummyTextBox takes focus when a new project has no
            // folder yet or every item is disabled, and All is also true for an empty list.
            // Otherwise DummyTextBox leaves the tab order and the first text box gets focus.
            this.Dispatcher.BeginInvoke(
                () =>
                    {
                        if ((ViewModel.Project.IsNew && !ViewModel.IsFolderSet) || ViewModel.UnsavedItems.All(x => !x.IsEnabled))
                        {
                            this.DummyTextBox.IsTabStop = true;
                            this.DummyTextBox.Focus();
                        }
                        else
                        {
                            this.DummyTextBox.IsTabStop = false;
                            this.FocusFirstDesign();
                        }
                    });
        }

        private void OnFolderPickerDone(object sender, EventArgs e)
        {
            // After the folder picker finishes, focus is recomputed against the new IsFolderSet
            // and item states.
            this.FixFocus();
        }

        #endregion
    }
}
