/*
 * Hosts the contextual property editor as a movable adorner on the design surface, next to the
 * current selection, and switches it between a full editor and a minimized config button.
 * Selection, undo/redo, interactive operation, viewport and profile events all feed into
 * UpdateVisibility or UpdatePosition. UpdatePosition either places the editor automatically with
 * CalculateAdornerBounds or, once the user has dragged it, only keeps it inside the viewport. The
 * minimize and maximize storyboards set `_animating`, and positioning is skipped until their
 * Completed handlers clear it. Event subscriptions are made in OnAdornerCreated and released in
 * OnAdornerDisposed, so both must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Services;
using Infragistics.Designers;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class PropertyEditorAdorner : BaseUserControlAdorner
    {
        #region Members

        private const int EditorMargin = 5;
        /// <summary>
        /// Smallest horizontal strip, in model-view units, that stays visible when the editor is
        /// pushed past the right edge of the viewport.
        /// </summary>
        private const int MoveRightMargin = 30;
        /// <summary>
        /// Smallest part of the editor's width that stays visible when it is pushed past the left
        /// edge of the viewport.
        /// </summary>
        private const int MoveLeftMargin = 50;
        /// <summary>
        /// Smallest vertical strip that stays visible when the editor is pushed past the bottom of
        /// the viewport.
        /// </summary>
        private const int MoveBottomMargin = 20;
        private readonly ControlPropertyEditorBoundViewModel _viewModel;
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Adorners whose on-screen bounds are merged into the selection bounds, so the editor is
        /// placed beside them as well as beside the selected elements.
        /// </summary>
        private readonly List<Infragistics.Designers.Features.IAdorner> _adornersToConsiderForPositioning;
        /// <summary>
        /// Set while an undo/redo transaction is running, so automatic placement is frozen until
        /// the transaction ends.
        /// </summary>
        private bool _fixBounds;
        /// <summary>
        /// True while a minimize or maximize storyboard runs; UpdatePosition does nothing in that
        /// window so it cannot fight the animation.
        /// </summary>
        private bool _animating;
        /// <summary>
        /// Set when the adorner-handling services hide this adorner by request; it forces the
        /// adorner to Collapsed in UpdateVisibility.
        /// </summary>
        private bool _adornerExplicitlyHid;
        /// <summary>
        /// LayoutRoot's explicit size captured before the minimize storyboard, and written back
        /// when the storyboard completes.
        /// </summary>
        private double _widthBeforeMinimize;
        private double _heightBeforeMinimize;
        /// <summary>
        /// Offset of the mouse inside the adorner when a drag begins; EditorMoved subtracts it so
        /// the editor does not jump under the cursor.
        /// </summary>
        private Point _mousePositionInAdorner;
        /// <summary>
        /// Once true, automatic placement beside the selection stops and the editor only gets
        /// nudged back into the viewport. Minimizing or dismissing clears it.
        /// </summary>
        private bool _editorMovedByUser;
        #endregion // Members
        #region events

        /// <summary>
        /// Raised with null event args when the view model reports that the editor was closed.
        /// </summary>
        public event EventHandler<EventArgs> Dismissed;

        #endregion // events
        #region constructor
        public PropertyEditorAdorner(ViewDesignerServices services, List<Infragistics.Designers.Features.IAdorner> adornersToConsiderForPositioning)
            : base(services, false)
        {
            // The view model is bound to the current selection before it becomes the editor's
            // DataContext, so the first layout already shows the selection's properties.
            InitializeComponent();
            SetZIndex(AdornerIndex.SelectionOutline);
            SizeChanged += this.OnSizeChanged;
            _services = services;
            _viewModel = new ControlPropertyEditorBoundViewModel(services) { CanBeMoved = true };
            _viewModel.Dismissed += this.ControlPropertyEditorDismissed;
            _adornersToConsiderForPositioning = adornersToConsiderForPositioning;
            this.UpdateViewModelBasedOnCurrentSelection();
            ControlPropertyEditor.DataContext = _viewModel;
            ControlPropertyEditor.EditorMoved += this.EditorMoved;
            ControlPropertyEditor.EditorMovedBegin += this.EditorMovedBegin;
            ControlPropertyEditor.OpacityEditorOpened += this.OpacityEditorOpened;
            ControlPropertyEditor.OpacityEditorClosed += this.OpacityEditorClosed;

            MinimizeAdorner.Completed += this.MinimizeAdornerCompleted;
            MaximizeAdorner.Completed += this.MaximizeAdornerCompleted;

            // Applies the profile's minimized or expanded state and the hidden flag at once,
            // without animation, before the adorner is loaded.
            this.UpdateVisibility();

            // The Escape key handler is attached to the application root visual on load and
            // detached on unload, so Escape works wherever focus sits.
            Loaded += this.AdornerLoaded;
            Unloaded += this.AdornerUnloaded;
        }
        #endregion // constructor

        #region Methods
        public double ScrollBarHorizontalMargin { get; set; }
        public double ScrollBarVerticalMargin { get; set; }


        /// <summary>
        /// A user-moved editor minimizes at once and returns to automatic placement. Otherwise the
        /// storyboard shrinks the adorner from its current actual size to the desired size of the
        /// config button.
        /// </summary>
        public void ConfigAndPlayMinimizeStoryboard()
        {
            if (_editorMovedByUser)
            {
                MinimizeWithoutAnimation();
            }
            else
            {
                _widthBeforeMinimize = LayoutRoot.Width;
                _heightBeforeMinimize = LayoutRoot.Height;
                this.MinimizeWidthAnimation.From = this.ActualWidth;
                this.MinimizeHeightAnimation.From = this.ActualHeight;
                // The config button has to be visible while it is measured, otherwise its
                // DesiredSize would be zero; it is collapsed again before the storyboard starts.
                this.PropertyEditorConfig.Visibility = Visibility.Visible;
                try
                {
                    this.PropertyEditorConfig.Measure(new Size(double.MaxValue, double.MaxValue));
                }
                catch
                {
                    this.MinimizeWithoutAnimation();
                    return;
                }

                // If the minimized button would need shifting to stay inside the viewport, the
                // layout is applied without animation instead.
                if (!this.GetSelectionBounds().IsEmpty)
                {
                    bool wasAdjusted;
                    this.CalculateAdornerBounds(false, out wasAdjusted);
                    if (wasAdjusted)
                    {
                        MinimizeWithoutAnimation();
                        return;
                    }
                }

                this.MinimizeWidthAnimation.To = this.PropertyEditorConfig.DesiredSize.Width;
                this.MinimizeHeightAnimation.To = this.PropertyEditorConfig.DesiredSize.Height;
                this.PropertyEditorConfig.Visibility = Visibility.Collapsed;
                _animating = true;
                // The full editor is hidden during the animation so only the resizing frame is
                // drawn.
                this.ControlPropertyEditor.Visibility = Visibility.Collapsed;
                this.MinimizeAdorner.Begin();
            }
        }

        /// <summary>
        /// Grows the adorner from the config button's actual size to the full editor's measured
        /// size. Both parts are made visible first so that measuring gives real sizes, and a
        /// measuring failure falls back to an immediate switch.
        /// </summary>
        public void ConfigAndPlayMaximizeStoryboard()
        {
            this.PropertyEditorConfig.Visibility = Visibility.Visible;
            this.OuterBorder.Visibility = Visibility.Visible;
            this.ControlPropertyEditor.Visibility = Visibility.Visible;
            try
            {
                this.OuterBorder.Measure(new Size(double.MaxValue, double.MaxValue));
                this.Measure(new Size(double.MaxValue, double.MaxValue));
            }
            catch
            {
                this.MaximizeWithoutAnimation();
                return;
            }

            if (!this.GetSelectionBounds().IsEmpty)
            {
                bool wasAdjusted;
                this.CalculateAdornerBounds(false, out wasAdjusted);
                if (wasAdjusted)
                {
                    MaximizeWithoutAnimation();
                    return;
                }
            }

            // Positioning runs before `_animating` is set, because UpdatePosition returns early
            // while an animation is flagged.
            this.UpdatePosition(true);
            this.MaximizeWidthAnimation.To = this.OuterBorder.DesiredSize.Width;
            this.MaximizeHeightAnimation.To = this.OuterBorder.DesiredSize.Height;
            this.MaximizeWidthAnimation.From = this.PropertyEditorConfig.ActualWidth;
            this.MaximizeHeightAnimation.From = this.PropertyEditorConfig.ActualHeight;

            _animating = true;
            this.PropertyEditorConfig.Visibility = Visibility.Collapsed;
            this.ControlPropertyEditor.Visibility = Visibility.Collapsed;

            this.MaximizeAdorner.Begin();
        }

        /// <summary>
        /// Intentionally empty: the editor's placement follows the selection bounds, not the
        /// adorned element's relative properties.
        /// </summary>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual){}

        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            // A new configuration cancels any earlier explicit hide.
            _adornerExplicitlyHid = false;
            #region workaround for layer transition.
            if (this.AdornedModel == _services.LayerManager.ActiveContent)
            {
                //when the layers are transitioning adorned purple border is active on design surface view model,
                //however design surface model is not active, this workaround handles the scenario..
                _viewModel.UpdateDisplayOnElements(new Content[] { _services.LayerManager.ActiveContent }, null);
                UpdateVisibility(adjustUserDefinedPositionForViewPort:true);
            }
            else
            {
                this.UpdateViewModelBasedOnCurrentSelection();
            }
            #endregion //workaround for layer transition.
        }

        /// <summary>
        /// The guards run in order: a collapsed or animating adorner, or one with no model, is left
        /// alone. A user-moved editor is only kept in the viewport. An empty selection, or a
        /// running transaction (`_fixBounds`), keeps the current position.
        /// </summary>
        internal void UpdatePosition(bool adjustUserDefinedPositionForViewPort = true, bool useActualSize = false)
        {
            if (this.Visibility == Visibility.Collapsed)
                return;

            if (_animating)
                return;

            if (this.AdornedModel == null)
                return;

            if (_editorMovedByUser)
            {
                this.AdjustUserDefinedPosition(adjustUserDefinedPositionForViewPort);
                return;
            }

            var selectionBounds = GetSelectionBounds();
            if (selectionBounds.IsEmpty)
                return;

            if (_fixBounds)
                return;

            bool wasAdjusted;
            var newBounds = this.CalculateAdornerBounds(useActualSize, out wasAdjusted);

            // While the editor overlaps the selection it is lifted to the aspect-ratio-handle
            // layer; otherwise it stays at the selection-outline layer.
            SetZIndex(newBounds.OverlapsWith(selectionBounds) ? AdornerIndex.AspectRatioHandles : AdornerIndex.SelectionOutline);

            // map the new bounds into adorner space and set the left/top accordingly
            var transform = Services.LayerServices.ModelViewToAdornerLayerTransformation;
            var adornerSpace = transform.TransformBounds(newBounds);
            var oldBounds = GetAdornerBounds();
            // Nothing is written and no bounds change is reported when the rounded target equals
            // the current bounds.
            if (adornerSpace == oldBounds)
                return;

            // Coordinates are truncated to whole units, which avoids blurry sub-pixel rendering of
            // the editor.
            Canvas.SetLeft(this, (int)adornerSpace.Left);
            Canvas.SetTop(this, (int)adornerSpace.Top);

            NotifyBoundsChanged(oldBounds, adornerSpace);
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            // The view model is bound before any selection or profile events can reach it.
            _viewModel.Bind();
            _fixBounds = false;
            ((ISelectionServices)Services.SelectionServices).SelectionChanged += this.SelectionChanged;
            this.Services.SelectionServices.SubSelectionChanged += this.SubSelectionChanged;
            this.Services.SelectionServices.BoundsChanged += this.OnSelectionBoundsChanged;
            this.Services.UndoRedoServices.Started += this.OnTransactionStarted;
            this.Services.UndoRedoServices.Ended += this.OnTransactionEnded;
            this.Services.InteractiveOperationsServices.OperationBegan += this.OnOperationStarted;
            this.Services.InteractiveOperationsServices.OperationEnded += this.OnOperationEnded;
            this.Services.ViewportServices.ViewportChanged += this.SurfaceViewportChanged;
            this.Services.AdornerHandlingServices.AdornerHid += this.AdornerHandlingHandlingServicesAdornerHid;
            this.Services.AdornerHandlingServices.AdornerShown += this.AdornerHandlingHandlingServicesAdornerShown;
            this.Services.EnvironmentServices.UserRoot.Profile.PropertyChanged += ProfilePropertyChanged;
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();
            // Positions without pushing a user-moved editor back into the viewport.
            this.UpdatePosition(false);
        }

        protected override void OnAdornerDisposed()
        {
            ((ISelectionServices)Services.SelectionServices).SelectionChanged -= this.SelectionChanged;
            this.Services.SelectionServices.SubSelectionChanged -= this.SubSelectionChanged;
            this.Services.SelectionServices.BoundsChanged -= this.OnSelectionBoundsChanged;
            this.Services.UndoRedoServices.Started -= this.OnTransactionStarted;
            this.Services.UndoRedoServices.Ended -= this.OnTransactionEnded;
            this.Services.InteractiveOperationsServices.OperationBegan -= this.OnOperationStarted;
            this.Services.InteractiveOperationsServices.OperationEnded -= this.OnOperationEnded;
            this.Services.ViewportServices.ViewportChanged -= this.SurfaceViewportChanged;
            this.Services.AdornerHandlingServices.AdornerHid -= this.AdornerHandlingHandlingServicesAdornerHid;
            this.Services.AdornerHandlingServices.AdornerShown -= this.AdornerHandlingHandlingServicesAdornerShown;
            this.Services.EnvironmentServices.UserRoot.Profile.PropertyChanged -= ProfilePropertyChanged;
            _viewModel.Unbind();
            // The base disposal runs last, after every handler that uses Services has been
            // removed.
            base.OnAdornerDisposed();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Marks the press handled so that clicking inside the editor does not reach the design
            // surface below and change the selection.
            e.Handled = true;
        }
        #endregion // Methods

        #region Event Handlers

        /// <summary>
        /// The storyboard changed the layout size, so the size saved before it is restored. The
        /// collapsed full editor and the visible config button give the minimized state.
        /// `_animating` is cleared only after UpdatePosition, so that call itself returns without
        /// placing.
        /// </summary>
        private void MinimizeAdornerCompleted(object sender, EventArgs e)
        {
            LayoutRoot.Width = _widthBeforeMinimize;
            LayoutRoot.Height = _heightBeforeMinimize;
            this.OuterBorder.Visibility = Visibility.Collapsed;
            this.PropertyEditorConfig.Visibility = Visibility.Visible;
            _editorMovedByUser = false;
            this.UpdatePosition();
            _animating = false;
        }
        private void MaximizeAdornerCompleted(object sender, EventArgs e)
        {
            // NaN returns LayoutRoot to automatic sizing, so the expanded editor can grow or
            // shrink with its content afterwards.
            LayoutRoot.Height = double.NaN;
            LayoutRoot.Width = double.NaN;
            _animating = false;
            this.ControlPropertyEditor.Visibility = Visibility.Visible;
        }

        private void AdornerLoaded(object sender, RoutedEventArgs e)
        {
            var currentScreen = Application.Current.RootVisual;
            // handledEventsToo is false, so Escape presses already handled by another element
            // never reach AdornerKeyDownEvent.
            currentScreen.AddHandler(KeyDownEvent, new KeyEventHandler(this.AdornerKeyDownEvent), false);
        }

        private void AdornerUnloaded(object sender, RoutedEventArgs e)
        {
            var currentScreen = Application.Current.RootVisual;
            // Removal works with a new delegate because delegates to the same method on the same
            // target compare equal.
            currentScreen.RemoveHandler(KeyDownEvent, new KeyEventHandler(this.AdornerKeyDownEvent));
        }

        /// <summary>
        /// Switches straight to the full editor and places it, keeping a user-defined position
        /// inside the viewport.
        /// </summary>
        private void MaximizeWithoutAnimation()
        {
            this.PropertyEditorConfig.Visibility = Visibility.Collapsed;
            this.OuterBorder.Visibility = Visibility.Visible;
            this.ControlPropertyEditor.Visibility = Visibility.Visible;
            this.UpdatePosition(true);
        }

        private void MinimizeWithoutAnimation()
        {
            // Clearing the moved flag makes the config button snap back beside the selection.
            _editorMovedByUser = false;
            this.OuterBorder.Visibility = Visibility.Collapsed;
            this.PropertyEditorConfig.Visibility = Visibility.Visible;
            this.UpdatePosition(true);
        }

        private void AdornerHandlingHandlingServicesAdornerShown(object sender, AdornerToHideEventArgs e)
        {
            // Only notifications about this kind of adorner change the explicit-hide flag, but
            // visibility is recomputed for any notification.
            if (e.IsPropertyEditorAdorner())
                _adornerExplicitlyHid = false;
            UpdateVisibility();
        }

        private void AdornerHandlingHandlingServicesAdornerHid(object sender, AdornerToHideEventArgs e)
        {
            if (e.IsPropertyEditorAdorner())
                _adornerExplicitlyHid = true;
            UpdateVisibility();
        }

        void ProfilePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property != Model.Profile.DisplayPropertyEditorOnRightClickOnlyProperty)
                return;

            // Toggling the right-click-only setting switches between minimized and expanded with
            // animation.
            UpdateVisibility(true);
        }

        private void PropertyEditorConfigClick(object sender, RoutedEventArgs e)
        {
            // Clicking the config button turns off right-click-only mode and saves the profile.
            // The resulting profile change event then plays the maximize animation through
            // ProfilePropertyChanged.
            this.Services.EnvironmentServices.UserRoot.Profile.DisplayPropertyEditorOnRightClickOnly = false;
            this.Services.EnvironmentServices.UpdateUserProfile();
            _services.InputServices.SetFocus();
        }

        /// <summary>
        /// Escape closes an expanded editor through the view model. A minimized one is expanded
        /// instead, by the same path as clicking the config button.
        /// </summary>
        private void AdornerKeyDownEvent(object sender, KeyEventArgs args)
        {
            if (args.Key != Key.Escape)
                return;

            if (!this.Services.EnvironmentServices.UserRoot.Profile.DisplayPropertyEditorOnRightClickOnly)
                this._viewModel.OnClose();
            else
                this.PropertyEditorConfigClick(this, null);
        }

        void ControlPropertyEditorDismissed(object sender, PropertyEditorClosedEventArgs e)
        {
            this.Dismiss();
        }

        void EditorMovedBegin(object sender, EditorMoveEventArgs e)
        {
            _mousePositionInAdorner = e.MouseArgs.GetPosition(this);
        }

        /// <summary>
        /// The new top-left corner is the mouse position in the parent canvas minus the grab
        /// offset. It is converted to model-view space, where it is clamped so that part of the
        /// editor stays reachable. Example: viewport right 1000, scrollbar margin 15, left 980: 980
        /// + 30 &gt; 985, so X moves by −25 to 955.
        /// </summary>
        private void EditorMoved(object sender, EditorMoveEventArgs e)
        {
            _editorMovedByUser = true;
            var parent = this.FindVisualAncestorByType<Canvas>();
            var mousePosition = e.MouseArgs.GetPosition(parent);
            var deltaPosition = new Point(mousePosition.X - _mousePositionInAdorner.X, mousePosition.Y - _mousePositionInAdorner.Y);
            var positionInModelView = Services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(new Rect(deltaPosition.X, deltaPosition.Y, ActualWidth, ActualHeight));

            if (positionInModelView.Left + MoveRightMargin > _services.ViewportServices.Viewport.Right - this.ScrollBarHorizontalMargin)
            {
                positionInModelView.X += ((_services.ViewportServices.Viewport.Right - this.ScrollBarHorizontalMargin) - (positionInModelView.Left + MoveRightMargin));
            }

            // Example: width 300, left −280, viewport left 0: right − 50 = −30 < 0, so X moves by
            // +30 and 50 units stay visible.
            if (positionInModelView.Right - MoveLeftMargin < _services.ViewportServices.Viewport.Left)
            {
                positionInModelView.X += (_services.ViewportServices.Viewport.Left - (positionInModelView.Right - MoveLeftMargin));
            }

            if (positionInModelView.Top < _services.ViewportServices.Viewport.Top)
            {
                positionInModelView.Y += _services.ViewportServices.Viewport.Top - positionInModelView.Top;
            }

            if (positionInModelView.Top + MoveBottomMargin > _services.ViewportServices.Viewport.Bottom - this.ScrollBarVerticalMargin)
            {
                positionInModelView.Y += (_services.ViewportServices.Viewport.Bottom - this.ScrollBarVerticalMargin) - (positionInModelView.Top + MoveBottomMargin);
            }

            var newPosition = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(positionInModelView);

            Canvas.SetLeft(this, (int)newPosition.X);
            Canvas.SetTop(this, (int)newPosition.Y);
        }

        /// <summary>
        /// Resets automatic placement so the next time the editor appears it is beside the
        /// selection again.
        /// </summary>
        private void Dismiss()
        {
            _editorMovedByUser = false;
            if (Dismissed != null)
            {
                Dismissed(this, null);
            }
        }

        private void OpacityEditorOpened(object sender, EventArgs e)
        {
            // While the opacity editor is open the adorner is drawn at 20% opacity and the other
            // editors are disabled; closing it restores both.
            this.Opacity = 0.2;
            ControlPropertyEditor.ExplicitPropertyEditor.DisableInactiveEditors();
        }
        private void OpacityEditorClosed(object sender, EventArgs e)
        {
            this.Opacity = 1;
            ControlPropertyEditor.ExplicitPropertyEditor.EnableAllEditors();
        }

        private void SelectionChanged(object sender, Infragistics.Designers.Services.SelectionChangedEventArgs e)
        {
            this.UpdateViewModelBasedOnCurrentSelection();
        }

        private void SubSelectionChanged(object sender, EventArgs e)
        {
            this.UpdateViewModelBasedOnCurrentSelection();
        }

        private void UpdateViewModelBasedOnCurrentSelection()
        {
            // Both the selection and the sub-selection go to the view model on every change of
            // either one.
            this._viewModel.UpdateDisplayOnElements(_services.SelectionServices.Selection, _services.SelectionServices.SubSelection);
        }

        private void OnSelectionBoundsChanged(object sender, EventArgs e)
        {
            // Not animated, and a user-moved editor is not pushed back into the viewport here.
            UpdateVisibility(false, true, false);
        }

        /// <summary>
        /// Places the editor 5 units right of the selection, top-aligned, with the measured or
        /// actual size, then shifts it into the viewport. wasAdjusted reports any shift. The size
        /// is applied in adorner space and the result is converted back to model-view space.
        /// </summary>
        private Rect CalculateAdornerBounds(bool uuseActualSize, out bool wasAdjusted)
        {
            const double margin = 5;

            var selectionBounds = this.GetSelectionBounds();
            wasAdjusted = false;

            Size desiredSize;
            if (uuseActualSize)
            {
                desiredSize = new Size(ActualWidth, ActualHeight);
            }
            else
            {
                // Measuring with unbounded space gives the editor's natural content size.
                Measure(new Size(double.MaxValue, double.MaxValue));
                desiredSize = DesiredSize;
            }

            // calculate the desired bounds, including the necessary adjustment to move things into the visible viewport
            var adornerBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation
                .TransformBounds(selectionBounds.MoveTo(selectionBounds.Right + margin, selectionBounds.Top))
                .ResizeTo(desiredSize.Width, desiredSize.Height);

            var adornerBoundsInModelView = Services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(adornerBounds);

            var viewport = this.Services.ViewportServices.Viewport;
            // Vertical overflow is handled on one side only: an editor below the viewport bottom,
            // less the scrollbar margin, is moved up; otherwise one above the top is moved down.
            if (viewport.Bottom - ScrollBarVerticalMargin < adornerBoundsInModelView.Bottom)
            {
                adornerBoundsInModelView = adornerBoundsInModelView.Move(0, viewport.Bottom - ScrollBarVerticalMargin - adornerBoundsInModelView.Bottom);
                wasAdjusted = true;
            }
            else if (viewport.Top > adornerBoundsInModelView.Top)
            {
                adornerBoundsInModelView = adornerBoundsInModelView.Move(0, viewport.Top - adornerBoundsInModelView.Top);
                wasAdjusted = true;
            }

            if (viewport.Left + ScrollBarHorizontalMargin > adornerBoundsInModelView.Left)
            {
                adornerBoundsInModelView = adornerBoundsInModelView.Move(viewport.Left + ScrollBarHorizontalMargin - adornerBoundsInModelView.Left, 0);
                wasAdjusted = true;
            }
            else if (viewport.Right < adornerBoundsInModelView.Right)
            {
                double left = selectionBounds.Left - adornerBoundsInModelView.Width - margin;
                if (viewport.Left < left)
                {
                    adornerBoundsInModelView = adornerBoundsInModelView.MoveTo(left, adornerBoundsInModelView.Top);
                }
                else
                {
                    adornerBoundsInModelView = adornerBoundsInModelView.Move(viewport.Right - adornerBoundsInModelView.Right, 0);
                }
                wasAdjusted = true;
            }

            return adornerBoundsInModelView;
        }

        /// <summary>
        /// Returns the bounds of the selection, taking into account any selected adorners that might extend the selection bounds
        /// </summary>
        private Rect GetSelectionBounds()
        {
            // Each merged adorner's size is multiplied by Zoom/100 before conversion. For example,
            // an adorner 100 wide at zoom 200 gives a rect 200 wide, while its canvas position is
            // used as is.
            var transform = this._services.LayerServices.AdornerLayerToModelViewTransformation;
            var bounds = this.Services.SelectionServices.Bounds;
            // An empty selection returns at once, so extra adorners never produce bounds without a
            // selection.
            if (bounds.IsEmpty)
                return bounds;

            foreach (var adorner in _adornersToConsiderForPositioning)
            {
               var fe = adorner as FrameworkElement;
               if (fe != null)
               {
                  var feBounds = transform.TransformBounds(new Rect(Canvas.GetLeft(fe),
                                         Canvas.GetTop(fe),
                                         fe.ActualWidth * _services.ViewportServices.Zoom / 100,
                                         fe.ActualHeight * _services.ViewportServices.Zoom / 100));
                  // Union of the running bounds and the adorner's bounds, built from the smallest
                  // X/Y and the largest Right/Bottom.
                  double x = Math.Min(bounds.X, feBounds.X);
                  double y = Math.Min(bounds.Y, feBounds.Y);
                  double w = Math.Max(feBounds.Right, bounds.Right) - x;
                  double h = Math.Max(feBounds.Bottom, bounds.Bottom) - y;
                  bounds = new Rect(x, y, w, h);
               }
            }

            return bounds;
        }

        private void AdjustUserDefinedPosition(bool adjustPositionForViewPort=true)
        {
            var uiBounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), ActualWidth, ActualHeight);

            var adornerBounds = _services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(uiBounds);


            // With the flag off, the user-defined position is left untouched.
            if (adjustPositionForViewPort)
            {
                if (!this._services.ViewportServices.Viewport.Contains(adornerBounds))
                {
                    adornerBounds = AdjustAdornerBoundsToFitToViewPort(adornerBounds);
                }

                var newUIBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(adornerBounds);

                Canvas.SetLeft(this, (int)newUIBounds.Left);
                Canvas.SetTop(this, (int)newUIBounds.Top);

            }

        }

        /// <summary>
        /// Each edge is clamped so that a strip of the margin constants stays visible. For example,
        /// past the right edge the left becomes viewport right − 30 − scrollbar margin. The right
        /// and bottom checks run last, so they win when both checks on one axis apply.
        /// </summary>
        private Rect AdjustAdornerBoundsToFitToViewPort(Rect adornerBounds)
        {
            double left = adornerBounds.Left;
            double top = adornerBounds.Top;

            if (adornerBounds.Right - MoveLeftMargin < _services.ViewportServices.Viewport.Left)
            {
                left=adornerBounds.Left + ((_services.ViewportServices.Viewport.Left) - (adornerBounds.Right - MoveLeftMargin));
            }

            if (adornerBounds.Left + MoveRightMargin > _services.ViewportServices.Viewport.Right - this.ScrollBarHorizontalMargin)
            {
                   left=adornerBounds.Left - ((adornerBounds.Left + MoveRightMargin + this.ScrollBarHorizontalMargin) - _services.ViewportServices.Viewport.Right);
            }

            if (adornerBounds.Top < _services.ViewportServices.Viewport.Top)
            {
                top=adornerBounds.Top + (_services.ViewportServices.Viewport.Top - adornerBounds.Top);
            }

            if (adornerBounds.Top + MoveBottomMargin > _services.ViewportServices.Viewport.Bottom - this.ScrollBarVerticalMargin)
            {
                top=adornerBounds.Top - ((adornerBounds.Top + MoveBottomMargin + this.ScrollBarVerticalMargin) - _services.ViewportServices.Viewport.Bottom);
            }

            return new Rect(left, top, adornerBounds.Width, adornerBounds.Height);
        } 

        private void SurfaceViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            this.UpdatePosition();
        }

        private void OnTransactionStarted(object sender, EventArgs e)
        {
            // Automatic placement is frozen for the length of the undo/redo transaction.
            _fixBounds = true;
        }

        private void OnTransactionEnded(object sender, EventArgs e)
        {
            _fixBounds = false;
            // Uses the current actual size instead of a new Measure when recomputing placement
            // after the transaction.
            this.UpdatePosition(useActualSize: true);
        }

        private void OnOperationStarted(object sender, EventArgs e)
        {
            // The adorner is collapsed while an operation is in progress, and selection-bounds
            // updates are ignored until the operation ends, so it does not follow every
            // intermediate bounds change.
            this.UpdateVisibility(false, true, false);
            this.Services.SelectionServices.BoundsChanged -= this.OnSelectionBoundsChanged;
        }

        private void OnOperationEnded(object sender, EventArgs e)
        {
            this.UpdateVisibility(false, true, false);
            // Resubscribing after an operation ends balances the removal in OnOperationStarted.
            this.Services.SelectionServices.BoundsChanged += this.OnSelectionBoundsChanged;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A change in the editor's own size, for example after its content changes, re-runs
            // placement without forcing a user-defined position back into the viewport.
            this.UpdatePosition(false);
        }

        private void UpdateVisibility(bool withAnimations = false, bool adjustUserDefinedPositionForSelection = true, bool adjustUserDefinedPositionForViewPort = true)
        {
            // The adorner is collapsed while it is explicitly hidden or an interactive operation
            // runs; otherwise it is visible.
            this.Visibility = _adornerExplicitlyHid || this.Services.InteractiveOperationsServices.OperationInProgress ? Visibility.Collapsed : Visibility.Visible;
            this.UpdatePosition(adjustUserDefinedPositionForSelection, adjustUserDefinedPositionForViewPort);

            // The right-click-only profile setting decides between the minimized config button and
            // the full editor, either animated or set immediately.
            var shouldDisplayMinimized = this.Services.EnvironmentServices.UserRoot.Profile.DisplayPropertyEditorOnRightClickOnly;
            if (withAnimations)
            {
                if (shouldDisplayMinimized)
                {
                    this.ConfigAndPlayMinimizeStoryboard();
                }
                else
                {
                    this.ConfigAndPlayMaximizeStoryboard();
                }
            }
            else
            {
                if (shouldDisplayMinimized)
                {
                    this.MinimizeWithoutAnimation();
                }
                else
                {
                    this.MaximizeWithoutAnimation();
                }
            }
        }
        #endregion // Event Handlers
    }
}
