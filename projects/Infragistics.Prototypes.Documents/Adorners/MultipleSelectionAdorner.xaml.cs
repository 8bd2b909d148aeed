/*
 * Draws one frame with eight resize handles around the combined bounds of the current selection,
 * and tags the frame and each handle with an interactive operation so the inherited HitTest can
 * report which one lies under the pointer. It subscribes to selection, bounds, viewport and
 * adorner show/hide events when created and drops them on disposal. Selection changes adjust a
 * count of movable items and a fluid-layout flag, which decide which handles are shown. Bounds and
 * viewport changes go through UpdatePosition, which maps the selection bounds into adorner-layer
 * coordinates and lays out the frame and handles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public partial class MultipleSelectionAdorner : MultiActionUserControlAdorner
    {
        #region Members
        /// <summary>
        /// Gap on each side between the selection bounds and the outer border; handles sit a
        /// further ResizePointMargin outside it, so edge handles start 7 units beyond the bounds.
        /// </summary>
        private const double BorderWidth = 5;
        private const double ResizePointMargin = 2;
        /// <summary>
        /// The inner Border is inset from the outer one by BorderWidth minus this value on each
        /// side. For a 100 wide selection the outer border is 110 and the inner 110 - 8 = 102,
        /// which is 1 unit past the bounds on each side.
        /// </summary>
        private const double BorderStrokeWidth = 1;

        /// <summary>
        /// Number of selected items whose design metadata reports IsMovable, kept by adding 1 per
        /// added item and subtracting 1 per removed one. UpdateVisibility compares it with the
        /// selection count.
        /// </summary>
        private int _movable;
        /// <summary>
        /// Set when any selected item has a fluid-layout parent; it hides the top handles. It is
        /// recomputed from the whole selection on every selection change.
        /// </summary>
        private bool _anyInsideFluid;
        #endregion Members

        #region Constructors

        public MultipleSelectionAdorner(DesignerServices services)
            : base(services)
        {
            SetZIndex(AdornerIndex.Fifth); // THIS IS THE SELECTION ADORNER INDEX
            InitializeComponent();

            // Both frame borders map to Move, so pressing the frame anywhere off a handle starts a
            // move; each handle maps to the resize for its side or corner. The named parts exist
            // only after InitializeComponent, so this must follow it.
            SetAction(OuterBorder, InteractiveOperation.Move);
            SetAction(Border, InteractiveOperation.Move);

            SetAction(TopRight, InteractiveOperation.ResizeTopRight);
            SetAction(TopLeft, InteractiveOperation.ResizeTopLeft);
            SetAction(Top, InteractiveOperation.ResizeTop);
            SetAction(Left, InteractiveOperation.ResizeLeft);
            SetAction(Right, InteractiveOperation.ResizeRight);
            SetAction(Bottom, InteractiveOperation.ResizeBottom);
            SetAction(BottomRight, InteractiveOperation.ResizeBottomRight);
            SetAction(BottomLeft, InteractiveOperation.ResizeBottomLeft);
        }
        #endregion Constructors

        #region Overrides
        public sealed override void Configure(Models.Data.DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);

            // Positions the adorner right away so it matches the current selection bounds before
            // any bounds or viewport event arrives.
            UpdatePosition();
        }

        public override void UpdateRelativeProperties(Models.Data.DataObject model, FrameworkElement visual)
        {
            // nop: nothing to be relative to here - the visuals of the model selection represent the bounds
            // and there is no visual selection of it that aggregates this bounds and this Bounds is what is being used when 
            // we Configure with visualRoot...
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            // Each subscription here is removed in OnAdornerDisposed; otherwise the services would
            // keep calling into a disposed adorner.
            Services.SelectionServices.SelectionChanged += OnSelectionChanged;
            Services.SelectionServices.BoundsChanged += OnSelectionBoundsChanged;
            Services.ViewportServices.ViewportChanged += OnViewportChanged;
            Services.AdornerHandlingServices.AdornerHid += AdornerHandlingHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown += AdornerHandlingHandlingServicesAdornerShown;
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();

            // well, this is a workaround for not tracking on the options from the start
            UpdateCount();
            // Counts are rebuilt from the full selection before positioning, because
            // OnSelectionChanged only applies the added and removed deltas it receives.
            UpdatePosition();
        }

        protected override void OnAdornerDisposed()
        {
            Services.SelectionServices.SelectionChanged -= OnSelectionChanged;
            Services.SelectionServices.BoundsChanged -= OnSelectionBoundsChanged;
            Services.ViewportServices.ViewportChanged -= OnViewportChanged;
            Services.AdornerHandlingServices.AdornerHid -= AdornerHandlingHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown -= AdornerHandlingHandlingServicesAdornerShown;

            base.OnAdornerDisposed();
        }
        #endregion Overrides

        #region Methods
        /// <summary>
        /// Places a handle on the canvas relative to the adorner's top-left corner. Left and Top go
        /// to -7; Center is rounded (size - handle size) / 2; Right and Bottom go to size - handle
        /// size + 7. For width 100 and an 8 wide handle: -7, 46 and 99. Stretch matches no case and
        /// leaves that coordinate unchanged.
        /// </summary>
        private static void ArrangePoint(FrameworkElement point, HorizontalAlignment hAlign, VerticalAlignment vAlign, double width, double height)
        {
            switch (hAlign)
            {
                case HorizontalAlignment.Left:
                    Canvas.SetLeft(point, -BorderWidth - ResizePointMargin);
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
                    Canvas.SetTop(point, -BorderWidth - ResizePointMargin);
                    break;
                case VerticalAlignment.Center:
                    Canvas.SetTop(point, Math.Round((height - point.Height) / 2));
                    break;
                case VerticalAlignment.Bottom:
                    Canvas.SetTop(point, height - point.Height + ResizePointMargin + BorderWidth);
                    break;
            }
        }

        /// <summary>
        /// Updates the visibility of the adorner resize points.
        /// </summary>
        private void UpdateVisibility()
        {
            // Only five handles are toggled here; Right, Bottom and BottomRight keep their
            // visibility. The toggled ones show only when every selected item is movable. With 3
            // items selected and 2 movable they collapse. An empty selection gives 0 == 0, so they
            // show.
            int count = Services.SelectionServices.Selection.Count;

            SetVisibility(Left, _movable == count);
            // The top handles are also hidden when any selected item sits inside a fluid layout.
            SetVisibility(TopLeft, _movable == count && !_anyInsideFluid);
            SetVisibility(Top, _movable == count && !_anyInsideFluid);
            SetVisibility(TopRight, _movable == count && !_anyInsideFluid);
            SetVisibility(BottomLeft, _movable == count);
        }

        private void SetVisibility(FrameworkElement element, bool visible)
        {
            element.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion Methods

        #region Adorner Rearrangement
        void OnSelectionChanged(object sender, Designers.Services.SelectionChangedEventArgs e)
        {
            // not needed partially - the SelectionServices.Selection is utilized instead
            // everywhere in this adorner (pun intended)

            // update counts of movable, resizable, sizable etc on some components that can influence the features
            e.AddedItems.ForEach(CountAdded);
            e.RemovedItems.ForEach(CountRemoved);

            // The flag is reset and recomputed over the whole selection because an OR cannot be
            // undone when an item is removed. The value CountAdded set just above is overwritten
            // here.
            _anyInsideFluid = false;
            Services.SelectionServices.Selection.ForEach(m => _anyInsideFluid = _anyInsideFluid || BootstrapContainer.ParentHasFluidLayout(m));

            UpdateVisibility();
        }

        void UpdateCount()
        {
            // Both counters are reset before recounting, so repeated calls do not accumulate.
            _movable = 0;
            _anyInsideFluid = false;
            Services.SelectionServices.Selection.ForEach(CountAdded);
            UpdateVisibility();
        }

        void CountAdded(Models.Data.DataObject model)
        {
            CountPositions(model, 1);
        }

        void CountRemoved(Models.Data.DataObject model)
        {
            CountPositions(model, -1);
        }

        /// <summary>
        /// add is +1 or -1. The fluid flag is only ever set here, never cleared; callers reset it.
        /// </summary>
        void CountPositions(Models.Data.DataObject model, int add)
        {
            IDesignMetadata md = Services.ControlDesignServices.GetMetadata(model);
            _movable += md.IsMovable ? add : 0;
            _anyInsideFluid = _anyInsideFluid || BootstrapContainer.ParentHasFluidLayout(model);
        }
       
        void AdornerHandlingHandlingServicesAdornerShown(object sender, AdornerToHideEventArgs e)
        {
            // A selection-adorner event shows or hides the whole adorner. A control-points event
            // only changes handle opacity.
            if (e.IsSelectionAdorner())
            {
                Visibility = Visibility.Visible;
                return;
            }
            if (e.IsSelectionAdornerControlPoints())
            {
                // Handles are faded through Opacity rather than Visibility, so the collapsed state
                // chosen by UpdateVisibility is left untouched.
                Left.Opacity =
                    Right.Opacity =
                    Top.Opacity =
                    Bottom.Opacity =
                    TopLeft.Opacity =
                    TopRight.Opacity =
                    BottomLeft.Opacity =
                    BottomRight.Opacity = 1.0;
            }
        }

        void AdornerHandlingHandlingServicesAdornerHid(object sender, AdornerToHideEventArgs e)
        {
            if (e.IsSelectionAdorner())
            {
                Visibility = Visibility.Collapsed;
                return;
            }
            if (e.IsSelectionAdornerControlPoints())
            {
                Left.Opacity =
                    Right.Opacity =
                    Top.Opacity =
                    Bottom.Opacity =
                    TopLeft.Opacity =
                    TopRight.Opacity =
                    BottomLeft.Opacity =
                    BottomRight.Opacity = 0.0;
            }
        }

        void OnViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // Zoom or scroll changes the transformation into the adorner layer, so the same bounds
            // must be mapped again.
            UpdatePosition();
        }

        void OnSelectionBoundsChanged(object sender, System.EventArgs e)
        {
            UpdatePosition();
        }

        void UpdatePosition()
        {
            var b = Services.SelectionServices.Bounds;
            // With empty selection bounds nothing is changed, and the adorner keeps its last size
            // and position.
            if (b.IsEmpty)
            {
                return;
            }

            var previous = GetAdornerBounds();

            var transformation = Services.LayerServices.ModelViewToAdornerLayerTransformation;
            var current = transformation.TransformBounds(b);

            // Layout and NotifyBoundsChanged run only when the transformed bounds actually differ
            // from the adorner's current bounds.
            if (current != previous)
            {
                // update the UI
                var width = current.Width;
                var height = current.Height;

                // Frame and handles are sized only for a positive area. The adorner's own size and
                // position below are still applied for zero-width or zero-height bounds.
                if (width > 0 && height > 0)
                {
                    OuterBorder.Width = width + BorderWidth * 2;
                    Border.Width = OuterBorder.Width - (BorderWidth - BorderStrokeWidth) * 2;
                    OuterBorder.Height = height + BorderWidth * 2;
                    Border.Height = OuterBorder.Height - (BorderWidth - BorderStrokeWidth) * 2;

                    ArrangePoint(TopLeft, HorizontalAlignment.Left, VerticalAlignment.Top,
                        width, height);
                    ArrangePoint(Top, HorizontalAlignment.Center, VerticalAlignment.Top,
                        width, height);
                    ArrangePoint(TopRight, HorizontalAlignment.Right, VerticalAlignment.Top,
                        width, height);
                    ArrangePoint(Left, HorizontalAlignment.Left, VerticalAlignment.Center,
                        width, height);
                    ArrangePoint(Right, HorizontalAlignment.Right, VerticalAlignment.Center,
                        width, height);
                    ArrangePoint(BottomLeft, HorizontalAlignment.Left, VerticalAlignment.Bottom,
                        width, height);
                    ArrangePoint(Bottom, HorizontalAlignment.Center, VerticalAlignment.Bottom,
                        width, height);
                    ArrangePoint(BottomRight, HorizontalAlignment.Right, VerticalAlignment.Bottom,
                        width, height);
                }

                // For bounds of 100x40 at (20, 30) the outer border is 110x50, the inner border
                // 102x42, and the adorner is 100x40 placed at (20, 30).
                Width = width;
                Height = height;
                Canvas.SetLeft(this, current.X);
                Canvas.SetTop(this, current.Y);

                // Reports both the old and new bounds, and only after the new size and position
                // are applied.
                NotifyBoundsChanged(previous, current);
            }
        }

        #endregion Adorner Rearrangement
    }
}
