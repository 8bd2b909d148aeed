/*
 * Draws a frame with eight resize handles around the bounding box of the whole current selection
 * and keeps it in place as that box moves. On creation it subscribes to selection, bounds and
 * adorner-visibility events, and OnAdornerDisposed removes the same four handlers. It keeps a
 * running count of movable selected items, which decides whether the handles on the top and left
 * edges are shown. Bounds changes go through UpdatePosition, which sizes the frame, arranges the
 * handles and moves the adorner on the canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public partial class MultipleSelectionAdorner : MultiActionUserControlAdorner
    {
        /// <summary>
        /// Padding added on each side of the selection box for the outer frame; it also pushes the
        /// right and bottom handles outward.
        /// </summary>
        const double BorderWidth = 5;
        /// <summary>
        /// Extra outward offset for the right and bottom handles, added on top of BorderWidth.
        /// </summary>
        const double ResizePointMargin = 2;
        const double BorderStrokeWidth = 1;

        /// <summary>
        /// Number of selected items whose metadata reports IsMovable. Selection events change it by
        /// one item at a time, and UpdateCount rebuilds it. It is compared against Selection.Count.
        /// </summary>
        private int _movable;

        public MultipleSelectionAdorner( DesignerServices services )
            : base( services, false )
        {
            SetZIndex( AdornerIndex.Fifth );
            InitializeComponent();
            // for More meaningful cursors
            SetAction( OuterBorder, InteractiveOperation.Move );
            // Both the outer strip and the inner border start a move, so dragging anywhere on the
            // frame moves the selection.
            SetAction( Border, InteractiveOperation.Move );
            SetAction( TopRight, InteractiveOperation.ResizeTopRight );
            SetAction( TopLeft, InteractiveOperation.ResizeTopLeft );
            SetAction( Top, InteractiveOperation.ResizeTop );
            SetAction( Left, InteractiveOperation.ResizeLeft );
            SetAction( Right, InteractiveOperation.ResizeRight );
            SetAction( Bottom, InteractiveOperation.ResizeBottom );
            SetAction( BottomRight, InteractiveOperation.ResizeBottomRight );
            SetAction( BottomLeft, InteractiveOperation.ResizeBottomLeft );
        }

        public sealed override void Configure( DataObject adornedModel, FrameworkElement adornedVisual )
        {
            base.Configure( adornedModel, adornedVisual );
            // Positions the adorner at once instead of waiting for the first bounds-changed event.
            UpdatePosition();
        }

        /// <summary>
        /// Left empty on purpose: position and size come only from the selection bounds in
        /// UpdatePosition, not from the adorned model or visual.
        /// </summary>
        public override void UpdateRelativeProperties( DataObject model, FrameworkElement visual )
        {

        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            // These subscriptions must stay matched by the removals in OnAdornerDisposed.
            Services.SelectionServices.SelectionChanged += OnSelectionChanged;
            Services.SelectionServices.BoundsChanged += OnSelectionBoundsChanged;
            Services.AdornerHandlingServices.AdornerHid += AdornerHandlingHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown += AdornerHandlingHandlingServicesAdornerShown;
            // Selection events only report changes, so the items already selected are counted here
            // first.
            UpdateCount();
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();
            UpdatePosition();
        }

        protected override void OnAdornerDisposed()
        {
            Services.SelectionServices.SelectionChanged -= OnSelectionChanged;
            Services.SelectionServices.BoundsChanged -= OnSelectionBoundsChanged;
            Services.AdornerHandlingServices.AdornerHid -= AdornerHandlingHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown -= AdornerHandlingHandlingServicesAdornerShown;
            base.OnAdornerDisposed();
        }

        /// <summary>
        /// Places one handle relative to the adorner's origin. Left and top use a fixed -7, centre
        /// rounds to whole pixels, and right and bottom add 7 beyond the far edge. For example,
        /// with width 100 and an 8-wide handle, centre gives Round(92/2) = 46 and right gives 100 -
        /// 8 + 2 + 5 = 99.
        /// </summary>
        private static void ArrangePoint( FrameworkElement point, HorizontalAlignment hAlign, VerticalAlignment vAlign, double width, double height )
        {
            switch( hAlign )
            {
                case HorizontalAlignment.Left:
                    Canvas.SetLeft( point, -7);
                    break;
                case HorizontalAlignment.Center:
                    Canvas.SetLeft( point, Math.Round( ( width - point.Width ) / 2 ) );
                    break;
                case HorizontalAlignment.Right:
                    Canvas.SetLeft( point, width - point.Width + ResizePointMargin + BorderWidth );
                    break;
            }
            switch( vAlign )
            {
                case VerticalAlignment.Top:
                    Canvas.SetTop( point,  -7);
                    break;
                case VerticalAlignment.Center:
                    Canvas.SetTop( point, Math.Round((height - point.Height)/2) );
                    break;
                case VerticalAlignment.Bottom:
                    Canvas.SetTop( point, height - point.Height + ResizePointMargin + BorderWidth );
                    break;
            }
        }

        private void UpdateVisibility()
        {

            var numSelected = Services.SelectionServices.Selection.Count;

            // These five handles move the top or left edge, and they show only when every selected
            // item is movable. With an empty selection the test is 0 == 0, so they show.
            SetVisibility( Left, _movable == numSelected );
            SetVisibility( TopLeft, _movable == numSelected );
            SetVisibility( Top, _movable == numSelected );
            SetVisibility( TopRight, _movable == numSelected );
            SetVisibility( BottomLeft, _movable == numSelected );
        }

        private void SetVisibility(FrameworkElement element, bool visible)
        {
            element.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;

        }

        private void OnSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // Updates the count from the change alone. Removed items are judged by their metadata
            // at removal time, so the count stays in step only if that metadata has not changed
            // meanwhile.
            e.AddedItems.ForEach(CountAdded);
            e.RemovedItems.ForEach(CountRemoved);

            UpdateVisibility();
        }

        private void UpdateCount()
        {
            // Reset first so that calling this again does not add to an old count.
            _movable = 0;

            Services.SelectionServices.Selection.ForEach(CountAdded);
            UpdateVisibility();
        }

        private void CountAdded(Models.Data.DataObject model)
        {
            CountPositions(model, 1);
        }

        private void CountRemoved(Models.Data.DataObject model)
        {
            CountPositions(model, -1);
        }

        private void CountPositions(Models.Data.DataObject model, int add)
        {
            var metadata = Services.ControlDesignServices.GetMetadata(model);
            // add is +1 or -1; a non-movable item adds nothing either way.
            _movable += metadata.IsMovable ? add : 0;
        }

        private void AdornerHandlingHandlingServicesAdornerShown( object sender, AdornerToHideEventArgs e )
        {
            // Events for the whole adorner are handled first and end the method.
            if( e.IsSelectionAdorner() )
            {
                Visibility = Visibility.Visible;
                return;
            }

            if( e.IsSelectionAdornerControlPoints() )
            {
                // Changes opacity instead of Visibility, so handles that UpdateVisibility
                // collapsed stay collapsed when the control points reappear.
                Left.Opacity =
                    Right.Opacity =
                    Top.Opacity =
                    Bottom.Opacity =
                    TopLeft.Opacity =
                    TopRight.Opacity =
                    BottomLeft.Opacity =
                    BottomRight.Opacity = 1;
            }
        }

        private void AdornerHandlingHandlingServicesAdornerHid( object sender, AdornerToHideEventArgs e )
        {
            if( e.IsSelectionAdorner() )
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            if( e.IsSelectionAdornerControlPoints() )
            {
                Left.Opacity =
                    Right.Opacity =
                    Top.Opacity =
                    Bottom.Opacity =
                    TopLeft.Opacity =
                    TopRight.Opacity =
                    BottomLeft.Opacity =
                    BottomRight.Opacity = 0;
            }
        }

        private void OnSelectionBoundsChanged( object sender, EventArgs e )
        {
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            Rect selectionBounds = Services.SelectionServices.Bounds;
            // An empty Rect leaves the adorner at its last position and size.
            if( selectionBounds.IsEmpty )
                return;
            Rect oldBounds = GetAdornerBounds();
            // Selection bounds are in model-view coordinates and are mapped into the adorner layer
            // before they are compared or used.
            Rect newBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds( selectionBounds );
            // Skipping unchanged bounds also means NotifyBoundsChanged fires only on a real
            // change.
            if( newBounds != oldBounds )
            {
                double width = newBounds.Width;
                double height = newBounds.Height;
                // A zero-width or zero-height box skips sizing the frame and handles, but the
                // adorner's own size and position are still updated.
                if( width > 0 && height > 0)
                {
                    // For a 100-wide selection the outer frame is 110 wide and the inner border is
                    // 102.
                    OuterBorder.Width = width + 2 * BorderWidth;
                    Border.Width = OuterBorder.Width - 8;
                    OuterBorder.Height = height + 2 * BorderWidth;
                    Border.Height = OuterBorder.Height - 8;
                    ArrangePoint( TopLeft, HorizontalAlignment.Left, VerticalAlignment.Top, width, height );
                    ArrangePoint( Top, HorizontalAlignment.Center, VerticalAlignment.Top, width, height );
                    ArrangePoint( TopRight, HorizontalAlignment.Right, VerticalAlignment.Top, width, height );
                    ArrangePoint( Left, HorizontalAlignment.Left, VerticalAlignment.Center, width, height );
                    ArrangePoint( Right, HorizontalAlignment.Right, VerticalAlignment.Center, width, height );
                    ArrangePoint( BottomLeft, HorizontalAlignment.Left, VerticalAlignment.Bottom, width, height );
                    ArrangePoint( Bottom, HorizontalAlignment.Center, VerticalAlignment.Bottom, width, height );
                    ArrangePoint( BottomRight, HorizontalAlignment.Right, VerticalAlignment.Bottom, width, height );
                }
                Width = width;
                Height = height;
                // The adorner is placed on the canvas at the transformed selection origin.
                Canvas.SetLeft( this, newBounds.X );
                Canvas.SetTop( this, newBounds.Y );
                NotifyBoundsChanged( oldBounds, newBounds );
            }
        }
    }
}
