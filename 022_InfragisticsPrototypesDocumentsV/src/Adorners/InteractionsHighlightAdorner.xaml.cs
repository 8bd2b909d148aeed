/*
 * Draws a hover rectangle over a view element and, while the mouse is over it, shows a popup
 * listing the element's active interactions (transitions). Hovering a listed interaction loads its
 * target through TargetInfoLoader and opens a state-preview popup; activating one hands the
 * transition to SceneEditorServices for editing. UpdateRelativeProperties hides the adorner when
 * the element is not visible, hidden or clipped; otherwise it tracks the element's bounds and
 * reloads the interaction list. Handlers attached in OnAdornerCreated are detached in
 * OnAdornerDisposed, which lets the provider reuse instances. Both popups are moved to stay inside
 * the viewport whenever they open or their content changes size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using ViewControl = Infragistics.Prototypes.Model.Views.Control;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class InteractionsHighlightAdorner : BaseUserControlAdorner
    {
        private readonly ContextMenuTask _contextMenuTask;
        private readonly TargetInfoLoader _targetInfoLoader;

        /// <summary>
        /// Action element whose state preview is open; it is the anchor used when that preview must
        /// be moved up to fit.
        /// </summary>
        private FrameworkElement _displayingPopupFor;
        /// <summary>
        /// True between a MouseEnter and the next MouseLeave or edit; it decides whether the
        /// actions popup reopens when adorners are shown again.
        /// </summary>
        private bool _mouseInsideAdorner;

        public InteractionsHighlightAdorner(
            InteractionsHighlightAdornerProvider provider, ContextMenuTask contextMenuTask, TargetInfoLoader targetInfoLoader)
            : base(provider, false)
        {
            this.InitializeComponent();
            this._contextMenuTask = contextMenuTask;
            this._targetInfoLoader = targetInfoLoader;
            // Closes the actions popup whenever the shared context-menu task starts displaying a
            // menu.
            this._contextMenuTask.ContextMenuOpenedChanged += ContextMenuOpenedChanged;
            this.SetZIndex(AdornerIndex.Light);
        }

        public bool IsModelEnabled
        {
            get { return (bool)this.GetValue(IsModelEnabledProperty); }
            set { this.SetValue(IsModelEnabledProperty, value); }
        }
        /// <summary>
        /// Set by UpdateIsModelEnabled from the model's IsEnabled value; defaults to false until a
        /// value is read.
        /// </summary>
        public static readonly DependencyProperty IsModelEnabledProperty =
            DependencyProperty.Register("IsModelEnabled", typeof(bool), typeof(InteractionsHighlightAdorner), new PropertyMetadata(false));

        public bool IsModelSelected
        {
            get { return (bool)this.GetValue(IsModelSelectedProperty); }
            set { this.SetValue(IsModelSelectedProperty, value); }
        }
        /// <summary>
        /// Set together with IsModelEnabled, and only when that value could be read.
        /// </summary>
        public static readonly DependencyProperty IsModelSelectedProperty =
            DependencyProperty.Register("IsModelSelected", typeof(bool), typeof(InteractionsHighlightAdorner), new PropertyMetadata(false));

        public override void ElementUnloaded(DataObject model, FrameworkElement visual)
        {
            base.ElementUnloaded(model, visual);

            this.Visibility = Visibility.Collapsed;
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            var services = (ViewDesignerServices)this.Services;

            Rect prevBounds = this.GetAdornerBounds();

            var node = services.TreeServices.Tree.Find(model);

            // The element counts as hidden when its visual is not visible, when it or any ancestor
            // is hidden, or when its tree node is being clipped.
            if (!visual.IsVisible() || 
                services.TreeServices.IsAnyAncestorOrSelfHidden(model) ||
                services.TreeServices.IsBeingClipped(node))
            {
                this.Visibility = Visibility.Collapsed;
                // Reports the move to Rect.Empty only once; later calls while hidden raise no
                // further bounds change.
                if (!prevBounds.IsEmpty)
                {
                    this.NotifyBoundsChanged(prevBounds, Rect.Empty);
                }
                return;
            }

            Rect newBounds = services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(0, 0, this.AdornedVisual.ActualWidth, this.AdornedVisual.ActualHeight));

            // Unchanged bounds also skip LoadInteractions, so the interaction list is refreshed
            // only when the element moves, resizes or reappears.
            if (newBounds == prevBounds)
            {
                return;
            }

            this.LoadInteractions(services);
            this.Visibility = Visibility.Visible;

            Canvas.SetLeft(this, newBounds.X);
            Canvas.SetTop(this, newBounds.Y);

            this.Rectangle.Width = newBounds.Width;
            this.Rectangle.Height = newBounds.Height;

            this.NotifyBoundsChanged(prevBounds, newBounds);

            // Refreshes enabled and selected flags after each bounds change.
            this.UpdateIsModelEnabled();
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            this.AdornedModel.PropertyChanged += AdornedModelPropertyChanged;
            // The rectangle and both popup contents share the same enter and leave handlers.
            // Moving from the rectangle into a popup fires a MouseEnter that stops the close
            // storyboard the MouseLeave just started.
            this.Rectangle.MouseEnter += this.AdornerMouseEnter;
            this.Rectangle.MouseLeave += this.AdornerMouseLeave;
            this.ActionsPopupBorder.MouseEnter += this.AdornerMouseEnter;
            this.ActionsPopupBorder.MouseLeave += this.AdornerMouseLeave;
            this.StatePreviewPopupContent.MouseEnter += this.AdornerMouseEnter;
            this.StatePreviewPopupContent.MouseLeave += this.AdornerMouseLeave;
            // Adorners hidden and shown through AdornerHandlingServices close and, if the mouse is
            // still inside, reopen the actions popup.
            this.Services.AdornerHandlingServices.AdornerHid += this.AdornerHandlingServicesAdornerHid;
            this.Services.AdornerHandlingServices.AdornerShown += this.AdornerHandlingServicesAdornerShown;
            // Repositioning runs on open and again on SizeChanged, because content that has not
            // been measured has zero size and is skipped.
            this.ActionsPopup.Opened += this.ActionsPopupUpdatePosition;
            this.ActionsPopupBorder.SizeChanged += this.ActionsPopupUpdatePosition;
            this.StatePreviewPopup.Opened += this.StatePreviewUpdatePosition;
            this.StatePreviewPopupContent.SizeChanged += this.StatePreviewUpdatePosition;

            this.Services.SelectionServices.SelectionChanged += this.SelectionServicesSelectionChanged;
            this.Services.SelectionServices.SubSelectionChanged += this.SelectionServicesSubSelectionChanged;
        }

        protected override void OnAdornerDisposed()
        {
            // Removes every subscription made in OnAdornerCreated, so a pooled instance holds no
            // handlers for its previous model. The base disposal runs last.
            this.AdornedModel.PropertyChanged -= AdornedModelPropertyChanged;
            this.Rectangle.MouseEnter -= this.AdornerMouseEnter;
            this.Rectangle.MouseLeave -= this.AdornerMouseLeave;
            this.ActionsPopupBorder.MouseEnter -= this.AdornerMouseEnter;
            this.ActionsPopupBorder.MouseLeave -= this.AdornerMouseLeave;
            this.StatePreviewPopupContent.MouseEnter -= this.AdornerMouseEnter;
            this.StatePreviewPopupContent.MouseLeave -= this.AdornerMouseLeave;
            this.Services.AdornerHandlingServices.AdornerHid -= this.AdornerHandlingServicesAdornerHid;
            this.Services.AdornerHandlingServices.AdornerShown -= this.AdornerHandlingServicesAdornerShown;
            this.ActionsPopup.Opened -= this.ActionsPopupUpdatePosition;
            this.ActionsPopupBorder.SizeChanged -= this.ActionsPopupUpdatePosition;
            this.StatePreviewPopup.Opened -= StatePreviewUpdatePosition;
            this.StatePreviewPopupContent.SizeChanged -= StatePreviewUpdatePosition;

            this.Services.SelectionServices.SelectionChanged -= this.SelectionServicesSelectionChanged;
            this.Services.SelectionServices.SubSelectionChanged -= this.SelectionServicesSubSelectionChanged;

            this.Visibility = Visibility.Collapsed;

            base.OnAdornerDisposed();
        }

        private void SelectionServicesSubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
        {
            this.UpdateIsModelEnabled();
        }

        private void SelectionServicesSelectionChanged(object sender, Infragistics.Designers.Services.SelectionChangedEventArgs e)
        {
            this.UpdateIsModelEnabled();
        }

        private void AdornedModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Other property changes do not affect the enabled state.
            if (e.Property == ViewControl.IsEnabledProperty)
            {
               this.UpdateIsModelEnabled();
            }
        }

        private void AdornerMouseLeave(object sender, MouseEventArgs e)
        {
            // Starts the close storyboard instead of closing at once; an enter on any of the three
            // hover elements stops it.
            this.CloseActionsPopup.Begin();
            this._mouseInsideAdorner = false;
        }

        private void AdornerMouseEnter(object sender, MouseEventArgs e)
        {
            // No actions popup while a context menu is shown.
            if (this._contextMenuTask.DisplayingContextMenu)
            {
                return;
            }

            this.CloseActionsPopup.Stop();
            this.ActionsPopup.IsOpen = true;
            // Offsets are reset before positioning, because PositionPopupInsideViewPort measures
            // from the popup's current place and only adds a shift when the popup overflows. A
            // shift from an earlier opening would otherwise carry over.
            this.ActionsPopup.HorizontalOffset = 0;
            this.ActionsPopup.VerticalOffset = 0;
            this.PositionPopupInsideViewPort(this.ActionsPopup, this.ActionsPopupBorder, this.Rectangle);
            this._mouseInsideAdorner = true;
        }

        private void LoadInteractions(ViewDesignerServices services)
        {
            var inters = new List<InteractionViewModel>();

            // One view model for each active transition of the element. It is marked as defined
            // here when the transition starts in the current scene, and as currently editing when
            // its target's scene is the current scene.
            foreach (var transition in services.SceneEditorServices.GetActiveTransitions((ViewElement)this.AdornedModel, true))
            {
                var view = new InteractionViewModel
                {
                    Label = transition.InteractionPresentForm,
                    Transition = transition,
                    IsDefinedAtCurrentState = (transition.SourceScene == services.SceneEditorServices.CurrentScene),
                    IsCurrentlyEditing = (transition.Target.Scene == services.SceneEditorServices.CurrentScene),
                };
                inters.Add(view);
            }

            // Replaces the whole list rather than updating items in place.
            this.Interactions.ItemsSource = inters;
        }

        private void UpdateIsModelEnabled()
        {
            // Looks up the IsEnabled member by name only when the model's data type lists that
            // property; otherwise member is null.
            var member = this.AdornedModel.GetDataType().GetProperties(true, false).Any(p => p == ViewControl.IsEnabledProperty) ?
                            this.AdornedModel.GetDataType().GetProperty(((DataMember)ViewControl.IsEnabledProperty).Name) : null;
            bool val;

            // The value is formatted as text and parsed, so only "True" or "False" (any case)
            // succeed. If the member is missing or the parse fails, both dependency properties
            // keep their previous values, including IsModelSelected.
            if (member != null && Boolean.TryParse(Convert.ToString(member.GetValue(this.AdornedModel)), out val))
            {
                this.IsModelEnabled = val; 
                this.IsModelSelected = this.Services.SelectionServices.IsSelectedOrSubselected(this.AdornedModel);
            }
        }

        private void ActionMouseEnter(object sender, MouseEventArgs e)
        {
            var action = (FrameworkElement)sender;
            // Each action's DataContext is an InteractionViewModel; the preview is for its
            // transition's target scene instance.
            SceneInstance scene = ((InteractionViewModel)action.DataContext).Transition.Target;

            var services = (ViewDesignerServices)this.Services;

            // The preview is filled and opened only in the loader's callback, and only on success;
            // a failed result leaves the popup closed.
            this._targetInfoLoader.GetTargetInfo(scene, result =>
            {
                if (!result.Succeeded)
                {
                    return;
                }

                TargetInfo info = result.Data;

                this.StatePreview.CurrentScene = services.SceneEditorServices.CurrentScene;
                this.StatePreview.TargetInfo = info;

                Point position = e.GetPosition(this.StatePreviewPopup);
                // Places the preview 10 units right of and below the pointer position relative to
                // the popup. For example, a pointer at (40, 25) gives offsets (50, 35).
                this.StatePreviewPopup.HorizontalOffset = position.X + 10;
                this.StatePreviewPopup.VerticalOffset = position.Y + 10;
                this._displayingPopupFor = action;

                this.StatePreviewPopup.IsOpen = true;
            });
        }

        private void ActionMouseLeave(object sender, MouseEventArgs e)
        {
            // Closing also clears the preview's target and scene, so a reopened preview never
            // shows stale data.
            this.StatePreviewPopup.IsOpen = false;
            this.StatePreview.TargetInfo = null;
            this.StatePreview.CurrentScene = null;
        }

        private void EditState(object sender, EventArgs ea)
        {
            this.StatePreviewPopup.IsOpen = false;
            this.StatePreview.TargetInfo = null;
            this.StatePreview.CurrentScene = null;

            this.CloseActionsPopup.Begin();
           
            // Cleared so an AdornerShown event during the edit does not reopen the actions popup.
            this._mouseInsideAdorner = false;

            var element = (FrameworkElement)sender;

            var services = (ViewDesignerServices)this.Services;
            services.SceneEditorServices.EditTransition(((InteractionViewModel)element.DataContext).Transition, null);
        }

        private void PositionPopupInsideViewPort(Popup popup, FrameworkElement content, FrameworkElement displayOnTopOfElementIfDoesntFit)
        {
            // Zero size means the content has not been laid out yet; the SizeChanged subscription
            // calls this method again once it has.
            if (content.ActualHeight == 0 || content.ActualWidth == 0)
            {
                return;
            }

            try
            {
                var parent = this.FindVisualAncestorByType<Canvas>();

                // Popup origin relative to the nearest Canvas ancestor, combined with the content
                // size and then mapped into model-view coordinates for comparison with the
                // viewport.
                var offsetToViewPort = popup.TransformToVisual(parent).Transform(new Point(0, 0));

                var adornerBounds = new Rect(offsetToViewPort.X, offsetToViewPort.Y, content.ActualWidth, content.ActualHeight);

                var modelBounds = this.Services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(adornerBounds);

                // A popup fully inside the viewport keeps its offsets.
                if (this.Services.ViewportServices.Viewport.Contains(modelBounds))
                {
                    return;
                }

                if (modelBounds.Bottom > this.Services.ViewportServices.Viewport.Bottom)
                {
                    // On bottom overflow the popup is lifted so its bottom edge sits at the top of
                    // the anchor element: the anchor's origin in popup coordinates minus the
                    // content height.
                    Point moveUpTo = displayOnTopOfElementIfDoesntFit.TransformToVisual(popup).Transform(new Point(0, 0));
                    popup.VerticalOffset = moveUpTo.Y - content.ActualHeight;
                }

                if (modelBounds.Right > this.Services.ViewportServices.Viewport.Right)
                {
                    // On right overflow the offset becomes the negative overflow. For example, a
                    // viewport right edge of 800 and popup bounds ending at 850 give a horizontal
                    // offset of -50.
                    popup.HorizontalOffset = this.Services.ViewportServices.Viewport.Right - modelBounds.Right;
                }
            }
            catch (ArgumentException)
            {
            }
        }

        private void StatePreviewUpdatePosition(object sender, EventArgs e)
        {
            this.PositionPopupInsideViewPort(this.StatePreviewPopup, this.StatePreviewPopupContent, this._displayingPopupFor);
        }

        private void ActionsPopupUpdatePosition(object sender, EventArgs e)
        {
            // Each open or resize of the actions popup also refreshes the enabled and selected
            // flags.
            this.UpdateIsModelEnabled();
            this.PositionPopupInsideViewPort(this.ActionsPopup, this.ActionsPopupBorder, this.Rectangle);
        }

        private void AdornerHandlingServicesAdornerShown(object sender, AdornerToHideEventArgs e)
        {
            if (this._mouseInsideAdorner)
            {
                // Reopens only if the mouse was still over the adorner; otherwise the popup stays
                // closed.
                this.ActionsPopup.IsOpen = true;
            }
        }

        private void AdornerHandlingServicesAdornerHid(object sender, AdornerToHideEventArgs e)
        {
            this.ActionsPopup.IsOpen = false;
        }

        private void ContextMenuOpenedChanged(object sender, EventArgs e)
        {
            // Only opening a menu matters here; closing it does not reopen the popup.
            if (this._contextMenuTask.DisplayingContextMenu)
            {
                this.ActionsPopup.IsOpen = false;
            }
        }
    }
}
