/*
 * Selection frame with eight resize handles around the combined bounds of the current selection.
 * Configure reads the resize directions from the design metadata of the first selected item, shows
 * only the handles those directions allow, then positions the frame. While loaded, the frame
 * repositions whenever the selection's bounds change. UpdatePosition converts the selection bounds
 * to adorner-layer coordinates, sizes the borders, places each handle with ArrangePoint and
 * reports the bounds change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class MultipleItemSelectionAdorner : MultiActionUserControlAdorner
    {
        /// <summary>
        /// Left and top handles sit this far outside the frame, right and bottom handles this far
        /// past the far edge, and the outer border grows by twice this value.
        /// </summary>
        private const double BorderWidth = 5;
        private const double ResizePointMargin = 0;
        private const double BorderStrokeWidth = 1;

        public MultipleItemSelectionAdorner(DesignerServices services)
            : base(services, false)
        {
            SetZIndex(AdornerIndex.SelectionStrokeLayer);
            InitializeComponent();
        }

        public sealed override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);

            // First() throws on an empty selection, so Configure needs at least one selected item.
            // Only that item's metadata decides handle visibility for the whole group.
            var selectedItem = Services.SelectionServices.Selection.First();
            var designMetadata = selectedItem.GetDataType().GetMetadata<DesignMetadata>(true);
            var direction = designMetadata.ResizeDirection;

            Top.Visibility = GetVisibility(ResizeDirections.Top, direction);
            Left.Visibility = GetVisibility(ResizeDirections.Left, direction);
            Right.Visibility = GetVisibility(ResizeDirections.Right, direction);
            Bottom.Visibility = GetVisibility(ResizeDirections.Bottom, direction);

            // A corner handle needs both of its flags, so an item that resizes only vertically
            // hides all four corners.
            BottomRight.Visibility = GetVisibility(ResizeDirections.Bottom | ResizeDirections.Right, direction);
            BottomLeft.Visibility = GetVisibility(ResizeDirections.Bottom | ResizeDirections.Left, direction);
            TopRight.Visibility = GetVisibility(ResizeDirections.Right | ResizeDirections.Top, direction);
            TopLeft.Visibility = GetVisibility(ResizeDirections.Left | ResizeDirections.Top, direction);

            // Visibility was decided from the Width and Height the adorner had before this call,
            // because UpdatePosition sets the new size only afterwards.
            UpdatePosition();
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();

            // Paired with the unsubscription in OnAdornerDisposed, so the frame follows bounds
            // only while loaded.
            Services.SelectionServices.BoundsChanged += OnSelectionBoundsChanged;
        }

        protected override void OnAdornerDisposed()
        {
            Services.SelectionServices.BoundsChanged -= OnSelectionBoundsChanged;

            base.OnAdornerDisposed();
        }

        /// <summary>
        /// Places a handle in canvas coordinates relative to the frame's top-left. Alignments other
        /// than the three handled ones leave the handle where it was. For a 100-wide frame and an
        /// 8-wide handle: left gives -5, centre gives 46 and right gives 97.
        /// </summary>
        private static void ArrangePoint(FrameworkElement point, HorizontalAlignment hAlign, VerticalAlignment vAlign, double width, double height)
        {
            switch (hAlign)
            {
                case HorizontalAlignment.Left:
                    Canvas.SetLeft(point, -BorderWidth);
                    break;
                case HorizontalAlignment.Center:
                    Canvas.SetLeft(point, Math.Round((width - point.Width) / 2));
                    break;
                case HorizontalAlignment.Right:
                    Canvas.SetLeft(point, width - point.Width + ResizePointMargin + BorderWidth);
                    break;
            }

            switch (vAlign)
            {
                case VerticalAlignment.Top:
                    Canvas.SetTop(point, -BorderWidth);
                    break;
                case VerticalAlignment.Center:
                    Canvas.SetTop(point, Math.Round((height - point.Height) / 2));
                    break;
                case VerticalAlignment.Bottom:
                    Canvas.SetTop(point, height - point.Height + ResizePointMargin + BorderWidth);
                    break;
            }
        }

        private Visibility GetVisibility(ResizeDirections direction, ResizeDirections itemDirection)
        {
            if (itemDirection.HasFlag(direction))
            {
                // The masks 12 and 3 test two groups of direction bits. A direction hitting the
                // first mask is hidden when Height is under 4, and one hitting the second is
                // hidden when Width is under 4. Because && binds tighter than ||, each size test
                // applies only to its own mask.
                if (((int)direction & 12) != 0 && Height < 4 || ((int)direction & 3) != 0 && Width < 4)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        private void OnSelectionBoundsChanged(object sender, EventArgs e)
        {
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            Rect baseBounds = Services.SelectionServices.Bounds;

            // Empty selection bounds leave the frame where it was.
            if (baseBounds.IsEmpty)
            {
                return;
            }

            Rect previousBounds = GetAdornerBounds();
            Rect adornerBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(baseBounds);

            if (adornerBounds != previousBounds)
            {
                double width = adornerBounds.Width;
                double height = adornerBounds.Height;

                // Zero-width or zero-height bounds skip resizing the borders and handles, but the
                // adorner's size, position and notification are still updated.
                if (width > 0 && height > 0)
                {
                    OuterBorder.Width = width + 2 * (BorderWidth);
                    // The inner border is 8 smaller than the outer in each dimension: a 100-wide
                    // selection gives an outer width of 110 and an inner width of 102.
                    Border.Width = OuterBorder.Width - 8;
                    OuterBorder.Height = height + 2 * (BorderWidth);
                    Border.Height = OuterBorder.Height - 8;

                    ArrangePoint(TopLeft, HorizontalAlignment.Left, VerticalAlignment.Top, width, height);
                    ArrangePoint(Top, HorizontalAlignment.Center, VerticalAlignment.Top, width, height);
                    ArrangePoint(TopRight, HorizontalAlignment.Right, VerticalAlignment.Top, width, height);

                    ArrangePoint(Left, HorizontalAlignment.Left, VerticalAlignment.Center, width, height);
                    ArrangePoint(Right, HorizontalAlignment.Right, VerticalAlignment.Center, width, height);

                    ArrangePoint(BottomLeft, HorizontalAlignment.Left, VerticalAlignment.Bottom, width, height);
                    ArrangePoint(Bottom, HorizontalAlignment.Center, VerticalAlignment.Bottom, width, height);
                    ArrangePoint(BottomRight, HorizontalAlignment.Right, VerticalAlignment.Bottom, width, height);
                }

                Width = width;
                Height = height;
                Canvas.SetLeft(this, adornerBounds.X);
                Canvas.SetTop(this, adornerBounds.Y);

                NotifyBoundsChanged(previousBounds, adornerBounds);
            }
        }
    }
}
