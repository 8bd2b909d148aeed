/*
 * Shows the current project's screen parts as filterable groups in a toolbox and keeps that list
 * in step with project events. The control builds its own ScreenpartToolboxBoundViewModel and uses
 * it as DataContext. OnInitialize hands that view model the designer services and project, and
 * subscribes to document-created, group-update, reference-refactor and delete events through the
 * event aggregator. FilterText drives ApplyCurrentFilter, which shows, hides and expands group
 * containers and sets MatchsFilter on every control view model. Most project events end by
 * clearing the filter, and Dispose releases the subscriptions and unbinds the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services.Events;

#pragma warning disable 1591

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ScreenPartsToolbox : ControlToolbox
    {
        /// <summary>
        /// Defaults to the empty string, which ApplyCurrentFilter treats as match-all; every change
        /// of value re-runs the filter through OnFilterTextChanged.
        /// </summary>
        public static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register("FilterText", typeof(string), typeof(ScreenPartsToolbox), new PropertyMetadata(string.Empty, OnFilterTextChanged));
        private readonly ScreenpartToolboxBoundViewModel _viewModel;
        /// <summary>
        /// The tokens are set in OnInitialize and disposed in Dispose; they stay null if
        /// OnInitialize never ran, which is why Dispose tests each one.
        /// </summary>
        private SubscriptionToken _documentCreatedToken;
        private SubscriptionToken _groupsUpdatedToken;
        private SubscriptionToken _referenceRefactorEndedToken;
        private SubscriptionToken _deleteEndedToken;
        /// <summary>
        /// Captured from DesignerServices at initialization and cleared in Dispose;
        /// IsScreenpartFile compares file projects against this instance by reference.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Target of the Rename option; set only when a right-click lands on an item whose
        /// DataContext is a ScreenpartToolboxItemViewModel.
        /// </summary>
        private ScreenpartToolboxItemViewModel _lastRightClickedScreenpartItemModel;

        public ScreenPartsToolbox()
        {
            this.InitializeComponent();
            this._viewModel = new ScreenpartToolboxBoundViewModel();
            this._viewModel.OnScreenpartsDeleted += this.ViewModelOnScreenpartsDeleted;
            this.DataContext = this._viewModel;
            this.SizeChanged += this.ScreenPartsToolboxSizeChanged;
        }

        private void ScreenPartsToolboxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Leaves 100 pixels for the rest of the toolbox and clamps at zero, because MaxHeight
            // may not be negative: a height of 400 gives 300, a height of 60 gives 0.
            this.LibrariesScrollViewer.MaxHeight = Math.Max(e.NewSize.Height - 100, 0);
        }

        public string FilterText
        {
            get { return (string) this.GetValue(FilterTextProperty); }
            set { this.SetValue(FilterTextProperty, value); }
        }

        /// <summary>
        /// OnDocumentCreated invokes this without a null check after adding a new screen part, so
        /// it must be set before such a document can be created.
        /// </summary>
        public Action ShowScreenPartsAction { get; set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // _project is captured first, so the view model and the later IsScreenpartFile and
            // OnDocumentCreated checks all use the same project instance.
            this._project = this.DesignerServices.Project;

            this._viewModel.Initialize(this.DesignerServices, this.ShellServices, this._project);
            // Each newly shown library section scrolls the library viewers back to the top;
            // Dispose detaches this handler.
            this._viewModel.Libraries.NewLibrarySectionShown += this.LibrariesNewLibrarySectionShown;

            this._documentCreatedToken = this.DesignerServices.EnvironmentServices.EventAggregator.GetEvent<DocumentCreatedEvent>().Subscribe(this.OnDocumentCreated, true);
            this._groupsUpdatedToken = this.DesignerServices.EnvironmentServices.EventAggregator.GetEvent<ScreenPartGroupsUpdated>().Subscribe(this.OnGroupsUpdated);
            this._referenceRefactorEndedToken = this.DesignerServices.EnvironmentServices.EventAggregator.GetEvent<ReferenceRefactorEndedEvent>().Subscribe(this.OnReferenceRefactorEnded);
            this._deleteEndedToken = this.DesignerServices.EnvironmentServices.EventAggregator.GetEvent<DeleteEndedEvent>().Subscribe(this.OnDeleteEndedEvent);
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            if (this._documentCreatedToken != null)
            {
                this._documentCreatedToken.Dispose();
            }

            if (this._groupsUpdatedToken != null)
            {
                this._groupsUpdatedToken.Dispose();
            }

            if (this._referenceRefactorEndedToken != null)
            {
                this._referenceRefactorEndedToken.Dispose();
            }

            if (this._deleteEndedToken != null)
            {
                this._deleteEndedToken.Dispose();
            }

            // The library handler is detached while Libraries is still reachable, then the view
            // model is unbound; _project is dropped last.
            if (this._viewModel != null)
            {
                if (this._viewModel.Libraries != null)
                {
                    this._viewModel.Libraries.NewLibrarySectionShown -= this.LibrariesNewLibrarySectionShown;
                }

                this._viewModel.Unbind();
            }

            this._project = null;
        }

        protected override void LoadToolboxItems(bool forceReload = false)
        {
            this._viewModel.LoadControls();

            this.ApplyCurrentFilter();
        }

        private static void OnFilterTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ScreenPartsToolbox) d).ApplyCurrentFilter();
        }

        /// <summary>
        /// Works in two passes. The first pass acts on the group containers present in the visual
        /// tree. The second walks every view-model group and sets MatchsFilter on each control.
        /// Matching is a case-insensitive substring test through ToLower. With the filter "btn", a
        /// group "Forms" holding "LoginBtn" and "Header" stays visible and its first Expander
        /// opens. LoginBtn then matches, while Header does not and is deselected.
        /// </summary>
        private void ApplyCurrentFilter()
        {
            foreach (var item in ScreenPartsContainer.GetVisualDescendants().OfType<HierarchicalListFirstLevelItem>())
            {
                var itemViewModel = (ScreenpartToolboxGroupViewModel) item.DataContext;
                // A group stays visible only if its name or any control's TypeName contains the
                // text. An empty filter is contained in every string, so every group is shown and
                // no expander is touched.
                if (!itemViewModel.Name.ToLower().Contains(this.FilterText.ToLower()) && !itemViewModel.Controls.Any(c => c.TypeName.ToLower().Contains(this.FilterText.ToLower())))
                {
                    item.Visibility = Visibility.Collapsed;
                    continue;
                }

                item.Visibility = Visibility.Visible;
                if (string.IsNullOrEmpty(this.FilterText))
                {
                    continue;
                }

                var firstExpander = item.GetVisualDescendants().OfType<Expander>().FirstOrDefault();
                if (firstExpander == null)
                {
                    continue;
                }

                firstExpander.IsExpanded = true;
            }

            foreach (var group in this._viewModel.Groups)
            {
                foreach (var control in group.Controls)
                {
                    // Every control in a group whose name matches counts as matching; otherwise
                    // each control is judged by its own TypeName, and a non-matching one loses its
                    // selection.
                    if (string.IsNullOrEmpty(this.FilterText) || group.Name.ToLower().Contains(this.FilterText.ToLower()))
                    {
                        control.MatchsFilter = true;
                    }
                    else
                    {
                        control.MatchsFilter = control.TypeName.ToLower().Contains(this.FilterText.ToLower());
                        if (!control.MatchsFilter)
                        {
                            control.IsSelected = false;
                        }
                    }
                }
            }
        }

        private void OnDocumentCreated(DocumentCreatedEventArgs e)
        {
            // Reacts only while the view is active, and only to screen-part files that belong to
            // this project or to no project at all.
            if (this.IsScreenpartFile(e.Document) && this.DesignerServices.IsViewCurrentlyActive)
            {
                // A screen part listed in several categories is added once per category; with no
                // category it goes to the uncategorized list.
                var categories = this._project.ScreenpartsCategories.Where(sc => sc.Screenparts.Contains(s => s == e.Document.Content)).ToList();
                if (categories.Any())
                {
                    foreach (var category in categories)
                    {
                        this._viewModel.AddCategorizedControl(e.Document, category, true);
                    }
                }
                else
                {
                    this._viewModel.AddNewUncategorizedControl(e.Document, true);
                }

                this.ShowScreenPartsAction.Invoke();
            }
        }

        private bool IsScreenpartFile(File file)
        {
            var project = file.GetProject();
            return (project == null || project == this._project) && file.IsScreenPart;
        }

        private void NewScreenPartClick(object sender, RoutedEventArgs e)
        {
            this.DesignerServices.ScreenPartServices.CreateAndEditEmptyScreenPart();
        }

        private void ItemMouseMove(object sender, MouseEventArgs e)
        {
            // Keeps the Info panel's vertical position tied to the item under the pointer as the
            // pointer moves.
            this.Info.RelativeToY = (FrameworkElement) sender;
        }

        private void ItemMouseEnter(object sender, MouseEventArgs e)
        {
            // The hovered item becomes the detail shown beside the list.
            this._viewModel.SetDetail.Execute(((FrameworkElement) sender).DataContext);
        }

        private void ItemMouseLeave(object sender, MouseEventArgs e)
        {
            this._viewModel.ClearDetail.Execute(null);
        }

        private void ItemMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Anchors the context menu to the right-clicked item and opens it there. The item's
            // model is remembered for Rename, and a click on anything else keeps the previous model.
            this.ContextMenu.RelativeToX = this.ContextMenu.RelativeToY = (FrameworkElement) sender;
            var fElement = sender as FrameworkElement;
            if (fElement != null)
            {
                var screenpartToolboxItemViewModel = fElement.DataContext as ScreenpartToolboxItemViewModel;
                if (screenpartToolboxItemViewModel != null)
                {
                    this._lastRightClickedScreenpartItemModel = screenpartToolboxItemViewModel;
                    this._viewModel.OpenContextMenu.Execute(screenpartToolboxItemViewModel);
                }
            }
        }

        private void AddToGroupOptionClick(object sender, RoutedEventArgs e)
        {
            // Choosing Add to group re-anchors the menu horizontally to the whole list container,
            // while the vertical anchor stays on the right-clicked item.
            this.ContextMenu.RelativeToX = this.ScreenPartsContainer;
        }

        private void ToolboxItemControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Selection, dragging and dropping are carried out by the ControlToolbox base methods;
            // these handlers only cast the sender and, after a move the base reports, clear the
            // hover detail.
            this.SelectControl((ControlToolboxItemControl) sender);
        }

        private void ToolboxItemControlMouseMove(object sender, MouseEventArgs e)
        {
            if (this.MoveControl((ControlToolboxItemControl) sender, e))
            {
                this._viewModel.ClearDetail.Execute(null);
            }
        }

        private void ToolboxItemControlMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ControlMouseUp((ControlToolboxItemControl) sender, e);
        }

        private void OnRenameClick(object sender, RoutedEventArgs e)
        {
            // Switches the remembered item into inline rename and closes the menu; the model comes
            // from the last right-click, not from the current selection.
            this._lastRightClickedScreenpartItemModel.IsRenaming = true;
            this.ContextMenu.IsOpen = false;
        }

        private void OnEditableTagMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from bubbling to ordinary handlers on enclosing
            // elements.
            e.Handled = true;
        }

        private void InfoMouseMove(object sender, MouseEventArgs e)
        {
            // Any pointer movement over the Info panel closes the floating panel that hosts it.
            FloatingPanel.GetFloatingPanel((FrameworkElement) sender).IsOpen = false;
        }

        private void ShowGroupingCompleted(object sender, EventArgs e)
        {
            // Focuses the new-group field inside the list when more than one group exists, and the
            // standalone field otherwise.
            if (this._viewModel.Groups.Count > 1)
            {
                this.NewGroupInListField.Focus();
            }
            else
            {
                this.NewGroupField.Focus();
            }
        }

        private void OnScreenPartsContainerKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selection; on Mac the Backspace key does the same.
            if (e.Key == Key.Delete || EnvironmentHelper.IsMac && e.Key == Key.Back)
            {
                this._viewModel.DeleteCommand.Execute(null);
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            this.ClearSelectionOnBlur();
        }

        private void OnContextMenuDismiss(object sender, DismissEventArgs e)
        {
            this._viewModel.CloseContextMenu.Execute(null);
            this.ClearSelectionOnBlur();
        }

        private void ClearSelectionOnBlur()
        {
            var focusedElement = FocusManager.GetFocusedElement();

            // This hack is to avoid clearing selection when clicking toolbox buttons
            var focusedFrameworkElement = focusedElement as FrameworkElement;
            if (focusedFrameworkElement != null && focusedFrameworkElement.Name == "ViewToolbox")
            {
                return;
            }

            // Selection is cleared only when focus is in neither this toolbox's visual tree nor
            // the context menu content. The menu content is tested as well, so focus inside the
            // menu keeps the selection.
            if (this.GetVisualDescendants().All(d => d != focusedElement) && this.ContextMenuContent.GetVisualDescendants().All(d => d != focusedElement))
            {
                this._viewModel.ClearSelection();
            }
        }

        private void OnFilteringKeyDown(object sender, KeyEventArgs e)
        {
            // Enter re-runs the filter without changing the text, which re-expands matching
            // groups.
            if (e.Key == Key.Enter)
            {
                this.ApplyCurrentFilter();
            }
        }

        private void ClearFilterText()
        {
            // Writing an empty string changes FilterText and so runs ApplyCurrentFilter, which
            // shows every group and marks every control as matching; an already empty filter is
            // left alone.
            if (!string.IsNullOrEmpty(this.FilterText))
            {
                this.FilterText = string.Empty;
            }
        }

        /// <summary>
        /// Deletions, group updates, reference refactors and delete-undo all reset the filter, so
        /// the list is shown unfiltered after the change.
        /// </summary>
        private void ViewModelOnScreenpartsDeleted(object sender, EventArgs e)
        {
            this.ClearFilterText();
        }

        private void OnGroupsUpdated(EventArgs e)
        {
            this.ClearFilterText();
        }

        private void OnReferenceRefactorEnded(ReferenceRefactorEndedEventArgs obj)
        {
            ClearFilterText();
        }

        private void OnDeleteUndoClick(object sender, RoutedEventArgs e)
        {
            this.ClearFilterText();
        }

        private void OnDeleteEndedEvent(DeleteEndedEventArgs obj)
        {
            // Reads the active project's deleted files from the undo service; the filter is
            // cleared only when one of their second values ends in ".screenpart", and the reset is
            // run through RunOnUi.
            var deletedFiles = this.DesignerServices.EnvironmentServices.FileUndoService.GetDeletedFiles(this.DesignerServices.EnvironmentServices.ActiveProject);
            if (deletedFiles.Any(f => f.Item2.EndsWith(".screenpart")))
            {
                UIElementExtensions.RunOnUi(new Action(this.ClearFilterText), false);
            }
        }

        private void LibrariesNewLibrarySectionShown(object sender, EventArgs e)
        {
            // Resets both the normal viewer and the viewer used when the list is empty.
            this.LibrariesScrollViewer.ScrollToTop();
            this.LibrariesScrollViewerWhenEmpty.ScrollToTop();
        }
    }

    /// <summary>
    /// An Expander that ignores presses and releases of Up, Down and Enter and passes every other
    /// key to the base Expander.
    /// </summary>
    public class ExtendedExpander : Expander
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Enter)
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Enter)
            {
                base.OnKeyUp(e);
            }
        }
    }

    [TemplateVisualState(Name = "TextStates", GroupName = "NonEmpty")]
    [TemplateVisualState(Name = "TextStates", GroupName = "Empty")]
    public class ExtendedTextBox : WatermarkedTextBox
    {
        /// <summary>
        /// Uses the WatermarkedTextBox default style, so it renders with the same template as its
        /// base.
        /// </summary>
        public ExtendedTextBox()
        {
            this.DefaultStyleKey = typeof(WatermarkedTextBox);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Left and Right are withheld from base handling; every other key is processed
            // normally.
            if (e.Key != Key.Left && e.Key != Key.Right)
            {
                base.OnKeyDown(e);
            }
        }
    }
}
