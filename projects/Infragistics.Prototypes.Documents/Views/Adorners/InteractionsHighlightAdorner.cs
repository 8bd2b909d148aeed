/*
 * Outlines an adorned element and, while the pointer is over it, opens a popup that lists the
 * element's active scene transitions. Hovering an entry opens a second popup that previews the
 * transition's target, and an entry's EditState handler starts editing that transition.
 * UpdateRelativeProperties collapses the adorner when the model or any ancestor is hidden;
 * otherwise it reloads the list and repositions the outline whenever the bounds change.
 * OnAdornerCreated wires the mouse, popup and adorner-service handlers, and OnAdornerDisposed
 * removes that same set, so the two lists must stay paired. The provider hands its one
 * ContextMenuTask to every adorner it pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{

    public partial class InteractionsHighlightAdorner : BaseUserControlAdorner
    {
        #region Fields
        /// <summary>
        /// While this task reports a displayed context menu, hovering does not open the actions
        /// popup, and a menu that opens closes it.
        /// </summary>
        private readonly ContextMenuTask _contextMenuTask;
        /// <summary>
        /// The action entry the state preview was last opened for. It is the element the preview is
        /// lifted above when it would overflow the viewport's bottom, and it stays null until the
        /// first preview opens.
        /// </summary>
        private FrameworkElement _displayingPopupFor;
        /// <summary>
        /// Set on entering any hover part and cleared on leaving or on starting an edit.
        /// AdornerShown reopens the actions popup only while it is true.
        /// </summary>
        private bool _mouseInsideAdorner;
        #endregion Fields

        #region Constructor
        public InteractionsHighlightAdorner(InteractionsHighlightAdornerProvider provider, ContextMenuTask contextMenuTask)
            : base(provider, false)
        {
            InitializeComponent();
            // WPF makes a named resource only when it is first looked up (and then fills the fields of the names in it).
            CloseActionsPopup = (System.Windows.Media.Animation.Storyboard)Resources["CloseActionsPopup"];
            // Its animation gets the popup as its target: the parameterless Begin() and Stop() resolve no
            // Storyboard.TargetName for a storyboard in the resources.
            System.Windows.Media.Animation.Storyboard.SetTarget(CloseActionsPopup.Children[0], ActionsPopup);
            _contextMenuTask = contextMenuTask;
            _contextMenuTask.ContextMenuOpenedChanged += ContextMenuOpenedChanged;
        }
        #endregion Constructor

        #region Public methods

        public override void ElementUnloaded(DataObject model, FrameworkElement visual)
        {
            base.ElementUnloaded(model, visual);
            // An unloaded element must not leave its outline or popup trigger on screen.
            Visibility = Visibility.Collapsed;
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            var services = (ViewDesignerServices)Services;
            var lastBounds = GetAdornerBounds();

            // A hidden model or ancestor collapses the adorner. The change to Rect.Empty is
            // reported only when there were previous bounds.
            if (services.TreeServices.IsAnyAncestorOrSelfHidden(model))
            {
                Visibility = Visibility.Collapsed;
                if (!lastBounds.IsEmpty)
                    NotifyBoundsChanged(lastBounds, Rect.Empty);
                return;
            }

            var viewBounds = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual)
                                      .TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));

            // Unchanged bounds skip the interaction reload as well, so the list is refreshed only
            // when the bounds change.
            if (viewBounds == lastBounds)
                return;

            #region Load Interactions

            LoadInteractions(services);
            Visibility = Visibility.Visible;

            #endregion Load Interactions

            Canvas.SetLeft(this, viewBounds.X);
            Canvas.SetTop(this, viewBounds.Y);
            // The Rectangle covers the transformed visual bounds, and its mouse enter and leave
            // events drive the actions popup.
            Rectangle.Width = viewBounds.Width;
            Rectangle.Height = viewBounds.Height;

            NotifyBoundsChanged(lastBounds, viewBounds);
        } 
        #endregion Public methods

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            // The outline, the popup border and the preview content share one pair of handlers.
            // Moving the pointer from the outline into a popup fires a leave, which begins the
            // close storyboard, and then an enter, which stops it.
            Rectangle.MouseEnter += AdornerMouseEnter;
            Rectangle.MouseLeave += AdornerMouseLeave;
            ActionsPopupBorder.MouseEnter += AdornerMouseEnter;
            ActionsPopupBorder.MouseLeave += AdornerMouseLeave;
            StatePreviewPopupContent.MouseEnter += AdornerMouseEnter;
            StatePreviewPopupContent.MouseLeave += AdornerMouseLeave;
            Services.AdornerHandlingServices.AdornerHid += AdornerHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown += AdornerHandlingServicesAdornerShown;
            // The position is recomputed when a popup opens and again whenever its content
            // resizes. PositionPopupInsideViewPort does nothing while the content still has zero
            // size.
            ActionsPopup.Opened += ActionsPopupUpdatePosition;
            ActionsPopupBorder.SizeChanged += ActionsPopupUpdatePosition;
            StatePreviewPopup.Opened += StatePreviewUpdatePosition;
            StatePreviewPopupContent.SizeChanged += StatePreviewUpdatePosition;;
        }

        protected override void OnAdornerDisposed()
        {
            Rectangle.MouseEnter -= AdornerMouseEnter;
            Rectangle.MouseLeave -= AdornerMouseLeave;
            ActionsPopupBorder.MouseEnter -= AdornerMouseEnter;
            ActionsPopupBorder.MouseLeave -= AdornerMouseLeave;
            StatePreviewPopupContent.MouseEnter -= AdornerMouseEnter;
            StatePreviewPopupContent.MouseLeave -= AdornerMouseLeave;
            Services.AdornerHandlingServices.AdornerHid -= AdornerHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown -= AdornerHandlingServicesAdornerShown;
            ActionsPopup.Opened -= ActionsPopupUpdatePosition;
            ActionsPopupBorder.SizeChanged -= ActionsPopupUpdatePosition;
            StatePreviewPopup.Opened -= StatePreviewUpdatePosition;
            StatePreviewPopupContent.SizeChanged -= StatePreviewUpdatePosition;

            Visibility = Visibility.Collapsed;
            base.OnAdornerDisposed();
        }

        private void AdornerMouseLeave(object sender, MouseEventArgs e)
        {
            // Closing runs through the storyboard rather than setting IsOpen, and a later enter on
            // any hover part cancels it with Stop().
            CloseActionsPopup.Begin();
            _mouseInsideAdorner = false;
        }

        private void AdornerMouseEnter(object sender, MouseEventArgs e)
        {
            if (_contextMenuTask.DisplayingContextMenu)
                return;

            // The offsets are reset to 0 so the viewport check measures the popup at its default
            // place, not at a shift left over from an earlier placement.
            CloseActionsPopup.Stop();
            ActionsPopup.IsOpen = true;
            ActionsPopup.HorizontalOffset = 0;
            ActionsPopup.VerticalOffset = 0;

            PositionPopupInsideViewPort(ActionsPopup, ActionsPopupBorder, Rectangle);
            _mouseInsideAdorner = true;
        }

        private void LoadInteractions(ViewDesignerServices services)
        {
            var list = new List<InteractionViewModel>();
            // Each active transition becomes one row. A row is marked defined at the current state
            // when its source scene is the current scene, and marked as currently editing when its
            // target's scene is the current scene. The cast requires the adorned model to be a
            // ViewElement.
            foreach (SceneTransition transition in services.SceneEditorServices.GetActiveTransitions((ViewElement)AdornedModel))
            {
                list.Add(new InteractionViewModel()
                {
                    Label = transition.InteractionPresentForm,
                    Transition = transition,
                    IsDefinedAtCurrentState = transition.SourceScene == services.SceneEditorServices.CurrentScene,
                    IsCurrentlyEditing = transition.Target.Scene == services.SceneEditorServices.CurrentScene,
                });
            }
            Interactions.ItemsSource = list;
        }

        private void ActionMouseEnter(object sender, MouseEventArgs e)
        {
            var action = (FrameworkElement)sender;
            var target = ((InteractionViewModel)action.DataContext).Transition.Target;
            var services = (ViewDesignerServices)Services;
            // The target info arrives in a callback, and a failed load opens no preview. The
            // preview is placed 10 units right of and below the pointer, measured relative to the
            // preview popup. _displayingPopupFor is set before IsOpen, so the Opened handler
            // positions the preview against this entry.
            TargetInfoLoader.GetTargetInfo(services, target, result =>
            {
                if (!result.Succeeded)
                    return;

                TargetInfo info = result.Data;
                StatePreview.TargetInfo = info;
                // The final flag is true only when the target has a scene or is a NavigateTarget,
                // and the loaded info reports no error.
                StatePreview.UpdateHoveredTargetText(target.Scene, services.SceneEditorServices.CurrentScene, (target.Scene != null || target is NavigateTarget) && info.ErrorKind == ToolBars.States.ErrorKind.None);

                var point = e.GetPosition(StatePreviewPopup);
                StatePreviewPopup.HorizontalOffset = point.X + 10;
                StatePreviewPopup.VerticalOffset = point.Y + 10;
                _displayingPopupFor = action;
                StatePreviewPopup.IsOpen = true;
            });
        }

        private void ActionMouseLeave(object sender, MouseEventArgs e)
        {
            StatePreviewPopup.IsOpen = false;
        }

        private void EditState(object sender, EventArgs ea)
        {
            // Both popups are closed and the hover flag cleared before the edit starts, so
            // AdornerShown cannot reopen the actions popup afterwards.
            StatePreviewPopup.IsOpen = false;
            CloseActionsPopup.Begin();
            _mouseInsideAdorner = false;
            var action = (FrameworkElement)sender;
            var transition = ((InteractionViewModel)action.DataContext).Transition;
            ((ViewDesignerServices)Services).SceneEditorServices.EditTransition(transition, null);
        }

        private void PositionPopupInsideViewPort(Popup popup, FrameworkElement content, FrameworkElement displayOnTopOfElementIfDoesntFit)
        {
            // Zero-size content has not been measured yet. The Opened and SizeChanged handlers
            // call this method again once it has a size.
            if (content.ActualHeight == 0 || content.ActualWidth == 0)
                return;

            // Any ArgumentException abandons the adjustment and keeps the current offsets. This
            // includes ArgumentNullException from TransformToVisual when there is no Canvas
            // ancestor or no anchor element has been set yet.
            try
            {
                var canvas = this.FindVisualAncestorByType<Canvas>();
                var point =
                    popup.TransformToVisual(canvas)
                        .Transform(new Point(0d, 0d));
                // The popup's origin is taken into canvas coordinates and then into model-view
                // coordinates, so it can be compared with the viewport. A popup that already fits
                // keeps its offsets.
                var bounds = Services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(new Rect(point.X, point.Y, content.ActualWidth, content.ActualHeight));
                if (Services.ViewportServices.Viewport.Contains(bounds))
                    return;

                if (bounds.Bottom > Services.ViewportServices.Viewport.Bottom)
                {
                    var pointOnPanelCoordinates = displayOnTopOfElementIfDoesntFit
                        .TransformToVisual(popup)
                        .Transform(new Point(0d, 0d));
                    // On a bottom overflow, the popup is lifted so the content ends at the
                    // anchor's top edge. An anchor origin at Y = -30 relative to the popup and a
                    // content height of 80 give an offset of -110.
                    popup.VerticalOffset = pointOnPanelCoordinates.Y - content.ActualHeight;
                }

                if (bounds.Right > Services.ViewportServices.Viewport.Right)
                    popup.HorizontalOffset = Services.ViewportServices.Viewport.Right - bounds.Right;
            }
            catch (ArgumentException)
            {
            }
        }

        private void StatePreviewUpdatePosition(object sender, EventArgs e)
        {
            // The preview is anchored to the entry it was last opened for.
            PositionPopupInsideViewPort(StatePreviewPopup, StatePreviewPopupContent, _displayingPopupFor);
        }

        private void ActionsPopupUpdatePosition(object sender, EventArgs e)
        {
            PositionPopupInsideViewPort(ActionsPopup, ActionsPopupBorder, Rectangle);
        }

        private void AdornerHandlingServicesAdornerShown(object sender, AdornerToHideEventArgs e)
        {
            // The popup reopens only if the pointer was still inside the adorner's hover parts.
            if (_mouseInsideAdorner)
                ActionsPopup.IsOpen = true;
        }

        private void AdornerHandlingServicesAdornerHid(object sender, AdornerToHideEventArgs e)
        {
            ActionsPopup.IsOpen = false;
        }

        private void ContextMenuOpenedChanged(object sender, EventArgs e)
        {
            // Only the opening of a context menu closes the popup; closing the menu does not
            // reopen it.
            if (_contextMenuTask.DisplayingContextMenu)
                ActionsPopup.IsOpen = false;
        }
    }

    [UsesItemPolicy(typeof(InteractionsHighlightPolicy))]
    public class InteractionsHighlightAdornerProvider : ReusableAdornerProvider<InteractionsHighlightAdorner>
    {
                /// <summary>
                /// Passed unchanged to every pooled adorner, so they all react to the same context
                /// menu.
                /// </summary>
                private ContextMenuTask _contextMenuTask;

        public InteractionsHighlightAdornerProvider(DesignerServices services, ContextMenuTask contextMenuTask)
            : base(services)
        {
            _contextMenuTask = contextMenuTask;
        }

        protected override InteractionsHighlightAdorner CreatePooledAdorner()
        {
            return new InteractionsHighlightAdorner(this, _contextMenuTask);
        }
    }
}
