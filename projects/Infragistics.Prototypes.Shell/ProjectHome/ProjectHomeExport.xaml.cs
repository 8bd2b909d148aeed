/*
 * Code-behind for the project export dialog, which pairs two trees (views and storyboards) with a
 * thumbnail preview and name and type inputs. ShowDialog builds the window and its
 * ProjectHomeExportViewModel and shows it. When a tree loads, node check boxes are filled from
 * each document's or state's IsSelected, and NodeCheckedChanged writes user changes back. Hovering
 * a node previews its thumbnail and leaving restores _oldThumbnail, which a selection change also
 * updates. Every layout pass re-hooks the hover handlers, since node controls may not exist yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Controls.Menus;


namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// Interaction logic for ProjectHomeExport.xaml
    /// </summary>
    public partial class ProjectHomeExport : Infragistics.Prototypes.Controls.ExtendedChildWindow
    {
        /// <summary>
        /// Image that OnNodeMouseLeave restores; set by selection changes and saved again on each
        /// mouse enter before the hover preview replaces it.
        /// </summary>
        ImageSource _oldThumbnail;

        public ProjectHomeExport()
        {
            InitializeComponent();
            HasCloseButton = true;
            // LayoutUpdated fires after every layout pass, so node controls that were null on
            // earlier passes get hooked once they appear.
            this.LayoutUpdated += OnLayoutUpdated;
        }

        public static void ShowDialog(Project project, IDictionary<DocRef, IEnumerable<string>> selectedFiles, bool exportAll, IShellServices services, IList<ProjectFileViewModel> allDocuments)
        {
            var exportWindow = new ProjectHomeExport();
            // The window's Close is handed to the view model so the view model can dismiss the
            // dialog.
            var viewModel = new ProjectHomeExportViewModel(project, selectedFiles, exportAll, exportWindow.Close, services, allDocuments);
            exportWindow.DataContext = viewModel;
            // Exporting everything uses a 500-wide window; a partial export uses 700.
            exportWindow.RootVisual.Width = exportAll ? 500 : 700;
            exportWindow.Show();
        }

        void SelectionChange(object sender, NodeSelectionEventArgs e)
        {
            // An empty selection leaves the current thumbnail in place.
            if (!e.CurrentSelectedNodes.Any())
                return;

            // Passing true makes this thumbnail the one a mouse leave returns to.
            DisplayThumbnail(e.CurrentSelectedNodes[0].Data, true);
        }

        /// <summary>
        /// A document shows its default state's thumbnail and a state shows its own; any other data
        /// leaves the image as it is, and that unchanged image is still saved when the flag is set.
        /// </summary>
        void DisplayThumbnail(object viewModel, bool revertToThisThumbnaulFromNowOn)
        {
            var docViewModel = viewModel as ProjectFileViewModel;
            if (docViewModel != null)
            {
                ThumbnailImage.Source = docViewModel.DefaultStateViewModel.StateThumbnail;
            }
            else
            {
                var viewViewModel = viewModel as ProjectFileStateViewModel;
                if (viewViewModel != null)
                    ThumbnailImage.Source = viewViewModel.StateThumbnail;
            }

            if (revertToThisThumbnaulFromNowOn)
                _oldThumbnail = ThumbnailImage.Source;
        }

        void NodeCheckedChanged(object sender, NodeEventArgs e)
        {
            var doc = e.Node.Data as ProjectFileViewModel;
            if (doc != null)
            {
                // An indeterminate (null) check counts as not selected, as it does for states
                // below.
                if (e.Node.IsChecked.HasValue)
                    doc.IsSelected = e.Node.IsChecked.Value;
                else
                    doc.IsSelected = false;
            }
            else
            {
                var viewState = e.Node.Data as ProjectFileStateViewModel;
                if (viewState != null)
                {
                    viewState.IsSelected = e.Node.IsChecked.HasValue && e.Node.IsChecked.Value;
                }
            }

            // The annotations option is enabled only while the view model reports at least one
            // view selected.
            checkAnnotations.IsEnabled = ((ProjectHomeExportViewModel)DataContext).HasViewsSelected();
        }

        void SelectAllClick(object sender, RoutedEventArgs e)
        {
            SelectAllNodes(this.TreeViews);
            SelectAllNodes(this.TreeStoryboards);
        }

        /// <summary>
        /// Checks parents and their direct children only; deeper levels are not visited.
        /// </summary>
        static void SelectAllNodes(XamDataTree tree)
        {
            foreach (var parentNode in tree.Nodes)
            {
                parentNode.IsChecked = true;
                foreach (var childNode in parentNode.Nodes)
                {
                    childNode.IsChecked = true;
                }
            }
        }

        void OnLayoutUpdated(object sender, EventArgs e)
        {
            RegisterMouseOver(this.TreeViews);
            RegisterMouseOver(this.TreeStoryboards);

            // Only the views tree is normalised; the storyboards tree is not passed to
            // CheckTreeState.
            CheckTreeState(TreeViews);
        }

        /// <summary>
        /// A checked parent forces each direct child checked. An indeterminate parent becomes
        /// unchecked when every child is explicitly false: children false, false give false, while
        /// false, null stay null. A null parent with no children also becomes false, because All is
        /// true on an empty list.
        /// </summary>
        void CheckTreeState(XamDataTree tree)
        {
            foreach (var parentNode in tree.Nodes)
            {
                if (parentNode.IsChecked != null)
                {
                    if (parentNode.IsChecked.Value)
                    {
                        foreach (var childNode in parentNode.Nodes)
                        {
                            childNode.IsChecked = true;
                        }
                        continue;
                    }
                }

                if (parentNode.IsChecked == null)
                    if (parentNode.Nodes.All(node => node.IsChecked != null && !node.IsChecked.Value))
                        parentNode.IsChecked = false;
            }
        }

        void RegisterMouseOver(XamDataTree tree)
        {
            foreach (var parentNode in tree.Nodes)
            {
                if (parentNode.Control != null)
                {
                    // Removing before adding keeps one subscription per control, even though this
                    // runs on every layout pass.
                    parentNode.Control.MouseEnter -= OnNodeMouseEnter;
                    parentNode.Control.MouseEnter += OnNodeMouseEnter;
                    parentNode.Control.MouseLeave -= OnNodeMouseLeave;
                    parentNode.Control.MouseLeave += OnNodeMouseLeave;

                    // Children are only reached when their parent already has a control.
                    foreach (var childNode in parentNode.Nodes)
                    {
                        if (childNode.Control != null)
                        {
                            childNode.Control.MouseEnter -= OnNodeMouseEnter;
                            childNode.Control.MouseEnter += OnNodeMouseEnter;
                            childNode.Control.MouseLeave -= OnNodeMouseLeave;
                            childNode.Control.MouseLeave += OnNodeMouseLeave;                           
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both trees raise this, and each call re-syncs both trees from the view model. The first
        /// view node is selected when views exist; the storyboards tree selects its first node only
        /// when the views tree is empty.
        /// </summary>
        void OnTreeLoaded(object sender, RoutedEventArgs e)
        {
            CheckTreeNodes(this.TreeViews);
            CheckTreeNodes(this.TreeStoryboards);
            checkAnnotations.IsEnabled = ((ProjectHomeExportViewModel)DataContext).HasViewsSelected();

            if (sender == this.TreeViews)
            {
                if (this.TreeViews.Nodes.Any())
                    this.TreeViews.SelectionSettings.SelectedNodes.Add(this.TreeViews.Nodes[0]);
            }

            if (sender == this.TreeStoryboards)
            {
                if (!this.TreeViews.Nodes.Any())
                {
                    if (this.TreeStoryboards.Nodes.Any())
                        this.TreeStoryboards.SelectionSettings.SelectedNodes.Add(this.TreeStoryboards.Nodes[0]);
                }
            }
        }

        void OnNodeMouseLeave(object sender, MouseEventArgs e)
        {
            ThumbnailImage.Source = _oldThumbnail;
        }

        void OnNodeMouseEnter(object sender, MouseEventArgs e)
        {
            var node = (sender as XamDataTreeNodeControl);
            // Saves what is shown now so leaving the node restores it rather than an older
            // selection.
            _oldThumbnail = ThumbnailImage.Source;

            // Passing false keeps the hover preview temporary.
            DisplayThumbnail(node.Node.Data, false);
        }

        static void CheckTreeNodes(XamDataTree tree)
        {
            foreach (var parentNode in tree.Nodes)
            {
                // Only parent nodes are assigned from view models here; child check states are
                // only read.
                CheckNode(parentNode);

                var childChecked = false;
                foreach (var childNode in parentNode.Nodes)
                {
                    if (childNode.IsChecked != null)
                    {
                        if (childNode.IsChecked.Value)
                            childChecked = true;
                    }
                }

                // A parent is expanded when at least one direct child is checked true.
                if (childChecked)
                    parentNode.IsExpanded = true;
            }
        }

        static void CheckNode(XamDataTreeNode node)
        {
            // A document is tested before a state; data of any other type leaves the node's check
            // state unchanged.
            var doc = node.Data as ProjectFileViewModel;
            if (doc != null)
            {
                node.IsChecked = doc.IsSelected;
                return;
            }

            var viewState = node.Data as ProjectFileStateViewModel;
            if (viewState != null)
            {
                node.IsChecked = viewState.IsSelected;
            }
        }

        void OnTreeGotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing one tree clears the other's selection, so at most one tree shows a selected
            // node.
            if (sender == this.TreeViews)
            {
                this.TreeStoryboards.SelectionSettings.SelectedNodes.Clear();
            }
            
            if (sender == this.TreeStoryboards)
            {
                this.TreeViews.SelectionSettings.SelectedNodes.Clear();
            }
        }

        void OnZipNameTextChanged(object sender, TextChangedEventArgs e)
        {
            // The zip name is applied only while ZipContents is checked; any exception from
            // setting FileName is caught and ignored.
            if (ZipContents.IsChecked == true)
            {
                var viewModel = DataContext as ProjectHomeExportViewModel;
                try
                {
                    viewModel.FileName = ZipName.Text;
                }
                catch (Exception)
                {
                }
            }
        }

        void OnPdfNameTextChanged(object sender, TextChangedEventArgs e)
        {
            var viewModel = DataContext as ProjectHomeExportViewModel;
            try
            {
                // Unlike the zip name, the PDF name is applied without checking any option, with
                // exceptions likewise ignored.
                viewModel.FileName = PdfName.Text;
            }
            catch (Exception)
            {
            }
        }

        void OnRadioChanged(object sender, RoutedEventArgs e)
        {
            // The checked radio picks the export type; the first one checks before a view model is set.
            var viewModel = DataContext as ProjectHomeExportViewModel;
            if (viewModel != null)
            {
                // PdfExport maps to Pdf, FileAssetsExport to Files, and any other radio to Png.
                viewModel.ExportType = sender == PdfExport ? ProjectHomeExportViewModel.ExportTypes.Pdf
                    : sender == FileAssetsExport ? ProjectHomeExportViewModel.ExportTypes.Files
                    : ProjectHomeExportViewModel.ExportTypes.Png;
            }
        }
    }
}
