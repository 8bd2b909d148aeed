/*
 * Draws a selection frame around the adorned model, with eight resize handles and several move
 * borders, placed on a canvas in adorner-layer coordinates. OnApplyTemplate fetches the named
 * template parts and tags each corner and edge with a resize operation and each border with Move.
 * Configure loads the model's design metadata. UpdateRelativeProperties follows the model's
 * bounds: it moves and sizes the adorner, resizes the borders and places the handles.
 * UpdatePartsVisualState adds or removes handles from LayoutRoot according to the selection count
 * and the metadata. Handlers subscribed in OnAdornerCreated and removed in OnAdornerDisposed
 * toggle visibility and opacity as the services raise events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.ComponentModel;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public class SelectionAdorner : MultiActionAdorner<InteractiveOperation>
    {
        /// <summary>
        /// Margin added on every side of FixedOuterBorder, so a 100-wide selection gets a 118-wide
        /// fixed border.
        /// </summary>
        public const double FixedBorderWidth = 9;
        public const double ThickBorderWidth = 5;
        /// <summary>
        /// Margin added on every side of OuterBorder and ThickBorder; handles sit this far outside
        /// the edge, plus ResizePointMargin.
        /// </summary>
        private const double BorderWidth = 5;
        private const double BorderStrokeWidth = 1;
        /// <summary>
        /// Extra gap beyond BorderWidth, so edge handles are offset 7 from the selection's edges.
        /// </summary>
        private const double ResizePointMargin = 2;

        /// <summary>
        /// When false, SetVisibility hides every handle regardless of the metadata.
        /// </summary>
        public bool ShowControlPoints { get; set; }

        /// <summary>
        /// Whether the last visual-state update saw more than one selected item; it lets
        /// UpdatePartsVisualState(true) skip work when single versus multiple has not changed.
        /// </summary>
        private bool _multipleSelection;
        /// <summary>
        /// Set in Configure. Visibility and layout logic reads it without a null check, so
        /// Configure must run before those paths.
        /// </summary>
        private Infragistics.Prototypes.Controls.Design.IDesignMetadata _metadata;

        public SelectionAdorner(IReusableAdornerProvider adornerProvider)
            : base(adornerProvider, false)
        {
            this.ShowControlPoints = true;
            this.SetZIndex(AdornerIndex.Fifth);
        }

        /// <summary>
        /// Holds the handles; Show and Hide add parts to it and remove parts from it. It is used
        /// without a null check, so the template must provide it.
        /// </summary>
        internal Panel LayoutRoot { get; private set; }

        #region Template Parts

        protected FrameworkElement TopLeft { get; private set; }
        protected FrameworkElement Top { get; private set; }
        protected FrameworkElement TopRight { get; private set; }
        protected FrameworkElement Left { get; private set; }
        protected FrameworkElement Right { get; private set; }
        protected FrameworkElement BottomLeft { get; private set; }
        protected FrameworkElement Bottom { get; private set; }
        protected FrameworkElement BottomRight { get; private set; }
        protected FrameworkElement FixedDrag { get; private set; }
        protected FrameworkElement FixedOuterBorder { get; private set; }
        protected FrameworkElement ThickBorder { get; private set; }
        protected FrameworkElement OuterBorder { get; private set; }
        protected Rectangle Border { get; private set; }

        #endregion

        #region Event Handlers

        public override void Configure(Infragistics.Models.Data.DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);

            // Fetched for each configured model; it decides which handles, borders and drag areas
            // appear.
            _metadata = Services.ControlDesignServices.GetMetadata(adornedModel);
        }



        /// <summary>
        /// Ignores its parameters and reads the AdornedModel's bounds from the tree service, then
        /// maps them into adorner-layer coordinates. Nothing changes when those bounds are empty or
        /// equal to the current adorner bounds.
        /// </summary>
        public override void UpdateRelativeProperties(Infragistics.Models.Data.DataObject model, FrameworkElement visual)
        {
            Rect selectionBounds = Services.Tree.GetBounds(this.AdornedModel);

            // Empty bounds leave the adorner where it was and raise no notification.
            if (selectionBounds.IsEmpty)
            {
                return;
            }

            Rect oldBounds = GetAdornerBounds();

            Rect newBounds = this.Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(selectionBounds);

            // A pure move updates only the canvas position and size; handle layout is recomputed
            // only when the size itself changes.
            if (newBounds != oldBounds)
            {
                Canvas.SetLeft(this, newBounds.X);
                Canvas.SetTop(this, newBounds.Y);
                this.Width = newBounds.Width;
                this.Height = newBounds.Height;

                // The adorner is still positioned and sized, but its parts are collapsed.
                // Returning here also skips NotifyBoundsChanged.
                if (!_metadata.UsesSelectionAdorner)
                {
                    this.LayoutRoot.Visibility = Visibility.Collapsed;
                    return;
                }
                else
                {
                    this.LayoutRoot.Visibility = Visibility.Visible;
                }

                // A size change resizes the borders, re-places all handles and forces a full state
                // refresh, because HidePointDueToCurrentDimensions depends on the new Width and
                // Height. A same-size move refreshes only if the selection switched between single
                // and multiple.
                if (newBounds.Width != oldBounds.Width || newBounds.Height != oldBounds.Height)
                {
                    // NaN sizes stop the update before the borders, handles and bounds
                    // notification are touched.
                    if (double.IsNaN(newBounds.Width) || double.IsNaN(newBounds.Height))
                    {
                        return;
                    }

                    UpdateBorderSize(newBounds);

                    double width = newBounds.Width, height = newBounds.Height;

                    ArrangePoint(TopLeft, HorizontalAlignment.Left, VerticalAlignment.Top, width, height);
                    ArrangePoint(Top, HorizontalAlignment.Center, VerticalAlignment.Top, width, height);
                    ArrangePoint(TopRight, HorizontalAlignment.Right, VerticalAlignment.Top, width, height);
                    ArrangePoint(Left, HorizontalAlignment.Left, VerticalAlignment.Center, width, height);
                    ArrangePoint(Right, HorizontalAlignment.Right, VerticalAlignment.Center, width, height);
                    ArrangePoint(BottomLeft, HorizontalAlignment.Left, VerticalAlignment.Bottom, width, height);
                    ArrangePoint(Bottom, HorizontalAlignment.Center, VerticalAlignment.Bottom, width, height);
                    ArrangePoint(BottomRight, HorizontalAlignment.Right, VerticalAlignment.Bottom, width, height);

                    this.UpdatePartsVisualState(false);
                }
                else
                {
                    this.UpdatePartsVisualState(true);
                }

                // Raised after the parts reflect the new size, with both rectangles in
                // adorner-layer coordinates.
                NotifyBoundsChanged(oldBounds, newBounds);
            }
        }

        /// <summary>
        /// Places a handle relative to the adorner's top-left, pushing edge handles outward by
        /// BorderWidth + ResizePointMargin. With width 100 and a 6-wide handle: Left gives -7,
        /// Center gives Math.Round(47) = 47, and Right gives 100 - 6 + 2 + 5 = 101. The handles
        /// therefore span -7..-1 and 101..107, symmetric about the 0..100 selection. A null handle
        /// is ignored, and Stretch alignment leaves that axis unchanged.
        /// </summary>
        private static void ArrangePoint(FrameworkElement point, HorizontalAlignment hAlign, VerticalAlignment vAlign,
            double width, double height)
        {
            if (point == null)
            {
                return;
            }

            switch (hAlign)
            {
                case HorizontalAlignment.Left:
                    Canvas.SetLeft(point, -(BorderWidth + ResizePointMargin));
                    break;
                case HorizontalAlignment.Center:
                    // Rounding keeps the center handles on whole units when the free space is odd.
                    Canvas.SetLeft(point, Math.Round((width - point.Width) / 2.0));
                    break;
                case HorizontalAlignment.Right:
                    Canvas.SetLeft(point, width - point.Width + ResizePointMargin + BorderWidth);
                    break;
            }

            switch (vAlign)
            {
                case VerticalAlignment.Top:
                    Canvas.SetTop(point, -(BorderWidth + ResizePointMargin));
                    break;
                case VerticalAlignment.Center:
                    Canvas.SetTop(point, Math.Round((height - point.Height) / 2.0));
                    break;
                case VerticalAlignment.Bottom:
                    Canvas.SetTop(point, height - point.Height + ResizePointMargin + BorderWidth);
                    break;
            }
        }

        /// <summary>
        /// Every part is optional. A missing part stays null and is skipped by SetActionIfNotNull
        /// and by later null checks. A present part of the wrong type makes its cast throw. Corners
        /// and edges get their matching resize operation, and FixedDrag plus all four border parts
        /// get Move, so grabbing any border drags the item.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            LayoutRoot = (Panel)GetTemplateChild("LayoutRoot");

            TopLeft = (FrameworkElement)GetTemplateChild("TopLeft");
            this.SetActionIfNotNull(TopLeft, InteractiveOperation.ResizeTopLeft);

            Top = (FrameworkElement)GetTemplateChild("Top");
            this.SetActionIfNotNull(Top, InteractiveOperation.ResizeTop);

            TopRight = (FrameworkElement)GetTemplateChild("TopRight");
            this.SetActionIfNotNull(TopRight, InteractiveOperation.ResizeTopRight);

            Left = (FrameworkElement)GetTemplateChild("Left");
            this.SetActionIfNotNull(Left, InteractiveOperation.ResizeLeft);

            Right = (FrameworkElement)GetTemplateChild("Right");
            this.SetActionIfNotNull(Right, InteractiveOperation.ResizeRight);

            BottomLeft = (FrameworkElement)GetTemplateChild("BottomLeft");
            this.SetActionIfNotNull(BottomLeft, InteractiveOperation.ResizeBottomLeft);

            Bottom = (FrameworkElement)GetTemplateChild("Bottom");
            this.SetActionIfNotNull(Bottom, InteractiveOperation.ResizeBottom);

            BottomRight = (FrameworkElement)GetTemplateChild("BottomRight");
            this.SetActionIfNotNull(BottomRight, InteractiveOperation.ResizeBottomRight);

            FixedDrag = (FrameworkElement)GetTemplateChild("FixedDrag");
            this.SetActionIfNotNull(FixedDrag, InteractiveOperation.Move);

            FixedOuterBorder = (FrameworkElement)GetTemplateChild("FixedOuterBorder");
            this.SetActionIfNotNull(FixedOuterBorder, InteractiveOperation.Move);

            ThickBorder = (FrameworkElement)GetTemplateChild("ThickBorder");
            this.SetActionIfNotNull(ThickBorder, InteractiveOperation.Move);

            OuterBorder = (FrameworkElement)GetTemplateChild("OuterBorder");
            this.SetActionIfNotNull(OuterBorder, InteractiveOperation.Move);

            Border = (Rectangle)GetTemplateChild("Border");
            this.SetActionIfNotNull(Border, InteractiveOperation.Move);
        }

        /// <summary>
        /// Five handlers are attached here, and OnAdornerDisposed detaches the same five, so the
        /// services stop calling into a disposed adorner.
        /// </summary>
        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            Services.SelectionServices.SelectionChanged += SelectionServicesSelectionChanged;

            Services.AdornerHandlingServices.AdornerHid += AdornerHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown += AdornerHandlingServicesAdornerShown;

            Services.InteractiveOperationsServices.OperationBegan += InteractiveOperationsServicesOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded += InteractiveOperationsServicesOnOperationEnded;
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();

            // Passing false forces the first real evaluation, because _multipleSelection starts as
            // false and a true call could otherwise skip it.
            UpdatePartsVisualState(false);
        }

        protected override void OnAdornerDisposed()
        {
            Services.AdornerHandlingServices.AdornerHid -= AdornerHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown -= AdornerHandlingServicesAdornerShown;

            Services.SelectionServices.SelectionChanged -= SelectionServicesSelectionChanged;

            Services.InteractiveOperationsServices.OperationBegan -= InteractiveOperationsServicesOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded -= InteractiveOperationsServicesOnOperationEnded;

            base.OnAdornerDisposed();
        }

        /// <summary>
        /// With onlyWhenSelectionHasChanged set, the work is skipped unless the selection crossed
        /// the boundary between one item and several. For example, going from 2 to 3 selected items
        /// changes nothing, but going from 2 to 1 does. Edge handles are passed as non-corners and
        /// corner handles as corners, which matters under proportional-only resizing.
        /// </summary>
        protected virtual void UpdatePartsVisualState(bool onlyWhenSelectionHasChanged)
        {
            var multipleSelection = Services.SelectionServices.Selection.Count > 1;

            if (onlyWhenSelectionHasChanged && _multipleSelection == multipleSelection)
            {
                return;
            }

            _multipleSelection = multipleSelection;

            this.SetVisibility(Top, ResizeDirections.Top, false);
            this.SetVisibility(Left, ResizeDirections.Left, false);
            this.SetVisibility(Right, ResizeDirections.Right, false);
            this.SetVisibility(Bottom, ResizeDirections.Bottom, false);

            this.SetVisibility(BottomRight, ResizeDirections.CornerBottomRight, true);
            this.SetVisibility(BottomLeft, ResizeDirections.CornerBottomLeft, true);
            this.SetVisibility(TopRight, ResizeDirections.CornerTopRight, true);
            this.SetVisibility(TopLeft, ResizeDirections.CornerTopLeft, true);

            //we don't want control points to intercept multi-selection
            LayoutRoot.IsHitTestVisible = !_multipleSelection;

            // FixedDrag and FixedOuterBorder share one visibility: they are shown only for a
            // single selection whose metadata marks the item as both fixed and movable.
            if (this.FixedDrag != null)
            {
                this.FixedDrag.Visibility = this.FixedOuterBorder.Visibility =
                    !_multipleSelection && _metadata.Fixed && _metadata.IsMovable ?
                    Visibility.Visible : Visibility.Collapsed;
            }

            // The thick border appears only for a single selection whose metadata asks for it.
            if (this.ThickBorder != null)
            {
                this.ThickBorder.Visibility = !_multipleSelection && _metadata.UsesThickSelectionBorder
                                                  ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Grows each border around the selection. For a 100 by 50 selection, OuterBorder and
        /// ThickBorder become 110 by 60, FixedOuterBorder becomes 118 by 68, and Border becomes 102
        /// by 52 after the 8 stroke-width deduction.
        /// </summary>
        protected void UpdateBorderSize(Rect newBounds)
        {

            if (this.OuterBorder != null)
            {
                this.OuterBorder.Width = newBounds.Width + 2 * BorderWidth;
                this.OuterBorder.Height = newBounds.Height + 2 * BorderWidth;
            }

            if (this.FixedOuterBorder != null)
            {
                this.FixedOuterBorder.Width = newBounds.Width + 2 * FixedBorderWidth;
                this.FixedOuterBorder.Height = newBounds.Height + 2 * FixedBorderWidth;
            }

            if (ThickBorder != null)
            {
                this.ThickBorder.Width = newBounds.Width + 2 * BorderWidth;
                this.ThickBorder.Height = newBounds.Height + 2 * BorderWidth;
            }

            if (this.Border != null)
            {
                this.Border.Width = newBounds.Width + 2 * BorderWidth - 8 * BorderStrokeWidth;
                this.Border.Height = newBounds.Height + 2 * BorderWidth - 8 * BorderStrokeWidth;
            }
        }

        /// <summary>
        /// Selection-adorner events show the whole adorner. Control-point events restore all eight
        /// handles to full opacity; this runs only once the template has supplied Left.
        /// </summary>
        void AdornerHandlingServicesAdornerShown(object sender, Services.AdornerToHideEventArgs e)
        {
            if (e.IsSelectionAdorner())
            {
                this.Visibility = Visibility.Visible;
            }
            else if (e.IsSelectionAdornerControlPoints() && Left != null)
            {
                Left.Opacity = Right.Opacity = Top.Opacity = Bottom.Opacity = TopLeft.Opacity =
                               TopRight.Opacity = BottomLeft.Opacity = BottomRight.Opacity = 1;
            }
        }

        /// <summary>
        /// Mirrors the shown handler. Control-point hiding sets the handles' opacity to 0 and
        /// leaves them in LayoutRoot.
        /// </summary>
        void AdornerHandlingServicesAdornerHid(object sender, Services.AdornerToHideEventArgs e)
        {
            if (e.IsSelectionAdorner())
            {
                this.Visibility = Visibility.Collapsed;
            }
            else if (e.IsSelectionAdornerControlPoints() && Left != null)
            {
                Left.Opacity = Right.Opacity = Top.Opacity = Bottom.Opacity = TopLeft.Opacity =
                               TopRight.Opacity = BottomLeft.Opacity = BottomRight.Opacity = 0;
            }
        }

        private void SetActionIfNotNull(DependencyObject obj, InteractiveOperation action)
        {
            if (obj != null)
            {
                SetAction(obj, action);
            }
        }

        /// <summary>
        /// Rules are checked in order. A multiple selection, or ShowControlPoints turned off, hides
        /// every handle. Proportional-only resizing shows only corners. Otherwise a handle is
        /// hidden when its direction is missing from the metadata's ResizeDirection, when the item
        /// is not movable and the direction involves Top or Left, or when the current size is too
        /// small for it.
        /// </summary>
        private void SetVisibility(FrameworkElement point, ResizeDirections direction, bool isCorner)
        {
            if (point == null)
            {
                return;
            }

            if (_multipleSelection || !this.ShowControlPoints)
            {
                this.Hide(point);
            }
            else if (_metadata.OnlyProportionalResizeSupported)
            {
                if (!isCorner)
                {
                    this.Hide(point);
                }
                else
                {
                    this.Show(point);
                }
            }
            else if (!_metadata.ResizeDirection.HasFlag(direction)
                || !_metadata.IsMovable &&
                   (direction.HasFlag(ResizeDirections.Top) || direction.HasFlag(ResizeDirections.Left)) ||
                   HidePointDueToCurrentDimensions(direction, isCorner))
            {
                this.Hide(point);
            }
            else
            {
                this.Show(point);
            }
        }

        /// <summary>
        /// Uses the adorner's Width and Height set in UpdateRelativeProperties. If the item
        /// preserves horizontal points and is under 20 high, corners are hidden. Only when
        /// ResizeDirection contains every bit of All are edge handles checked: Top and Bottom are
        /// hidden under 20 wide, and Left and Right under 20 high unless horizontal points are
        /// preserved. For example, a 100 by 15 item that preserves horizontal points loses its
        /// corners and keeps all four edge handles. Corner directions never equal a single edge, so
        /// the second rule never hides a corner.
        /// </summary>
        private bool HidePointDueToCurrentDimensions(ResizeDirections direction, bool isCorner)
        {
            if (_metadata.PreserveHorizontalResizePointsWhenSmall && this.Height < 20)
            {
                if (isCorner)
                {
                    return true;
                }
            }

            if (_metadata.ResizeDirection.HasFlag(ResizeDirections.All))
            {
                return
                    (direction == ResizeDirections.Top || direction == ResizeDirections.Bottom) && this.Width < 20 ||
                    (!_metadata.PreserveHorizontalResizePointsWhenSmall &&
                     (direction == ResizeDirections.Left || direction == ResizeDirections.Right) &&
                     this.Height < 20);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Visibility is controlled by tree membership; the Parent check prevents adding a handle
        /// that already has a parent.
        /// </summary>
        private void Show(FrameworkElement point)
        {
            if (point.Parent == null)
            {
                LayoutRoot.Children.Add(point);
            }
        }

        /// <summary>
        /// Removes the handle only when it has a parent, so repeated hides do nothing.
        /// </summary>
        private void Hide(FrameworkElement point)
        {
            if (point.Parent != null)
            {
                LayoutRoot.Children.Remove(point);
            }
        }

        #endregion

        #region Other Methods

        protected Panel GetLayoutRoot()
        {
            return this.LayoutRoot;
        }

        protected FrameworkElement GetOuterBorder()
        {
            return this.OuterBorder;
        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// Passing true makes the handler act only when the selection flips between a single item
        /// and several.
        /// </summary>
        void SelectionServicesSelectionChanged(object sender, Designers.Services.SelectionChangedEventArgs e)
        {
            UpdatePartsVisualState(true);
        }

        /// <summary>
        /// Restores the fixed drag area that was made transparent when the operation began.
        /// </summary>
        void InteractiveOperationsServicesOnOperationEnded(object sender, System.EventArgs eventArgs)
        {
            if (this.FixedDrag != null)
            {
                this.FixedDrag.Opacity = 1;
            }
        }

        /// <summary>
        /// Makes the fixed drag area transparent while an interactive operation runs; it stays in
        /// the tree.
        /// </summary>
        void InteractiveOperationsServicesOperationBegan(object sender, System.EventArgs e)
        {
            if (this.FixedDrag != null)
            {
                this.FixedDrag.Opacity = 0;
            }
        }

        #endregion
    }
}
