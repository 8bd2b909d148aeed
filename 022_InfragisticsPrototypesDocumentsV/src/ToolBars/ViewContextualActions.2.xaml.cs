/*
 * A toolbar control that offers alignment, distribution and layering (z-order) commands for the
 * tree nodes held in ApplyOnElements. Setting Services fills the layering shortcut labels, and
 * setting ApplyOnElements decides which option panels are visible, collapsing the whole control
 * when none are. Each button handler turns the nodes into their model objects and passes them
 * either to ZOrderActions or, narrowed to top-level elements, to the alignment services inside a
 * named transaction. While a layering or alignment popup is open, the control holds focus and
 * listens for Escape to close both popups, then gives focus back to the design surface.
 */
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu;
using Infragistics.Prototypes.Services;
using System.Windows.Input;
using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Interaction logic for ViewContextualActions.xaml
    /// </summary>
    public partial class ViewContextualActions : UserControl
    {
        // Using a DependencyProperty as the backing store for Services.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof(ViewDesignerServices), typeof(ViewContextualActions), new PropertyMetadata(ServicesChanged));

        // Using a DependencyProperty as the backing store for ApplyOnElements.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ApplyOnElementsProperty =
            DependencyProperty.Register("ApplyOnElements", typeof(System.Collections.Generic.ICollection<DataObjectTreeNode>), typeof(ViewContextualActions), new PropertyMetadata(ApplyOnElementsChanged));

        public ViewContextualActions()
        {
            InitializeComponent();

            // Close the options popups on escape key
            this.LayeringOptions.Opened += this.AlignmentLayeringOptionsOpened;
            // Both popups share one pair of handlers, so Escape closes both whichever one is open.
            this.AlignmentOptions.Opened += this.AlignmentLayeringOptionsOpened;

            this.LayeringOptions.Closed += this.AlignmentLayeringOptionsClosed;
            // The Closed handler removes the key listener added on open, so the listener is
            // attached only between an open and its close.
            this.AlignmentOptions.Closed += this.AlignmentLayeringOptionsClosed;
        }

        /// <summary>
        /// Every handler and Initialize dereference this value, so it has to be set before the
        /// control is used; each new value re-reads the shortcut labels through ServicesChanged.
        /// </summary>
        public ViewDesignerServices Services
        {
            get { return (ViewDesignerServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        /// <summary>
        /// Visibility is recomputed only when a different collection is assigned; adding to or
        /// removing from the same collection does not raise the change callback.
        /// </summary>
        public System.Collections.Generic.ICollection<DataObjectTreeNode> ApplyOnElements
        {
            get { return (System.Collections.Generic.ICollection<DataObjectTreeNode>)GetValue(ApplyOnElementsProperty); }
            set { SetValue(ApplyOnElementsProperty, value); }
        }

        /// <summary>
        /// Returns an UI element that acts as a group for group messages (enabled / visible) see: <see cref="ActionsHelper.CollapseSiblingsAction">
        /// ActionsHelper.CollapseSiblingsAction</see>.
        /// </summary>
        public FrameworkElement GroupControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets all the model elements that this <see cref="ViewContextualActions"/> instance's custom
        /// actions will be applied to.
        /// </summary>
        private ICollection<DataObject> ApplyOnElementsModel
        {
            get
            {
                if (this.ApplyOnElements == null)
                    return null;

                // Nodes keep their order and their count, and a node with no model adds a null
                // entry; for example, three selected nodes give a list of three models.
                return this.ApplyOnElements.Select(element => element.Model).ToList();
            }
        }

        private ICollection<DataObject> ApplyOnElementsModelTopElements
        {
            get
            {
                // Requires ApplyOnElements to be non-null; the HashSet drops duplicate models
                // before the top-level filter runs, and a new list is built on every read.
                return this.Services.TreeHelper.GetTopLevelElements(new HashSet<DataObject>(ApplyOnElementsModel)).ToList();
            }
        }

        public static void ServicesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var viewContextualActions = (ViewContextualActions)obj;
            // Only refreshes the shortcut label texts; the panel visibilities depend on
            // ApplyOnElements and are not touched here.
            viewContextualActions.Initialize();
        }

        public static void ApplyOnElementsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var viewContextualActions = (ViewContextualActions)obj;
            // Both refreshes must run first because the line below reads the panel visibilities
            // they set.
            viewContextualActions.RefreshAlignmentVisibility();
            viewContextualActions.RefreshLayeringVisibility();

            // For example, one selected element whose parent supports layering hides alignment and
            // distribution but shows layering, so the control stays visible.
            viewContextualActions.Visibility = 
                viewContextualActions.AlignmentOptionsPanel.Visibility == Visibility.Visible ||
                viewContextualActions.DistributeOptions.Visibility == Visibility.Visible ||
                viewContextualActions.LayeringOptionsPanel.Visibility == Visibility.Visible
                    ? Visibility.Visible
                    : Visibility.Collapsed;
        }

        public void Initialize()
        {
            // The label texts come from the action manager's current mapping for each z-order
            // shortcut.
            this.BringToFrontShortCut.Text = this.Services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.BringToFront);
            this.BringForwardShortCut.Text = this.Services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.BringForward);
            this.SendToBackShortCut.Text = this.Services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.SendToBack);
            this.SendBackwardShortCut.Text = this.Services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.SendBackward);
        }
        
        private void AlignmentLayeringOptionsOpened(object sender, EventArgs e)
        {
            // Focus is taken so that KeyDown events reach this control while a popup is open.
            this.Focus();
            this.KeyDown += this.PopupKeyDownEvent;
        }

        private void AlignmentLayeringOptionsClosed(object sender, EventArgs e)
        {
            this.KeyDown -= this.PopupKeyDownEvent;
            // Keyboard input goes back to the designer once the popup closes.
            this.Services.Surface.FocusDesignSurface();
        }

        private void PopupKeyDownEvent(object sender, KeyEventArgs args)
        {
            // Other keys are left unhandled and continue to route normally.
            if (args.Key != Key.Escape)
                return;

            this.LayeringOptions.IsOpen = false;
            this.AlignmentOptions.IsOpen = false;
            
            // Marking Escape as handled stops it from routing further once the popups are closed.
            args.Handled = true;
        }
        
        private void RefreshAlignmentVisibility()
        {
            // Alignment needs at least two elements and distribution at least three; with a Count
            // of 2, the align buttons show and the distribute buttons stay hidden.
            this.AlignmentOptionsPanel.Visibility = this.ApplyOnElements.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
            this.DistributeOptions.Visibility = this.ApplyOnElements.Count > 2 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void RefreshLayeringVisibility()
        {
            // Collects the distinct non-null parents of the selected models, skipping nodes that
            // have no model or no parent.
            var parents =
                ApplyOnElements.Select(e => e.Model == null ? null : this.Services.GetParent(e.Model)).Where(m => m != null).Distinct();

            // A single parent without layering support hides the panel for the whole selection;
            // with no parents at all, Any is false and the panel is shown.
            var isControlDiffServiceMetadata =
                parents.Any(m => !
                    this.Services.ControlDesignServices.GetMetadata(m).SupportsLayering)
                    ? Visibility.Collapsed
                    : Visibility.Visible;
                
            this.LayeringOptionsPanel.Visibility = isControlDiffServiceMetadata;
        }

        private void OnSendToBack(object sender, RoutedEventArgs e)
        {
            // Z-order actions receive every selected model, including nested ones, unlike the
            // alignment handlers, which use only the top-level subset.
            ZOrderActions.SendToBack(this.Services, ApplyOnElementsModel);
        }

        private void OnSendBackward(object sender, RoutedEventArgs e)
        {
            ZOrderActions.SendBackward(this.Services, ApplyOnElementsModel);
        }

        private void OnBringToFront(object sender, RoutedEventArgs e)
        {
            ZOrderActions.BringToFront(this.Services, ApplyOnElementsModel);
        }

        private void OnBringForward(object sender, RoutedEventArgs e)
        {
            ZOrderActions.BringForward(this.Services, ApplyOnElementsModel);
        }
    
        private void AlignLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // The top-level set is computed inside the lambda, so it is read when the transaction
            // runs the action and not when the button is clicked.
            this.Services.ExecuteInsideTransaction("Align Left", () => this.Services.AlignmentServices.AlignLeft(ApplyOnElementsModelTopElements));
        }

        private void DistributeHorizontallyButtonClick(object sender, RoutedEventArgs e)
        {
            // Distribution uses the same top-level subset as alignment; the button is shown only
            // when more than two nodes are selected.
            this.Services.ExecuteInsideTransaction("Distribute Horizontally", () => this.Services.AlignmentServices.DistributeHorizontally(this.ApplyOnElementsModelTopElements));
        }

        private void DistributeVerticallyButtonClick(object sender, RoutedEventArgs e)
        {
            this.Services.ExecuteInsideTransaction("Distribute Vertically", () => this.Services.AlignmentServices.DistributeVertically(this.ApplyOnElementsModelTopElements));
        }

        private void AlignCenterButtonClick(object sender, RoutedEventArgs e)
        {
            this.Services.ExecuteInsideTransaction("Align Center", () => this.Services.AlignmentServices.AlignHorizontalCenter(this.ApplyOnElementsModelTopElements));
        }

        private void AlignRightButtonClick(object sender, RoutedEventArgs e)
        {
            this.Services.ExecuteInsideTransaction("Align Right", () => this.Services.AlignmentServices.AlignRight(this.ApplyOnElementsModelTopElements));
        }

        private void AlignTopButtonClick(object sender, RoutedEventArgs e)
        {
            this.Services.ExecuteInsideTransaction("Align Top", () => this.Services.AlignmentServices.AlignTop(this.ApplyOnElementsModelTopElements));
        }

        private void AlignMiddleButtonClick(object sender, RoutedEventArgs e)
        {
            this.Services.ExecuteInsideTransaction("Align Middle", () => this.Services.AlignmentServices.AlignVerticalCenter(this.ApplyOnElementsModelTopElements));
        }

        private void AlignBottomButtonClick(object sender, RoutedEventArgs e)
        {
            this.Services.ExecuteInsideTransaction("Align Bottom", () => this.Services.AlignmentServices.AlignBottom(this.ApplyOnElementsModelTopElements));
        }
    }
}
