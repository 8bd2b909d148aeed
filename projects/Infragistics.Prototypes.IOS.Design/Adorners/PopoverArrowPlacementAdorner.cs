/*
 * Places a small clickable adorner over the thumb of a popover's scroll bar and, on click, flips
 * the popover's arrow between Top and Bottom. Configure supplies the model, visual, scroll bar and
 * thumb size, then UpdateRelativeProperties drives UpdateVisual. UpdateVisual mirrors the adorner
 * vertically to match the arrow, caches the model's bounds and positions the adorner over the
 * thumb in adorner-layer coordinates. The nested task does the flip on button release inside an
 * undo transaction. The adorner hides while an interactive operation runs and reappears when it
 * ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public partial class PopoverArrowPlacementAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Model bounds cached by UpdateVisual and read by UpdateScrollBarPosition as the base for
        /// the scroll bar's position.
        /// </summary>
        private Rect _adornerBounds;
        private RangeBase _scrollBar;
        /// <summary>
        /// Thumb length in unzoomed units; ThumbActualSize scales it by the current zoom.
        /// </summary>
        private int _thumbSize;

        /// <summary>
        /// Hides and shows itself with the owning popover adorner's operations, and sits at handle
        /// z-order so it stays clickable above the popover.
        /// </summary>
        public PopoverArrowPlacementAdorner(DesignerServices services, PopoverAdorner popoverAdorner)
            : base(services, false)
        {
            InitializeComponent();
            Tasks.Add(new PopoverArrowPlacementTask(this));

            SetZIndex(AdornerIndex.Handles);

            popoverAdorner.OperationBegan += OnOperationBegan;
            popoverAdorner.OperationEnded += OnOperationEnded;
        }

        private double ThumbActualSize { get { return GetActualDimension(_thumbSize); } }

        /// <summary>
        /// The scroll bar is stored after the base Configure call and before visibility listening
        /// starts, so UpdateVisual has a scroll bar to measure.
        /// </summary>
        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual, RangeBase scrollBar, int thumbSize)
        {
            _thumbSize = thumbSize;
            Configure(adornedModel, adornedVisual);
            _scrollBar = scrollBar;
            ListenToVisibilityUpdates();
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            var popover = model as Popover;
            if (popover != null)
            {
                UpdateVisual(popover);
            }
        }

        protected override void OnAdornerDisposed()
        {
            Services.InteractiveOperationsServices.OperationBegan -= OnOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded -= OnOperationEnded;

            base.OnAdornerDisposed();
        }

        /// <summary>
        /// Zoom is a percentage: at zoom 200 a dimension of 40 becomes 80.
        /// </summary>
        private double GetActualDimension(double dimension)
        {
            return (Services.ViewportServices.Zoom * dimension) / 100;
        }

        /// <summary>
        /// X comes from the scroll bar's offset inside the adorned visual. Y is 0 when the arrow is
        /// on top, or the visual's height minus the scroll bar's height when it is on the bottom.
        /// Any other placement, or a non-popover model, gives (0,0).
        /// </summary>
        private Point GetScrollBarOriginFromVisual(UIElement scrollBar)
        {
            var transformation = scrollBar.TransformToVisual(AdornedVisual);
            var origin = new Point();

            var topLeft = transformation.Transform(new Point(0, 0));
            var popover = AdornedModel as Popover;
            if (popover != null)
            {
                switch (popover.ArrowPlacement)
                {
                    case PopoverArrowPlacement.Top:
                        origin = new Point(topLeft.X, 0);
                        break;
                    case PopoverArrowPlacement.Bottom:
                        origin = new Point(topLeft.X, AdornedVisual.RenderSize.Height - scrollBar.RenderSize.Height);
                        break;
                }
            }
            return origin;
        }

        /// <summary>
        /// Makes the adorner visible and subscribes to the service-wide operation events that hide
        /// and show it.
        /// </summary>
        private void ListenToVisibilityUpdates()
        {
            Visibility = Visibility.Visible;
            Services.InteractiveOperationsServices.OperationBegan += OnOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded += OnOperationEnded;
        }

        /// <summary>
        /// Collapsed while a drag or similar operation runs, so it neither blocks nor lags behind
        /// the changing popover.
        /// </summary>
        private void OnOperationBegan(object sender, EventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        private void OnOperationEnded(object sender, EventArgs e)
        {
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Works in model-view space, then maps the result into the adorner layer, so zoom and
        /// scroll are applied once, by the layer transform.
        /// </summary>
        private void UpdateScrollBarPosition(RangeBase scrollBar)
        {
            var scrollBarOrigin = GetScrollBarOriginFromVisual(scrollBar);
            var screenViewport = new Rect(_adornerBounds.Left + scrollBarOrigin.X, _adornerBounds.Top + scrollBarOrigin.Y, scrollBar.ActualWidth, scrollBar.ActualHeight);
            var layerTransformation = Services.LayerServices.ModelViewToAdornerLayerTransformation;
            var transformedViewport = layerTransformation.TransformBounds(screenViewport);
            // The thumb's travel is the track width minus the thumb size, scaled by the value's
            // fraction of the range: width 200, thumb 40, value 50 in 0..100 gives (200 - 40) *
            // 0.5 = 80.
            var thumbOffset = (screenViewport.Width - _thumbSize) * (scrollBar.Value - scrollBar.Minimum) / (scrollBar.Maximum - scrollBar.Minimum);

            // Width uses the zoomed thumb size because it is set directly in layer units. Height
            // is the scroll bar's height after the layer transform.
            Width = ThumbActualSize;
            Height = transformedViewport.Height;

            Canvas.SetTop(this, transformedViewport.Top);
            // Only X is transformed here; the top edge was already taken from the transformed
            // viewport.
            Canvas.SetLeft(this, layerTransformation.Transform(new Point(screenViewport.Left + thumbOffset, 0)).X);
        }

        /// <summary>
        /// ScaleY of -1 mirrors the adorner's content for a bottom arrow. Other placements keep the
        /// current scale.
        /// </summary>
        private void UpdateVisual(Popover popover)
        {
            switch (popover.ArrowPlacement)
            {
                case PopoverArrowPlacement.Top:
                    ScaleTransform.ScaleY = 1;
                    break;
                case PopoverArrowPlacement.Bottom:
                    ScaleTransform.ScaleY = -1;
                    break;
            }

            _adornerBounds = Services.Tree.GetBounds(AdornedModel);
            // With empty bounds the adorner keeps its last position instead of being placed from
            // an empty rect.
            if (_adornerBounds.IsEmpty)
            {
                return;
            }

            UpdateScrollBarPosition(_scrollBar);
        }

        #region Tasks

        /// <summary>
        /// Handles clicks on the adorner: the press is swallowed and the release performs the
        /// toggle.
        /// </summary>
        private class PopoverArrowPlacementTask : BaseTask
        {
            private readonly PopoverArrowPlacementAdorner _parent;
            private IDataTransaction _currentTransaction;

            public PopoverArrowPlacementTask(PopoverArrowPlacementAdorner parent)
            {
                _parent = parent;

                SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUpInput, false);
                SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDownInput, false);
            }

            /// <summary>
            /// Marks the press as handled; nothing changes until the button is released.
            /// </summary>
            private void OnLeftButtonDownInput(object sender, ExecutedToolEventArgs e)
            {
                var data = (GestureData)e.Parameter;
                data.Handled = true;
            }

            /// <summary>
            /// Runs the change inside an undo transaction so one undo step restores the previous
            /// arrow placement.
            /// </summary>
            private void OnLeftButtonUpInput(object sender, ExecutedToolEventArgs e)
            {
                var popover = _parent.AdornedModel as Popover;
                if (popover != null)
                {
                    _currentTransaction = _parent.Services.UndoRedoServices.BeginTransaction(SR.PopoverArrowPlacementChange);

                    // Only Top and Bottom are swapped; any other placement leaves the model
                    // unchanged, though the transaction is still committed.
                    switch (popover.ArrowPlacement)
                    {
                        case PopoverArrowPlacement.Top:
                            popover.ArrowPlacement = PopoverArrowPlacement.Bottom;
                            break;
                        case PopoverArrowPlacement.Bottom:
                            popover.ArrowPlacement = PopoverArrowPlacement.Top;
                            break;
                    }

                    _currentTransaction.CommitChanges();
                    _currentTransaction = null;
                }
            }
        }

        #endregion Tasks
    }
}
