/*
 * Opens a child window for sharing project designs. Each public static entry point narrows the
 * homepage's documents to screens and screen parts, picks a ProjectShareKind, and calls the
 * private ShowDialog. Where nothing fits, it shows a warning or the missing-home dialog instead.
 * ShowDialog creates the window and view model, binds the view model before showing and unbinds it
 * on Closed. Selection in the file list is pushed to the view model, while on load and on
 * DataContext change the file whose content equals SelectedHome is selected in the list. Closing
 * is refused while the view model is busy or a manage-shares task is running.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Animation;

using Microsoft.Expression.Drawing.Core;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class ProjectHomeShare : ExtendedChildWindow
    {
        public ProjectHomeShare()
        {
            InitializeComponent();
            HasCloseButton = true;
            
        }

        /// <summary>
        /// Throws InvalidCastException if DataContext holds another type, and yields null before
        /// Show sets it.
        /// </summary>
        private ProjectHomeShareViewModel ViewModel { get { return (ProjectHomeShareViewModel)DataContext; } }

        public static void ShowShareAllDialog(ProjectHomepageViewModel homepageViewModel, IShellServices shellServices)
        {
            // The start screen is only tested for null here: without one, sharing all is not
            // offered and MissingHomeInfoDialog appears instead.
            ProjectFileViewModel screenFile = homepageViewModel.GetStartScreenViewModel();
            if (screenFile != null)
            {
                // Storyboards and any other non-screen documents are excluded from the share.
                var files = homepageViewModel.AllDocuments.Where(f => f.IsScreen || f.IsScreenPart).Select(f => f.File);
                ShowDialog(homepageViewModel.Project,shellServices, ProjectShareKind.ShareAll, files);
                return;
            }

            MissingHomeInfoDialog.ShowDialog();
        }



        public static void ShowShareSelectedDialog(ProjectHomepageViewModel homepageViewModel, IShellServices shellServices)
        {
            //Filter storyboards out
            var files = homepageViewModel.SelectedItems.Where(f => f.IsScreen || f.IsScreenPart).Select(f => f.File).ToList();
            // A selection of only storyboards gives a warning, while a selection with no screens,
            // parts or storyboards does nothing at all.
            if (files.Count > 0)
            {
                ShowDialog(homepageViewModel.Project,shellServices, ProjectShareKind.ShareSelected, files);
            }
            else if (homepageViewModel.SelectedItems.Any(f => f.IsStoryboard))
            {
                shellServices.NotificationServices.Show(NotificationType.Warning, SR.ShareProject_CantShareStoryboardsWarning, x => {});
            }
        }

        public static void ShowScreenpartLibraryDialog(ProjectHomepageViewModel homepageViewModel, IShellServices shellServices,File screenpart)
        {
            // A single screen part is shared with the selected-library kind.
            ShowDialog(homepageViewModel.Project, shellServices, ProjectShareKind.ShareSelectedScreenpartLibrary, new []{screenpart});
        }
        
        public static void ShowScreenpartLibraryDialog(ProjectHomepageViewModel homepageViewModel, IShellServices shellServices, bool selected)
        {
            // The same flag chooses both the source collection and the share kind below, so
            // selected items pair with ShareSelectedScreenpartLibrary and all documents with
            // ShareScreenpartLibrary.
            var config = selected ? homepageViewModel.SelectedItems : homepageViewModel.AllDocuments;
            var files = config.Where(f => f.IsScreenPart).Select(f => f.File).ToList();
            if (files.Count > 0)
            {
                ShowDialog(homepageViewModel.Project, shellServices, selected ? ProjectShareKind.ShareSelectedScreenpartLibrary : ProjectShareKind.ShareScreenpartLibrary, files);
            }
            else
            {
                shellServices.NotificationServices.Show(NotificationType.Warning, SR.ShareProject_CantShareScreenpartLibrary, x => { });
            }
        }



        public static void ShowSharePrototypeDialog(ProjectHomepageViewModel homepageViewModel, IShellServices shellServices)
        {
            ProjectFileViewModel screenFile = homepageViewModel.GetStartScreenViewModel();
            if (screenFile != null)
            {
                // Only the start screen is shared as the prototype, not the other screens.
                ShowShareDesignDialog(homepageViewModel.Project, shellServices,screenFile);
                return;
            }

            MissingHomeInfoDialog.ShowDialog();
        }

        public static void ShowShareDesignDialog(Project project, IShellServices shellServices, OpenItem designToShare)
        {
            ShowShareDesignDialog(project,shellServices, designToShare.File);
        }

        public static void ShowShareDesignDialog(Project project, IShellServices shellServices, ProjectFileViewModel designToShare)
        {
            ShowShareDesignDialog(project, shellServices, designToShare.File);
        }

        /// <summary>
        /// Files that are neither screens, screen parts nor storyboards are silently ignored.
        /// </summary>
        public static void ShowShareDesignDialog(Project project, IShellServices shellServices, File designToShare)
        {
            if (designToShare.IsScreen || designToShare.IsScreenPart)
            {
                ShowDialog(project,shellServices,ProjectShareKind.SharePrototype, new[]{ designToShare });
            }
            else if (designToShare.IsStoryboard)
            {
                shellServices.NotificationServices.Show(NotificationType.Warning, SR.ShareProject_CantShareStoryboardsWarning, x => { });
            }
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            // Puts the keyboard focus in the title field as soon as the window opens.
            NewShareTitle.Focus();
        }

        private static void ShowDialog(Project project,IShellServices shellServices, ProjectShareKind shareKind,
            IEnumerable<File> designsToShare)
        {
            var shareChildWindow = new ProjectHomeShare();

            // The last argument is a callback the view model can invoke to widen the window's root
            // visual to 550.
            var viewModel = new ProjectHomeShareViewModel(project,shellServices, shellServices.FolderPicker, shareKind, designsToShare, () => { shareChildWindow.RootVisual.Width = 550; });
            // Bind happens before the window is shown, and the Closed handler below pairs it with
            // Unbind.
            viewModel.Bind();

            shareChildWindow.Closed += (sender, e) =>
            {
                viewModel.Unbind();
            };

            shareChildWindow.Show(viewModel);
        }

        private void Show(ProjectHomeShareViewModel viewModel)
        {
            DataContext = viewModel;

            // These handlers are attached only after DataContext is set, because each of them
            // reads ViewModel.
            this.ProjectFiles.FilesWithoutStates.Loaded += OnProjectHomeFilesLoaded;
            this.ProjectFiles.FilesWithoutStates.SelectionChanged += OnFilesSelectionChanged;
            this.ProjectFiles.DataContextChanged += OnDataContextChanged;
            Show();
        }

        private void OnFilesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first selected file is passed on, or null when the selection is empty.
            var selectedItem = ProjectFiles.FilesWithoutStates.SelectedItems.OfType<ProjectFileViewModel>().FirstOrDefault();
            ViewModel.SelectItem(selectedItem);
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (ViewModel != null)
            {
                // Looks for the candidate whose File.Content equals SelectedHome and selects it in
                // the list, so the current home shows as selected.
                var projectFiles = ViewModel.StartScreenCandidateFiles;
                if (projectFiles != null)
                {
                    var selectedProjectFile = projectFiles.FilteredProjectFiles.FirstOrDefault(f => f.File.Content == ViewModel.SelectedHome);
                    if (selectedProjectFile != null)
                    {
                        ProjectFiles.SelectItem(selectedProjectFile);
                    }
                }
            }
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CopyToClipboardClick(object sender, RoutedEventArgs e)
        {
            // Copies the hyperlink's displayed content as text, then plays the storyboard that
            // confirms the copy to the user.
            Clipboard.SetText(ConfirmHTMLHyperlink.Content.ToString());

            ((Storyboard)RootVisual.Resources["CopiedFeedbackStoryboard"]).Begin(this);
        }

        private void OnProjectHomeFilesLoaded(object sender, RoutedEventArgs e)
        {
            // The same lookup as in OnDataContextChanged, repeated once the list has loaded so the
            // selection also applies if the items arrive later.
            var selectedProjectFile = ViewModel.StartScreenCandidateFiles.FilteredProjectFiles.FirstOrDefault(f => f.File.Content == ViewModel.SelectedHome);
            if (selectedProjectFile != null)
            {
                ProjectFiles.SelectItem(selectedProjectFile);
            }
        }

        private void HelpShareClick(object sender, RoutedEventArgs e)
        {
            // Opens the help link for sharing on one's own server.
            HyperlinkLoader.Open(new Uri(SR.ShareProject_OwnServerShareRadio_HelpLink));
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (ViewModel != null)
            {
                // Cancelling keeps the window open while work is still running, for example a
                // share that is being uploaded.
                if (ViewModel.IsBusy || (ViewModel.ManageSharesViewModel != null && ViewModel.ManageSharesViewModel.RunningTask))
                {
                    e.Cancel = true;
                    return;
                }

                // Only reached when the close goes ahead, so the view model is told of the close
                // just once per successful close.
                ViewModel.Closed();
            }
        }
    }
}
