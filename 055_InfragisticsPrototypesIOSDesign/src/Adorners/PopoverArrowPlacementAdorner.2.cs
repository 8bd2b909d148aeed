/*
 * Places a small adorner over a scroll bar inside an adorned popover and flips the popover's arrow
 * between Left and Right when the adorner is clicked. Configure stores the scroll bar and the
 * thumb size. UpdateRelativeProperties then mirrors the adorner for the current placement, reads
 * the popover's bounds and positions the adorner along the scroll bar through
 * UpdateScrollBarPosition and GetScrollBarOriginFromVisual. The nested task swallows left-button
 * presses and, on release, changes ArrowPlacement inside one undo transaction. The adorner is
 * collapsed while an interactive operation runs and shown again when it ends.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Views;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public partial class PopoverArrowPlacementAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Input task registered in the adorner's Tasks; it handles only left button down and left
        /// button up.
        /// </summary>
        private class PopoverArrowPlacementTask : BaseTask
        {
            private readonly PopoverArrowPlacementAdorner _parent;
            /// <summary>
            /// Set only between BeginTransaction and CommitChanges in OnLeftButtonUpInput, and null
            /// the rest of the time.
            /// </summary>
            private IDataTransaction _currentTransaction;

            public PopoverArrowPlacementTask(PopoverArrowPlacementAdorner parent)
            {
                _parent = parent;

                SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUpInput);
                SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDownInput);
            }

            private void OnLeftButtonDownInput(object sender, ExecutedToolEventArgs e)
            {
                // Marks the press as handled; nothing changes on the model until the button is
                // released.
                var args = (GestureData)e.Parameter;
                args.Handled = true;
            }

            private void OnLeftButtonUpInput(object sender, ExecutedToolEventArgs e)
            {
                var popover = _parent.AdornedModel as Popover;

                if (popover != null)
                {
                    // Wrapping the change in a transaction turns the flip into a single undo step
                    // named by SR.PopoverArrowPlacementChange.
                    _currentTransaction = _parent.Services.UndoRedoServices.BeginTransaction(SR.PopoverArrowPlacementChange);

                    // Toggles Left and Right; any other placement is left as it is, but the
                    // transaction is still committed.
                    switch (popover.ArrowPlacement)
                    {
                        case PopoverArrowPlacement.Left:
                            popover.ArrowPlacement = PopoverArrowPlacement.Right;
                            break;
                        case PopoverArrowPlacement.Right:
                            popover.ArrowPlacement = PopoverArrowPlacement.Left;
                            break;
                    }

                    _currentTransaction.CommitChanges();
                    _currentTransaction = null;
                }
            }
        }

        /// <summary>
        /// Popover bounds from Services.Tree, refreshed in UpdateVisual and used as the offset base
        /// in UpdateScrollBarPosition.
        /// </summary>
        private Rect _adornerBounds;
        private RangeBase _scrollBar;
        /// <summary>
        /// Thumb length in model units; ThumbActualSize scales it by the zoom percentage, so 20 at
        /// zoom 150 gives 30.
        /// </summary>
        private int _thumbSize;
        private double ThumbActualSize
        {
            get { return GetActualDimension(_thumbSize); }
        }

        public PopoverArrowPlacementAdorner(DesignerServices services, PopoverAdorner popoverAdorner)
            : base(services, false)
        {
            InitializeComponent();
            Tasks.Add(new PopoverArrowPlacementTask(this));
            SetZIndex(AdornerIndex.TextOverEditor);
            // Hides the adorner while the popover adorner runs an operation and shows it again
            // afterwards.
            popoverAdorner.OperationBegan += OnOperationBegan;
            popoverAdorner.OperationEnded += OnOperationEnded;
        }

        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual, RangeBase scrollBar, int thumbSize)
        {
            _thumbSize = thumbSize;
            Configure(adornedModel, adornedVisual);
            _scrollBar = scrollBar;

            // Makes the adorner visible and also hides it during any interactive operation
            // reported by the designer services.
            ListenToVisibilityUpdates();
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // Models that are not popovers leave the adorner unchanged.
            var popover = model as Model.Popover;

            if (popover != null)
            {
                UpdateVisual(popover);
            }
        }

        protected override void OnAdornerDisposed()
        {
            // Detaches the handlers added in ListenToVisibilityUpdates before the base disposal
            // runs.
            Services.InteractiveOperationsServices.OperationBegan -= OnOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded -= OnOperationEnded;

            base.OnAdornerDisposed();
        }

        private double GetActualDimension(double dimension)
        {
            // Zoom is a percentage, so zoom 100 maps one to one; a dimension of 20 at zoom 200
            // gives 40.
            return (Services.ViewportServices.Zoom * dimension) / 100f;
        }

        private Point GetScrollBarOriginFromVisual(UIElement scrollBar)
        {
            // Only the X of the transformed origin is kept; the Y is chosen from the arrow
            // placement below.
            var transform = scrollBar.TransformToVisual(AdornedVisual);
            Point origin = new Point();

            // Move to point 0,0 relative to the adorned visual.
            var newOrigin = transform.Transform(new Point(0, 0));

            var popover = AdornedModel as Model.Popover;

            if (popover != null)
            {
                // Left keeps the scroll bar at the top of the visual, and Right moves it to the
                // bottom, so a visual height of 300 and a scroll bar height of 20 give Y 280. With
                // no popover, or any other placement, the origin stays at 0,0.
                switch (popover.ArrowPlacement)
                {
                    case PopoverArrowPlacement.Left:
                        origin = new Point(newOrigin.X, 0);
                        break;
                    case PopoverArrowPlacement.Right:
                        origin = new Point(newOrigin.X, AdornedVisual.RenderSize.Height - scrollBar.RenderSize.Height);
                        break;
                }
            }

            return origin;
        }
        private void ListenToVisibilityUpdates()
        {
            Visibility = Visibility.Visible;
            Services.InteractiveOperationsServices.OperationBegan += OnOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded += OnOperationEnded;
        }

        private void OnOperationBegan(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void OnOperationEnded(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
        }

        private void UpdateScrollBarPosition(RangeBase scrollBar)
        {
            // Update scrollbar position and size
            var scrollBarOrigin = GetScrollBarOriginFromVisual(scrollBar);

            // Scroll bar rectangle in model view coordinates: the popover's position plus the
            // scroll bar's offset, with the scroll bar's rendered size.
            var scrollBarBounds = new Rect(_adornerBounds.Left + scrollBarOrigin.X, _adornerBounds.Top + scrollBarOrigin.Y, scrollBar.ActualWidth, scrollBar.ActualHeight);
            var matrix = Services.LayerServices.ModelViewToAdornerLayerTransformation;
            var boundsInAdornerLayerCoordinates = matrix.TransformBounds(scrollBarBounds);

            // Update height of thumb
            // Calculate thumb position
            var verticalPosition = (scrollBarBounds.Width - _thumbSize) * (scrollBar.Value - scrollBar.Minimum) / (scrollBar.Maximum - scrollBar.Minimum);
            // The offset above is the value's fraction of the range times the free track length. A
            // width of 200, a thumb of 20 and a Value of 25 on 0..100 give 180 × 0.25 = 45. The
            // width uses the zoom-scaled thumb, while the height comes from the transformed scroll
            // bar bounds.
            Width = ThumbActualSize;
            Height = boundsInAdornerLayerCoordinates.Height;
            Canvas.SetTop(this, boundsInAdornerLayerCoordinates.Top);
            // Only the X of the transformed offset point is used; the top comes from the
            // transformed bounds.
            Canvas.SetLeft(this, matrix.Transform(new Point(scrollBarBounds.Left + verticalPosition, 0)).X);
        }
        private void UpdateVisual(Model.Popover popover)
        {
            // ScaleY of -1 mirrors the adorner's content vertically for Right placement, matching
            // the bottom position chosen in GetScrollBarOriginFromVisual.
            switch (popover.ArrowPlacement)
            {
                case PopoverArrowPlacement.Left:
                    ScaleTransform.ScaleY = 1;
                    break;
                case PopoverArrowPlacement.Right:
                    ScaleTransform.ScaleY = -1;
                    break;
            }

            _adornerBounds = Services.Tree.GetBounds(AdornedModel);

            // Without bounds the adorner keeps its last position and size.
            if (_adornerBounds.IsEmpty)
            {
                return;
            }

            UpdateScrollBarPosition(_scrollBar);
        }

    }
}
