/*
 * Code-behind for a list of project files that copies the list box selection onto each file view
 * model's IsSelected flag. It switches item templates between a details layout and a states
 * layout, and it handles the delete key, dismiss clicks, drag starts and a context menu of file
 * commands. Most handlers cast DataContext to ProjectHomeFilesViewModel and do nothing when that
 * cast fails. Order matters for the context menu: the opening handler makes the right-clicked item
 * selected and enables menu items, and the clicked handler then acts on the files whose IsSelected
 * is true. Scroll state reported by the list feeds the size updates in ResizeStates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.UX.Logging;
using ContextMenuService = Infragistics.Controls.Menus.ContextMenuService;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class ProjectHomeFiles
    {
        /// <summary>
        /// Menu item names are lowercased before they are compared with these constants, so the
        /// item names in markup must match them without regard to case. The same constants are used
        /// to look up items when the menu opens.
        /// </summary>
        private const string SetAsStart = "setashome";
        private const string Duplicate = "duplicatedocument";
        private const string Rename = "renamedocument";
        private const string Delete = "deletedocument";
        private const string Export = "exportdocument";
        private const string Share = "sharedocument";
        private const string OpenFolder = "openfolder";
        private const string Open = "open";
        private const string Run = "run";
        private const string MoveTo = "moveto";
        /// <summary>
        /// The default is Extended. OnSelectionModeChanged runs only when the value changes, so the
        /// inner list keeps its own mode until this property is set.
        /// </summary>
        [LocalizationRequired(false)]
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(
                "SelectionMode",
                typeof (SelectionMode),
                typeof (ProjectHomeFiles),
                new PropertyMetadata(SelectionMode.Extended, OnSelectionModeChanged));

        /// <summary>
        /// Registered with null metadata, so the default is false and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty ShowPrototypeStartPointProperty =
            DependencyProperty.Register("ShowPrototypeStartPoint", typeof (bool), typeof(ProjectHomeFiles), null);

        public static readonly DependencyProperty AllowFileManagementProperty = 
            DependencyProperty.Register("AllowFileManagement", typeof(bool), typeof(ProjectHomeFiles), new PropertyMetadata(false));

        /// <summary>
        /// The change callback swaps the item template and the container style of the inner list.
        /// </summary>
        public static readonly DependencyProperty ShowDetailsProperty = 
            DependencyProperty.Register("ShowDetails", typeof(bool), typeof(ProjectHomeFiles), new PropertyMetadata(false, ShowDetailsChanged));

        /// <summary>
        /// Holds the last scroll state the list reported, and ResizeStates passes it to
        /// UpdateFilesSizes.
        /// </summary>
        private bool _hasScroll;

        public ProjectHomeFiles()
        {
            InitializeComponent();

            // The binding's Source is whatever object DataContext holds when the constructor runs,
            // and the path is read from that object.
            SetBinding(
                ShowPrototypeStartPointProperty,
                new Binding
                {
                    Source = DataContext,
                    Path = new PropertyPath("ShowPrototypeStartPoint")
                });
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode) GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public bool ShowPrototypeStartPoint
        {
            get { return (bool) GetValue(ShowPrototypeStartPointProperty); }
            set { SetValue(ShowPrototypeStartPointProperty, value); }
        }

        public bool AllowFileManagement
        {
            get { return (bool)GetValue(AllowFileManagementProperty); }
            set { SetValue(AllowFileManagementProperty, value); }
        }

        public bool ShowDetails
        {
            get { return (bool)GetValue(ShowDetailsProperty); }
            set { SetValue(ShowDetailsProperty, value); }
        }

        public event EventHandler<SelectionChangedEventArgs> FilesSelectionChanged;

        /// <summary>
        /// Setting SelectedItem raises the list's SelectionChanged, so while the handler is
        /// attached the IsSelected flags and FilesSelectionChanged follow.
        /// </summary>
        public void SelectItem(ProjectFileViewModel fileViewModel)
        {
            FilesWithoutStates.SelectedItem = fileViewModel;
        }

        /// <summary>
        /// After this call, selection changes no longer update IsSelected flags or raise
        /// FilesSelectionChanged.
        /// </summary>
        public void Unbind()
        {
            DataContext = null;
            FilesWithoutStates.SelectionChanged -= OnFilesSelectionChanged;
        }

        internal void ResizeStates()
        {
            var filesViewModel = DataContext as ProjectHomeFilesViewModel;
            if (filesViewModel != null)
            {
                // Sizes are computed once now with the current width and scroll state.
                filesViewModel.UpdateFilesSizes(FilesWithoutStates.ActualWidth, ShowDetails, _hasScroll);

                // The lambda reads ActualWidth and _hasScroll again when the dispatcher runs it,
                // so the second pass uses values from any layout or scroll change made in between.
                Deployment.Current.Dispatcher.BeginInvoke(() => filesViewModel.UpdateFilesSizes(FilesWithoutStates.ActualWidth, ShowDetails, _hasScroll));
            }
        }

        /// <summary>
        /// When ShowDetails is true the callback uses DetailsTemplate and DetailsItemStyle,
        /// otherwise FileMainStateTemplate and StatesItemStyle. The "as" casts give null if a
        /// resource is missing or has the wrong type.
        /// </summary>
        static private void ShowDetailsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var files = (ProjectHomeFiles)d;

            files.FilesWithoutStates.ItemTemplate =
                files.Resources[files.ShowDetails ? "DetailsTemplate" : "FileMainStateTemplate"] as DataTemplate;

            files.FilesWithoutStates.ItemContainerStyle =
                files.Resources[files.ShowDetails ? "DetailsItemStyle" : "StatesItemStyle"] as Style;

        }

        private void OnFilesWithoutStatesVerticalScrollChanged(object sender, ExtendedListBox.ScrollEventArgs e)
        {
            _hasScroll = e.HasScroll;
        }

        static private void OnSelectionModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((ProjectHomeFiles) sender).UpdateSelectionMode();
        }

        private void UpdateSelectionMode()
        {
            FilesWithoutStates.SelectionMode = SelectionMode;
        }

        /// <summary>
        /// The open context menu is closed and IsSelected flags are updated before the event is
        /// raised, so subscribers already see the new flags.
        /// </summary>
        private void OnFilesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ContextMenuService.CloseActiveContextMenu();
            ForceSelectionUpdate(e.AddedItems, e.RemovedItems);

            if (FilesSelectionChanged != null)
            {
                FilesSelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Added items get true and removed items get false, and items that are not
        /// ProjectFileViewModel are skipped. For example, moving from A to B gives added [B] and
        /// removed [A], so B becomes true and A false. The removed list runs last, so it wins for
        /// an item that appears in both lists.
        /// </summary>
        private void ForceSelectionUpdate(IList addedItems, IList removedItems)
        {
            for (int i = 0; i < addedItems.Count; i++)
            {
                var file = addedItems[i] as ProjectFileViewModel;

                if (file != null)
                {
                    file.IsSelected = true;
                }
            }

            for (int i = 0; i < removedItems.Count; i++)
            {
                var file = removedItems[i] as ProjectFileViewModel;

                if (file != null)
                {
                    file.IsSelected = false;
                }
            }
        }

        private void OnDocumentKeyDown(object sender, KeyEventArgs e)
        {
            if (AllowFileManagement && FilesWithoutStates.Visibility == Visibility.Visible)
            {
                // On Mac, Backspace counts as delete as well.
                if (e.Key == Key.Delete || (EnvironmentHelper.IsMac && e.Key == Key.Back))
                {
                    var files = new System.Collections.ObjectModel.Collection<ProjectFileViewModel>();

                    // Only items in SelectedItems whose IsSelected is also true are collected.
                    // DeleteFiles is called even when the collection is empty.
                    foreach (ProjectFileViewModel file in FilesWithoutStates.SelectedItems)
                    {
                        if (file.IsSelected)
                        {
                            files.Add(file);
                        }
                    }

                    var model = DataContext as ProjectHomeFilesViewModel;
                    if (model != null)
                    {
                        model.DeleteFiles(files);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the selection when a mouse click dismisses it, but not in Single mode. A hit test
        /// at the click point in the root visual finds out whether the click landed on a Button,
        /// and in that case the selection is kept.
        /// </summary>
        private void OnDismissFile(object sender, DismissEventArgs e)
        {
            var args = e.InnerEventArgs as MouseEventArgs;
            if (args != null && FilesWithoutStates.SelectionMode != SelectionMode.Single)
            {
                var root = Application.Current.RootVisual;
                var clicked = args.GetPosition(root);
                var closeButton = VisualTreeHelper.FindElementsInHostCoordinates(clicked, root).OfType<Button>().FirstOrDefault();

                if (closeButton == null)
                {
                    FilesWithoutStates.SelectedItems.Clear();
                }
            }
        }

        /// <summary>
        /// Acts only when the item's parent is a XamContextMenu and DataContext is a
        /// ProjectHomeFilesViewModel.
        /// </summary>
        private void OnDocumentContextMenuItemClicked(object sender, ItemClickedEventArgs e)
        {
            var contextMenu = e.Item.Parent as XamContextMenu;
            if (contextMenu == null)
            {
                return;
            }

            var model = DataContext as ProjectHomeFilesViewModel;
            if (model == null)
            {
                return;
            }

            // Commands act on FilteredProjectFiles flagged IsSelected rather than on the list's
            // SelectedItems, and nothing happens when no file is flagged.
            var selectedFiles = model.FilteredProjectFiles.Where(f => f.IsSelected).ToList();
            if (selectedFiles.Count > 0)
            {
                switch (e.Item.Name.ToLowerInvariant())
                {
                    case Open:
                        // Open, Run, Set as start, Duplicate and Rename act only when exactly one
                        // file is selected.
                        if (selectedFiles.Count == 1)
                        {
                            // The tracked action is AOpenScreen for a screen, ANewScreenPart for a
                            // screen part, and AOpenStoryboard otherwise.
                            AnalyticsTracker.TrackWithCustomLabel(
                                    AnalyticsTracker.CContextMenu,
                                    selectedFiles[0].IsScreen ? AnalyticsTracker.AOpenScreen : 
                                    selectedFiles[0].IsScreenPart ? AnalyticsTracker.ANewScreenPart : AnalyticsTracker.AOpenStoryboard,
                                    "Projec Home");
                            // Runs the file's home state OpenStateCommand with that same state as
                            // the parameter.
                            selectedFiles[0].HomeState.OpenStateCommand.Execute(selectedFiles[0].HomeState);
                        }
                        break;
                    case Run:
                        if (selectedFiles.Count == 1)
                        {
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ARunPrototype, "Project Home");
                            selectedFiles[0].Run();
                        }
                        break;
                    case SetAsStart:
                        if (selectedFiles.Count == 1)
                        {
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ASetAsHome, "Project Home");
                            selectedFiles[0].SetHomeCommand.Execute();
                        }
                        break;
                    case Duplicate:
                        if (selectedFiles.Count == 1)
                        {
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ADuplicate, "Project Home");
                            selectedFiles[0].Duplicate();
                        }
                        break;
                    case Rename:
                        if (selectedFiles.Count == 1)
                        {
                            selectedFiles[0].Rename();
                        }
                        break;
                    case Delete:
                        AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.ADelete, "Project Home");
                        // Delete accepts any number of files and copies the list into a Collection
                        // for DeleteFiles.
                        model.DeleteFiles(new System.Collections.ObjectModel.Collection<ProjectFileViewModel>(selectedFiles));
                        break;
                    case Export:
                        AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AExportCall, "Project Home");
                        var homeModel = model.HomeViewModel;
                        // Export takes its files from HomeViewModel.SelectedFiles rather than from
                        // the local list, and maps every key to an empty list of strings.
                        ProjectHomeExport.ShowDialog(
                            homeModel.Project,
                            homeModel.SelectedFiles.ToDictionary(f => f.Key, f => (IEnumerable<string>)new List<string>()),
                            false,
                            model.Services,
                            homeModel.AllDocuments.ToList());
                        break;
                    case Share:
                        // Storyboards are left out of sharing. All() returns true on an empty
                        // list, so a selection made only of storyboards also takes the screen part
                        // library branch.
                        var shareFiles = model.FilteredProjectFiles.Where(f => f.IsSelected && !f.IsStoryboard).ToList();
                        if (shareFiles.All(f => f.IsScreenPart))
                        {
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareScreenpartLibraryCall, "Project Home");
                            ProjectHomeShare.ShowScreenpartLibraryDialog(model.HomeViewModel, model.Services, true);
                        }
                        else
                        {
                            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CContextMenu, AnalyticsTracker.AShareCall, "Project Home");
                            ProjectHomeShare.ShowShareSelectedDialog(model.HomeViewModel, model.Services);
                        }
                        break;
                    case OpenFolder:
                        // With one file selected, the folder of that file is opened. With several,
                        // the project file's full name is used instead.
                        var fileOrFolder = selectedFiles.Count == 1 ? selectedFiles[0].File.FullPathNoName : model.HomeViewModel.Project.ProjectFile.FullName;

                        fileOrFolder.OpenFolder();

                        break;
                }
            }
        }

        private void OnDocumentContextMenuOpening(object sender, OpeningEventArgs e)
        {
            // Hit-tests the click point to find the file under the pointer, which may be null.
            ProjectFileViewModel selectedItem = GetSelectedItem(e.MouseClickLocation);

            var model = DataContext as ProjectHomeFilesViewModel;
            var menu = sender as XamContextMenu;

            // The menu is hidden when no home view model exists or when the model turns off
            // context menus.
            if (menu != null && (model.HomeViewModel == null || model.ShowContextMenu == false))
            {
                menu.Visibility = Visibility.Collapsed;
                return;
            }

            // True when the right-clicked file already belongs to a selection of more than one
            // file, with files matched by File.Content. For example, right-clicking one of three
            // selected files gives true and keeps the selection, while right-clicking an
            // unselected file gives false.
            bool multipleSelected = FilesWithoutStates.SelectedItem != null && selectedItem != null && model.SelectedFiles.ContainsKey(selectedItem.File.Content) && model.SelectedFiles.Count > 1;

            if (selectedItem != null)
            {
                // The right-clicked file becomes the list's selected item when it is not already
                // selected or when the list has no selected item.
                if (model.SelectedFiles.ContainsKey(selectedItem.File.Content) == false || 
                    FilesWithoutStates.SelectedItem == null)
                {
                    FilesWithoutStates.SelectedItem = selectedItem;
                }

                if (menu != null)
                {
                    var open = menu.GetContextMenuItem(Open);
                    if (open != null)
                    {
                        open.IsEnabled = !multipleSelected;
                    }

                    var run = menu.GetContextMenuItem(Run);
                    if (run != null)
                    {
                        // Run is enabled only for a single screen or screen part.
                        run.IsEnabled = (selectedItem.IsScreen || selectedItem.IsScreenPart) && !multipleSelected;
                    }

                    var setAsStart = menu.GetContextMenuItem(SetAsStart);
                    if (setAsStart != null)
                    {
                        // Set as start is enabled only for a single screen that is not already the
                        // start.
                        setAsStart.IsEnabled = selectedItem.IsScreen && !multipleSelected && !model.IsStart(selectedItem);
                    }

                    var share = menu.GetContextMenuItem(Share);
                    if (share != null)
                    {
                        var selected = model.FilteredProjectFiles.Where(f => f.IsSelected).ToList();
                        // Share is enabled when at least one flagged file is a screen or a screen
                        // part.
                        share.IsEnabled = selected.Any(f => f.IsScreen || f.IsScreenPart);
                    }

                    var duplicate = menu.GetContextMenuItem(Duplicate);
                    if (duplicate != null)
                    {
                        duplicate.IsEnabled = !multipleSelected;
                    }
                    var renameScreenpart = menu.GetContextMenuItem(Rename);
                    if (renameScreenpart != null)
                    {
                        renameScreenpart.IsEnabled = !multipleSelected;
                    }

                    var openFolder = menu.GetContextMenuItem(OpenFolder);
                    if (openFolder != null)
                    {
                        // Open folder is disabled for an unsaved project, and for a single file
                        // that is new.
                        var isNew = !multipleSelected && selectedItem.File.IsNew;
                        openFolder.IsEnabled = model.HomeViewModel.Project.IsNew == false && isNew == false;
                        openFolder.Header = EnvironmentHelper.IsMac ? SR.AppTabs_ContextMenuItemShowInFinder : SR.AppTabs_ContextMenuItemOpenContainingFolder;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the content of the first ListBoxItem under the point, in this control's
        /// coordinates, that is a ProjectFileViewModel, or null if there is none.
        /// </summary>
        ProjectFileViewModel GetSelectedItem(Point location)
        {
            IEnumerable<ListBoxItem> items = VisualTreeHelper.FindElementsInHostCoordinates(location, this).OfType<ListBoxItem>();
            return items.Select(listBoxItem => listBoxItem.Content).OfType<ProjectFileViewModel>().FirstOrDefault();
        }

		/// <summary>
		/// Dragging is allowed only when file management is on and the sender is a
		/// ProjectFileViewModel that is selected. Every other case cancels the drag.
		/// </summary>
		private void FilesWithoutStatesListBoxOnItemDragStarting(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (AllowFileManagement)
			{
				var item = sender as ProjectFileViewModel;

				if (item == null || item.IsSelected == false)
				{
					e.Cancel = true;
				}
			}
			else
			{
				e.Cancel = true;
			}
		}

		private void TemplateRoot_Unloaded(object sender, RoutedEventArgs e)
		{
			// Walks up the visual parents of the template root, looking for a
			// VirtualizingWrapPanel ancestor.
			for (UIElement el = sender as UIElement; el != null; el = VisualTreeHelper.GetParent(el) as UIElement)
			{
				if (el is VirtualizingWrapPanel)
				{
					// Panel is unloaded because it's being virtualized so stop potential cleanup
					return;
				}
			}

			((FrameworkElement) sender).DataContext = null;
		}
    }
}
