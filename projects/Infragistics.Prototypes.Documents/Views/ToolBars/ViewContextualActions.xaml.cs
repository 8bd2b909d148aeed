/*
 * Shows toolbar popups with z-order, alignment and distribute commands for the elements selected
 * in the designer. Setting Services fills the shortcut labels of the four z-order entries. Setting
 * ApplyOnElements decides which panels show and collapses the whole control when none do. Opening
 * either popup moves focus here and adds an Escape handler that closes both popups; closing a
 * popup removes that handler and returns focus to the design surface. Z-order buttons act on every
 * selected model, while align and distribute buttons act on the top-level elements inside a named
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ViewContextualActions : UserControl
    {
        /// <summary>
        /// Services must be set before ApplyOnElements changes or a button is clicked, because the
        /// visibility refresh and every command read from it; each change reruns Initialize.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof (ViewDesignerServices), typeof (ViewContextualActions),
                new PropertyMetadata(ServicesChanged));

        /// <summary>
        /// Holds the selected tree nodes; each change reruns the panel visibility logic in
        /// ApplyOnElementsChanged.
        /// </summary>
        public static readonly DependencyProperty ApplyOnElementsProperty =
            DependencyProperty.Register("ApplyOnElements",
                typeof (ICollection<DataObjectTreeNode>), typeof (ViewContextualActions),
                new PropertyMetadata(ApplyOnElementsChanged));

        public ViewContextualActions()
        {
            InitializeComponent();
            // Both popups share the same opened and closed handlers, so focus and Escape behave
            // the same for layering and alignment.
            LayeringOptions.Opened += AlignmentLayeringOptionsOpened;
            AlignmentOptions.Opened += AlignmentLayeringOptionsOpened;

            LayeringOptions.Closed += AlignmentLayeringOptionsClosed;
            AlignmentOptions.Closed += AlignmentLayeringOptionsClosed;

        }

        public ViewDesignerServices Services
        {
            get { return (ViewDesignerServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        public ICollection<DataObjectTreeNode> ApplyOnElements
        {
            get { return (ICollection<DataObjectTreeNode>)GetValue(ApplyOnElementsProperty); }
            set { SetValue(ApplyOnElementsProperty, value); }
        }


        public FrameworkElement GroupControl
        {
            get { return this; }
        }

        /// <summary>
        /// Builds a new list with each selected node's model, or returns null when no collection is
        /// set; the z-order commands use this full set.
        /// </summary>
        private ICollection<DataObject> ApplyOnElementsModel
        {
            get { return ApplyOnElements == null ? null : ApplyOnElements.Select(element => element.Model).ToList(); }
        }


        /// <summary>
        /// Keeps only the ViewElement models and puts them in a HashSet, so each one is passed once
        /// to the tree helper's top-level filter; other model types are dropped here.
        /// </summary>
        private ICollection<DataObject> ApplyOnElementsModelTopElements
        {
            get
            {
                return Services.TreeHelper.GetTopLevelElements(new HashSet<ViewElement>(ApplyOnElementsModel.OfType<ViewElement>())).ToList<DataObject>();
            }
        }

        /// <summary>
        /// Runs on any change of Services, so the shortcut labels always come from the current
        /// services.
        /// </summary>
        public static void ServicesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var viewContextual = (ViewContextualActions) obj;
            viewContextual.Initialize();
        }

        /// <summary>
        /// The panels are refreshed first because the control's own visibility depends on them: it
        /// shows when the alignment, distribute or layering panel is visible, and is collapsed
        /// otherwise.
        /// </summary>
        public static void ApplyOnElementsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var viewContextual = (ViewContextualActions) obj;
            viewContextual.RefreshAlignmentVisibility();
            viewContextual.RefreshLayeringVisibility();
            viewContextual.Visibility =
                viewContextual.AlignmentOptionsPanel.Visibility == Visibility.Visible ||
                viewContextual.DistributeOptions.Visibility == Visibility.Visible
                || viewContextual.LayeringOptionsPanel.Visibility == Visibility.Visible
                    ? Visibility.Visible
                    : Visibility.Collapsed;
        }

        public void Initialize()
        {
            // Each label shows the shortcut text that the action manager maps to the matching
            // designer z-order action.
            BringToFrontShortCut.Text = Services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.DesignerBringToFront);
            BringForwardShortCut.Text = Services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.DesignerBringForward);
            SendToBackShortCut.Text = Services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.DesignerSendToBack);
            SendBackwardShortCut.Text = Services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.DesignerSendBackward);
        }


        /// <summary>
        /// Focus lets this control receive key presses while a popup is open. The KeyDown handler
        /// is added on each open and removed on each close, so a matched open and close leaves no
        /// handler attached.
        /// </summary>
        private void AlignmentLayeringOptionsOpened(object sender, EventArgs e)
        {
            Focus();
            KeyDown += PopupKeyDownEvent;
        }

        private void AlignmentLayeringOptionsClosed(object sender, EventArgs e)
        {
            KeyDown -= PopupKeyDownEvent;

            // Opened moved keyboard focus to this control, so closing gives it back to the design
            // surface.
            Services.Surface.FocusDesignSurface();
        }

        private void PopupKeyDownEvent(object sender, KeyEventArgs args)
        {
            // Only Escape is handled: it closes both popups, whichever is open, and marks the key
            // handled so it goes no further.
            switch (args.Key)
            {
                case Key.Escape:
                    LayeringOptions.IsOpen = false;
                    AlignmentOptions.IsOpen = false;
                    args.Handled = true;
                    break;
            }

            
        }

        private void RefreshAlignmentVisibility()
        {
            // If any non-null selected model has alignment disabled, both the alignment and
            // distribute panels are hidden; null nodes are skipped in this check.
            if(ApplyOnElements.Any(element => element != null && !Services.AlignmentServices.AlignmentEnabledFor(element.Model)))
            {
                AlignmentOptionsPanel.Visibility = Visibility.Collapsed;
                DistributeOptions.Visibility = Visibility.Collapsed;
                return;
            }
            // Aligning needs at least two elements and distributing at least three. For example,
            // with 2 selected only alignment shows, and with 3 both show.
            AlignmentOptionsPanel.Visibility = ApplyOnElements.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
            DistributeOptions.Visibility = ApplyOnElements.Count > 2 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void RefreshLayeringVisibility()

        {
            // Any BootstrapBox in the selection hides the layering panel before parent metadata is
            // checked.
            if(ApplyOnElements.Any(element => element.Model is BootstrapBox ))
            {
                LayeringOptionsPanel.Visibility = Visibility.Collapsed;
                return;
            }

            // Layering is judged by the parents of the selected models, not the models themselves.
            // Nodes with no model or no parent are dropped, and a parent shared by several nodes
            // is counted once.
            var selectedModels =
                ApplyOnElements
                    .Select(e => e.Model == null ? null : Services.GetParent(e.Model))
                    .Where(m => m != null)
                    .Distinct();


            // The panel shows only when no distinct parent's metadata reports SupportsLayering as
            // false; if no parents are found it shows.
            var hasElementsThatDontSupportLayering = selectedModels.Any(m => Services.ControlDesignServices.GetMetadata(m).SupportsLayering == false);

            LayeringOptionsPanel.Visibility = !hasElementsThatDontSupportLayering ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnSendToBack(object sender, RoutedEventArgs e)
        {
            // The z-order commands receive the full list of selected models, not the top-level
            // subset, and no transaction is opened here.
            ZOrderActions.SendToBack(Services, ApplyOnElementsModel);
        }

        private void OnSendBackward(object sender, RoutedEventArgs e)
        {
            ZOrderActions.SendBackward(Services, ApplyOnElementsModel);
        }

        private void OnBringToFront(object sender, RoutedEventArgs e)
        {
            ZOrderActions.BringToFront(Services, ApplyOnElementsModel);
        }

        private void OnBringForward(object sender, RoutedEventArgs e)
        {
            ZOrderActions.BringForward(Services, ApplyOnElementsModel);
        }

        private void AlignLeftButtonClick(object sender, RoutedEventArgs e)
        {
            // Each align and distribute command runs inside a transaction named after the action
            // and acts only on the top-level selected elements, so nested selections do not move
            // twice with their parent.
            Services.ExecuteInsideTransaction("Align Left", () =>
                                       Services.AlignmentServices.AlignLeft(ApplyOnElementsModelTopElements));
        }

        private void DistributeHorizontallyButtonClick(object sender, RoutedEventArgs e)
        {
            Services.ExecuteInsideTransaction("Distribute Horizontally", () =>
                                       Services.AlignmentServices.DistributeHorizontally(ApplyOnElementsModelTopElements));
        }

        private void DistributeVerticallyButtonClick(object sender, RoutedEventArgs e)
        {
            Services.ExecuteInsideTransaction("Distribute Vertically", () =>
                                       Services.AlignmentServices.DistributeVertically(ApplyOnElementsModelTopElements));
        }

        private void AlignCenterButtonClick(object sender, RoutedEventArgs e)
        {
            Services.ExecuteInsideTransaction( "Align Center",()=>
                                       Services.AlignmentServices.AlignHorizontalCenter(ApplyOnElementsModelTopElements));
        }

        private void AlignRightButtonClick(object sender, RoutedEventArgs e)
        {
            Services.ExecuteInsideTransaction("Align Right",()=>
                                       Services.AlignmentServices.AlignRight(ApplyOnElementsModelTopElements));
        }

        private void AlignTopButtonClick(object sender, RoutedEventArgs e)
        {
            Services.ExecuteInsideTransaction("Align Top",()=>
                                       Services.AlignmentServices.AlignTop(ApplyOnElementsModelTopElements));
        }

        private void AlignMiddleButtonClick(object sender, RoutedEventArgs e)
        {
            Services.ExecuteInsideTransaction( "Align Middle",()=>
                                       Services.AlignmentServices.AlignVerticalCenter(ApplyOnElementsModelTopElements));
        }

        private void AlignBottomButtonClick(object sender, RoutedEventArgs e)
        {
            Services.ExecuteInsideTransaction( "Align Bottom",()=>
                                       Services.AlignmentServices.AlignBottom(ApplyOnElementsModelTopElements));
        }
    }
}
