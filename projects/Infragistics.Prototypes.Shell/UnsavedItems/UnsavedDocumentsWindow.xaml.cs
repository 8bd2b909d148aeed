/*
 * Code-behind for a dialog that lists unsaved documents and lets the user save, discard or cancel.
 * The static Show picks a default folder, loads a copy of the project for a folder tree, builds
 * and binds the view model, then shows the window and records it in the shared OpenInstances list.
 * When the view model raises Done, the caller's callback gets the results plus a continuation; a
 * non-canceled SaveResult unbinds everything and closes the window. A popup project tree lets the
 * user move one document to another folder, and tree selection or rename writes the chosen
 * relative path back to that document through the dispatcher. Keyboard focus is steered, after
 * queued dispatcher work, toward the first enabled text box or a hidden DummyTextBox.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    public partial class UnsavedDocumentsWindow
    {
        private static readonly ILog _Log = LogFactory.GetLogger( typeof( UnsavedDocumentsWindow ) );
        /// <summary>
        /// Shared by all instances and created on first access; Show adds each shown window, and a
        /// window is removed only when a save completes without being canceled.
        /// </summary>
        private static Collection<UnsavedDocumentsWindow> _OpenInstances;
        UnsavedDocumentsViewModel _unsavedDocumentsViewModel;
        /// <summary>
        /// Set when a folder link is clicked; the tree selection and rename handlers write into it,
        /// so they rely on a link having been clicked first.
        /// </summary>
        private UnsavedDocumentItemViewModel _selectedDocument;

        public UnsavedDocumentsWindow()
        {
            InitializeComponent();
            // The popup and tree handlers are wired once here; ViewModel wires the view model
            // handlers later.
            ProjectTreeDismissibleContent.Dismiss += OnProjectTreeDismissed;
            ProjectTreePopup.Closed += OnProjectTreePopupClosed;
            ProjectTree.TreeNodesSelectionChanged += OnSelectedDocumentFolderChanged;

            // Free configurations show the flat item list and all others show the per-device list;
            // OnDesignTextBoxGotFocus scrolls whichever one this choice made visible.
            if (AppConfig.IsFree)
            {
                UnsavedItemsContainer.Visibility = Visibility.Visible;
                UnsavedDevicesContainer.Visibility = Visibility.Collapsed;
            }
            else
            {
                UnsavedItemsContainer.Visibility = Visibility.Collapsed;
                UnsavedDevicesContainer.Visibility = Visibility.Visible;
            }
            // Escape may dismiss the dialog until a save starts; OnSave turns this off, and both
            // the save continuation and NotDone turn it back on.
            IsDismissOnEscapeEnabled = true;
        }

        public static Collection<UnsavedDocumentsWindow> OpenInstances
        {
            get { return _OpenInstances ?? ( _OpenInstances = new Collection<UnsavedDocumentsWindow>() ); }
        }

        public string DefaultFolder { get; set; }
        public bool IsDismissOnEscapeEnabled { get; set; }
        /// <summary>
        /// Bind runs before the handlers are attached and before DataContext is set. CloseCurrent
        /// later detaches PropertyChanged and RenameEnded, while FolderPickerDone stays attached.
        /// </summary>
        internal UnsavedDocumentsViewModel ViewModel
        {
            get { return _unsavedDocumentsViewModel; }
            set
            {
                _unsavedDocumentsViewModel = value;
                _unsavedDocumentsViewModel.Bind();
                _unsavedDocumentsViewModel.PropertyChanged += OnViewModelPropertyChanged;
                _unsavedDocumentsViewModel.FolderPickerDone += OnFolderPickerDone;
                _unsavedDocumentsViewModel.ProjectTreeViewModel.RenameEnded += ProjectTreeViewModelRenameEnded;
                DataContext = _unsavedDocumentsViewModel;
            }
        }

        /// <summary>
        /// Called from OnDismiss only when the project tree popup is closed; cancelling goes
        /// through the view model, which decides what happens next.
        /// </summary>
        public void CloseCurrent()
        {
            ViewModel.Cancel();
            ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            ViewModel.ProjectTreeViewModel.RenameEnded -= ProjectTreeViewModelRenameEnded;
        }

        /// <summary>
        /// Entry point: builds the window and view model and wires the caller's callback. An
        /// existing project with no unsaved items returns before anything is shown, and for an
        /// existing project the tree model is loaded synchronously, so this call blocks until the
        /// repository answers.
        /// </summary>
        [LocalizationRequired(false)]
        public static void Show(IShellServices shellServices, IFolderPickerDialog folderPickerDialog,
                                IThumbnailServices thumbnailServices,
                                System.Func<Model.DocumentType, string> documentPrefixResolver, Project project,
                                System.Collections.Generic.IEnumerable<Model.Ide.OpenItem> unsavedItems,
                                System.Collections.Generic.IEnumerable<Model.Ide.OpenItem> allProjectOpenItems,
                                System.Action<UnsavedDocumentsResultEventArgs, System.Action<SaveResult>> callback,
                                bool invokedFromCloseAction,
                                bool closingEnvironment, bool invokedFromSaveAsAction )
        {
            UnsavedDocumentsWindow unsavedDocumentsWindow;
            // A local read-write repository (the file system App sets) uses a folder under the
            // application settings path, created here if missing; every other repository type gets a fixed path.
            if (AppConfig.RepositoryServicesType == RepositoryServicesType.LocalReadWrite || AppConfig.RepositoryServicesType == RepositoryServicesType.FileSystem)
            {
                unsavedDocumentsWindow = new UnsavedDocumentsWindow
                                             {
                                                 DefaultFolder = AppConfig.ApplicationSettingsPath + Extensions.FileExtensions.Separator + "Projects",
                                             };

                // The folder is created only when missing, so an existing Projects folder is
                // reused as is.
                if (!DirectoryInfoExtensions.Exists(unsavedDocumentsWindow.DefaultFolder, true))
                {
                    System.IO.Directory.CreateDirectory(unsavedDocumentsWindow.DefaultFolder);
                }
            }
            else
            {
                unsavedDocumentsWindow = new UnsavedDocumentsWindow() { DefaultFolder = "C:\\Temp" };
            }

            // New projects carry on even with no unsaved items; for an existing project with none,
            // the window built above is dropped without being shown or recorded.
            if (!project.IsNew && (unsavedItems == null || !unsavedItems.Any()))
            {
                return;
            }


            // The tree works on a separate Project instance (see BuildProjectForTreeViewModel),
            // not on the project being saved.
            var treeProject = BuildProjectForTreeViewModel(shellServices, project);
            var projectTreeViewModel = new ProjectTreeViewModel(treeProject, shellServices, true, false);


            unsavedDocumentsWindow.ViewModel = new UnsavedDocumentsViewModel(shellServices, thumbnailServices,
            folderPickerDialog,
            documentPrefixResolver, project, unsavedItems, allProjectOpenItems,
            unsavedDocumentsWindow.DefaultFolder, projectTreeViewModel, invokedFromCloseAction, closingEnvironment, invokedFromSaveAsAction);



            // The captured local serves as a closed flag: once a completed save sets it to null,
            // later Done or NotDone events do nothing. A canceled SaveResult only re-enables
            // Escape and keeps the dialog open.
            unsavedDocumentsWindow.ViewModel.Done +=
                ( sender, e ) =>
                {
                    if( unsavedDocumentsWindow != null )
                    {
                        callback( e,
                                  ( result ) =>
                                  {
                                      unsavedDocumentsWindow.IsDismissOnEscapeEnabled = true;
                                      if( !result.IsCanceled )
                                      {
                                          // Teardown order: unbind both view models, set
                                          // DialogResult, detach the tree's DataContext, then drop
                                          // the window from OpenInstances.
                                          projectTreeViewModel.Unbind();
                                          if( unsavedDocumentsWindow._unsavedDocumentsViewModel != null )
                                          {
                                              unsavedDocumentsWindow._unsavedDocumentsViewModel.Unbind();
                                          }

                                          unsavedDocumentsWindow.DialogResult = true;
                                          unsavedDocumentsWindow.ProjectTree.DataContext = null;
                                          OpenInstances.Remove( unsavedDocumentsWindow );
                                          unsavedDocumentsWindow = null;
                                      }
                                  } );
                    }
                };


            // NotDone only re-enables Escape; the window stays open with its state intact.
            unsavedDocumentsWindow.ViewModel.NotDone +=
                ( object sender, UnsavedDocumentsResultEventArgs e ) =>
                {
                    if( unsavedDocumentsWindow != null )
                    {
                        unsavedDocumentsWindow.IsDismissOnEscapeEnabled = true;
                    }
                };

            // Set before Show because GetTreeItemFromUnsavedDocumentItem reads the tree's
            // DataContext as its ProjectTreeViewModel.
            unsavedDocumentsWindow.ProjectTree.DataContext = projectTreeViewModel;
            unsavedDocumentsWindow.Show();
            OpenInstances.Add( unsavedDocumentsWindow );

        }

        /// <summary>
        /// Opens the folder tree next to the clicked link, offset from the link's position relative
        /// to LayoutRoot; a link at (100, 200) puts the popup at (150, 215). The tree item matching
        /// the document's current folder, if any, is selected and scrolled to.
        /// </summary>
        public void OnChangeDocumentFolderClick( object sender, RoutedEventArgs routedEventArgs )
        {
            // Display the project tree
            var hyperlinkButton = sender as HyperlinkButton;
            if( hyperlinkButton != null )
            {
                _selectedDocument = hyperlinkButton.DataContext as UnsavedDocumentItemViewModel;
                var buttonCoordinates = hyperlinkButton.GetCoordinates( LayoutRoot );
                ProjectTreePopup.HorizontalOffset = buttonCoordinates.X + 50;
                ProjectTreePopup.VerticalOffset = buttonCoordinates.Y + 15;
                ProjectTreeItemViewModel relevantItemInTree = GetTreeItemFromUnsavedDocumentItem( _selectedDocument );
                ProjectTree.SelectExpandAndScrollToItem( relevantItemInTree );
                ProjectTreePopup.IsOpen = true;
            }
        }

        /// <summary>
        /// A tree folder with relative path P matches a document whose path is P, or P followed by
        /// the separator. Returns null when the tree has no ProjectTreeViewModel or nothing
        /// matches, and the first match wins.
        /// </summary>
        internal ProjectTreeItemViewModel GetTreeItemFromUnsavedDocumentItem( UnsavedDocumentItemViewModel unsavedDocumentItem )
        {
            var handler = ProjectTree.DataContext as ProjectTreeViewModel;
            if( handler != null ) return handler.FlatCollection
                .FirstOrDefault(projectTreeItemViewModel => 
                    (projectTreeItemViewModel).Folder.RelativePath == unsavedDocumentItem.RelativePath ||
                    (projectTreeItemViewModel).Folder.RelativePath + Extensions.FileExtensions.Separator == unsavedDocumentItem.RelativePath);

            return null;
        }

        internal void OnCancel( object sender, RoutedEventArgs e )
        {
            ViewModel.Cancel();
        }

        internal void OnDiscardAll( object sender, RoutedEventArgs e )
        {
            ViewModel.DiscardAll();
        }

        internal void OnSave( object sender, RoutedEventArgs e )
        {
            // Escape is disabled while the save runs; the save continuation or NotDone restores
            // it.
            IsDismissOnEscapeEnabled = false;
            ViewModel.Save();
        }

        /// <summary>
        /// Runs on every arrange pass; a dispatcher callback is queued only while focus is outside
        /// this window or parked on DummyTextBox.
        /// </summary>
        protected override Size ArrangeOverride( Size finalSize )
        {
            var focused = FocusManager.GetFocusedElement() as UIElement;
            if( focused == null || focused == DummyTextBox || !this.IsVisualParent( focused ) )
            {
                // FixFocus does nothing while the project tree popup is open, so arranging while
                // the tree is in use leaves focus alone.
                FixFocus();
            }
            return base.ArrangeOverride( finalSize );
        }


        protected override void OnDismiss (DismissEventArgs e)
        {
            // Escape is ignored while a save is in progress; other dismiss actions still go
            // through.
            if (e.DismissAction == DismissAction.EscapeKeyAction && IsDismissOnEscapeEnabled == false)
                return;

            // With the popup open, a dismiss closes only the popup. Otherwise the dialog is
            // cancelled and focus moves to the first recorded instance, which can be this same
            // window, because windows leave OpenInstances only after a completed save.
            if (ProjectTreePopup.IsOpen == false)
            {
                CloseCurrent ();
                UnsavedDocumentsWindow unsavedDocumentsWindow = OpenInstances.FirstOrDefault ();
                if (unsavedDocumentsWindow != null)
                {
                    unsavedDocumentsWindow.Focus ();
                }
            }
            else
            {
                CloseProjectTreePopup ();
            }
        }

        protected override void OnOpened()
        {
            // Queued on the dispatcher so it runs after the current opening work. New projects are
            // skipped here and get focus through FixFocus instead.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                                                          {
                                                              if (!ViewModel.Project.IsNew)
                                                              {
                                                                  FocusFirstDesign();
                                                              }

                                                          });
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            // Enter never reaches the base handler, even when saving is not allowed. Unlike
            // OnSave, this path leaves Escape enabled during the save.
            if (e.Key == Key.Enter)
            {
                if (ViewModel.CanSave)
                {
                    ViewModel.Save();
                }
            }
            else
            {
                base.OnKeyDown( e );
            }
        }

        private void ProjectTreeViewModelRenameEnded( object sender, ProjectTreeMoveEndedEventArgs e )
        {
            // After a rename in the tree, the document takes the moved folder's new relative path;
            // the write is queued on the dispatcher.
            base.Dispatcher.BeginInvoke( () => _selectedDocument.RelativePath = e.MovedItem.Folder.RelativePath );
        }

        private void FocusFirstDesign()
        {
            if( ProjectTreePopup.IsOpen == true )
                return;

            // The first enabled TextBox in visual-tree order, other than DummyTextBox, gets focus;
            // if none exists, focus stays where it is.
            var firstTextBox =
                this.FindVisualChildrenByType<TextBox>( null, false ).FirstOrDefault(
                    x => x != DummyTextBox && x.IsEnabled );

            if( firstTextBox != null )
            {
                firstTextBox.Focus();
            }
        }

        private void OnViewModelPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // A folder change takes DummyTextBox out of the tab order and queues a move to the
            // first editable name field.
            if( e.PropertyName == "Folder" )
            {
                DummyTextBox.IsTabStop = false;
                Deployment.Current.Dispatcher.BeginInvoke( FocusFirstDesign );
            }
        }

        private static Project BuildProjectForTreeViewModel(IShellServices shellServices, Project originalProject)
        {
            var project = originalProject;

            // Loose-file projects are returned unchanged.
            if (!originalProject.IsForLooseFiles)
            {
                // A new project gets a fresh Project at the current major version, sourced from
                // the first file of a clone of the original project file's parent folder; Files[0]
                // assumes that folder holds at least one file.
                if (originalProject.IsNew)
                {
                    project = Project.CreateProject(Activation.Features.GetMajorVersion());
                    var folder = (originalProject.ProjectFile.Parent as Model.Files.Folder).Clone();
                    var source = folder.Files[0];
                    Model.Files.File.SetSource(project, source);
                    project.Name = originalProject.Name;

                }
                else
                {
                    using (var waitHandler = new ManualResetEvent(false))
                    {
                        Model.Files.File file = originalProject.ProjectFile;


                        // An existing project is reopened from the repository with NoCache, and
                        // the calling thread waits on the event until the callback fires; if
                        // opening fails, the original project is returned.
                        shellServices.Open(
                                                    Model.Files.File.Create(file.RootFolder.FullName, file.NameWithoutExtension,
                                                                            file.Extension),
                                                    RepositoryOptions.NoCache, x =>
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
            if( ProjectTreePopup.IsOpen == true )
            {
                ProjectTreePopup.IsOpen = false;
            }
        }

        private void OnProjectTreeDismissed( object sender, DismissEventArgs e )
        {
            if( ProjectTreePopup.IsOpen == true )
            {
                // A mouse press closes the popup only when the clicked element is not a visual
                // inside the popup's content; if the mouse arguments or the popup content are
                // missing, it stays open. Any other dismiss action closes it at once.
                if( e.DismissAction == DismissAction.MouseButtonPress )
                {
                    var mouseButtonEventArgs = e.InnerEventArgs as MouseButtonEventArgs;
                    var popupUi = ProjectTreePopup.Child;
                    if( popupUi != null && mouseButtonEventArgs != null )
                    {
                        // Only close if the source of the mouse button event in not part of the popup.
                        if( popupUi.FindVisualChildrenByType<UIElement>().All( c => c != mouseButtonEventArgs.OriginalSource ) )
                        {
                            CloseProjectTreePopup();
                        }
                    }
                }
                else
                {
                    CloseProjectTreePopup();
                }
            }
        }

        private void OnProjectTreePopupClosed( object sender, System.EventArgs e )
        {
            // Closing the popup also closes any open context menu of the tree.
            ProjectTree.CloseContextMenu();
        }

        private void OnSelectedDocumentFolderChanged( object sender,
                                                      Controls.TreeListBox.TreeListBoxSelectionChangedEventArgs e )
        {
            // Only the first selected node counts; its folder path is written to the document
            // whose link opened the popup, through the dispatcher.
            if( e.CurrentSelectedNodes != null && e.CurrentSelectedNodes.Count > 0 )
            {
                var item = e.CurrentSelectedNodes[ 0 ] as ProjectTreeItemViewModel;
                if( item != null )
                {
                    Dispatcher.BeginInvoke( () => _selectedDocument.RelativePath = item.Folder.RelativePath );
                }
            }
        }

        private void OnDesignTextBoxGotFocus( object sender, RoutedEventArgs e )
        {
            var textBox = sender as TextBox;
            if( textBox != null )
            {
                // On focus, the whole name is selected, the item's MouseEnterCommand runs with the
                // text box, and the box is scrolled into view in whichever list the constructor
                // made visible.
                textBox.SelectAll();
                var unsavedDocumentItem = textBox.DataContext as UnsavedDocumentItemViewModel;
                if( unsavedDocumentItem != null )
                {
                    unsavedDocumentItem.MouseEnterCommand.Execute( textBox );
                }

                if( AppConfig.IsFree )
                {
                    UnsavedItemsScrollViewer.ScrollIntoView( textBox );
                }
                else
                {
                    UnsavedDevicesScrollViewer.ScrollIntoView( textBox );
                }
            }
        }

        private void FixFocus()
        {
            if( ProjectTreePopup.IsOpen == true )
                return;

            // Decided in a queued callback: DummyTextBox takes focus when the project is new and
            // no folder is set, or when no item is enabled, which also holds for an empty list
            // because All is true on no items. Otherwise the first editable name field gets focus.
            Deployment.Current.Dispatcher.BeginInvoke( () =>
                                                           {
                                                               if( ( ViewModel.Project.IsNew && !ViewModel.IsFolderSet ) || ViewModel.UnsavedItems.All( x=>!x.IsEnabled ))
                                                               {
                                                                   DummyTextBox.IsTabStop = true;
                                                                   DummyTextBox.Focus();
                                                               }
                                                               else
                                                               {
                                                                   DummyTextBox.IsTabStop = false;
                                                                   FocusFirstDesign();                                                                   
                                                               }
                                                           } );
        }

        private void OnFolderPickerDone( object sender, System.EventArgs e )
        {
            // A finished folder pick can change which fields are enabled, so focus is worked out
            // again.
            FixFocus();
        }

        private void CloseProjectTreePopupOnClick( object sender, RoutedEventArgs e )
        {
            CloseProjectTreePopup();
        }

        private void ProjectTreePopupOnKeyDown( object sender, KeyEventArgs e )
        {
            // Escape closes the popup unless a tree item is being renamed, so Escape during a
            // rename does not close the tree.
            if( e.Key == Key.Escape && ProjectTree.IsRenaming == false )
            {
                CloseProjectTreePopup();
            }
        }
    }
}
