/*
 * Draws the selection frame around one adorned model: borders, a fixed-drag handle and eight
 * resize points, each tagged in OnApplyTemplate with the interactive operation it starts.
 * Configure loads the model's design metadata, which the later steps read, so it has to run before
 * UpdateRelativeProperties or UpdatePartsVisualState. UpdateRelativeProperties maps the model's
 * bounds into adorner-layer coordinates, sizes the borders and places the points.
 * UpdatePartsVisualState adds each point to LayoutRoot or removes it, based on the selection
 * count, the metadata and the model's Bootstrap layout. Service and model events hooked in
 * OnAdornerCreated and released in OnAdornerDisposed re-run these steps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Extensions;
using ControlBase = Infragistics.Prototypes.Model.Views.Control;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Panel = System.Windows.Controls.Panel;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public class SelectionAdorner : MultiActionAdorner<InteractiveOperation>
    {
        /// <summary>
        /// Padding on each side of FixedOuterBorder, so a 100-wide model gives a 118-wide
        /// FixedOuterBorder.
        /// </summary>
        public const double FixedBorderWidth = 9d;
        /// <summary>
        /// Padding on each side of ThickBorder, so a 100-wide model gives a 110-wide ThickBorder.
        /// </summary>
        public const double ThickBorderWidth = 5d;
        /// <summary>
        /// Padding of OuterBorder on each side, and part of the distance that edge points sit
        /// outside the adorner.
        /// </summary>
        private const double BorderWidth = 5d;
        /// <summary>
        /// Used in UpdateBorderSize so that Border ends up only one stroke wider than the model on
        /// each side: 100 + 10 - 8 = 102.
        /// </summary>
        private const double BorderStrokeWidth = 1d;
        /// <summary>
        /// Added to BorderWidth, so left and top points sit at -7 and right and bottom points sit 7
        /// past the far edge.
        /// </summary>
        private const double ResizePointMargin = 2d;
        /// <summary>
        /// Defaults to false. UpdateIsModelEnabled sets it only when the adorned model is a
        /// Control.
        /// </summary>
        public static readonly DependencyProperty IsModelEnabledProperty = DependencyProperty.Register("IsModelEnabled", typeof(bool), typeof(SelectionAdorner), new PropertyMetadata(false));
        
        #region Members
        /// <summary>
        /// Holds the multi-selection state seen at the last full UpdatePartsVisualState pass, so
        /// passes made only on selection changes can stop early when it has not flipped.
        /// </summary>
        bool _multipleSelection;
        /// <summary>
        /// Null until Configure runs. The bounds and visibility logic read it without a check.
        /// </summary>
        IDesignMetadata _metadata;
        #endregion //Members

        /// <summary>
        /// Control points start enabled, and the adorner is placed at the fifth adorner z-level.
        /// </summary>
        public SelectionAdorner(IReusableAdornerProvider adornerProvider)
            : base(adornerProvider, false)
        {
            ShowControlPoints = true;
            SetZIndex(AdornerIndex.Fifth);
        }

        /// <summary>
        /// When false, SetVisibility removes every resize point on the next UpdatePartsVisualState
        /// pass.
        /// </summary>
        public bool ShowControlPoints { get; set; }

        #region Properties
        public bool IsModelEnabled { 
            get { return (bool)GetValue(IsModelEnabledProperty); }
            set { SetValue(IsModelEnabledProperty, value); }
        }

        // Implementation settings
        protected internal Panel LayoutRoot { get; private set; }
        /// <summary>
        /// These are the eight resize handles. Any of them is null if the template lacks that part,
        /// and the helpers that use them skip nulls.
        /// </summary>
        protected FrameworkElement TopLeft { get; private set; }
        protected FrameworkElement Top { get; private set; }
        protected FrameworkElement TopRight { get; private set; }
        protected FrameworkElement Left { get; private set; }
        protected FrameworkElement Right { get; private set; }
        protected FrameworkElement BottomLeft { get; private set; }
        protected FrameworkElement Bottom { get; private set; }
        protected FrameworkElement BottomRight { get; private set; }

        /// <summary>
        /// Only shown for a single, fixed, movable model. Its opacity drops to 0 while an
        /// interactive operation runs.
        /// </summary>
        protected FrameworkElement FixedDrag { get; private set; }
        protected FrameworkElement FixedOuterBorder { get; private set; }
        protected FrameworkElement ThickBorder { get; private set; }

        protected FrameworkElement OuterBorder { get; private set; }
        protected Rectangle Border { get; private set; }
        #endregion 

        #region Overrides
        /// <summary>
        /// base.Configure runs first so AdornedModel is set before the metadata lookup.
        /// Control-point opacity is reset to 1 because an earlier AdornerHid event may have left it
        /// at 0.
        /// </summary>
        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            _metadata = Services.ControlDesignServices.GetMetadata(adornedModel);
            Visibility = Visibility.Visible;
            SetControlPointOpacity(1);
            UpdateInteractiveOperationProgress();
            UpdateIsModelEnabled();
        }

        /// <summary> 
        /// Updates the Canvas.Left/Top, size and parts of the adorner, based upon the bounds of the adorned model. 
        /// </summary> 
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // The arguments are ignored. The stored AdornedModel and AdornedVisual are used,
            // without forcing, so unchanged bounds do nothing.
            UpdateRelativeProperties(false);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Adorner parts
            LayoutRoot = (Panel)GetTemplateChild("LayoutRoot");

            TopLeft = (FrameworkElement)GetTemplateChild("TopLeft");
            // A part missing from the template stays null and gets no action. Later steps check
            // for null before using these parts.
            SetActionIfNotNull(TopLeft, InteractiveOperation.DragResizeTopLeft);

            Top = (FrameworkElement)GetTemplateChild("Top");
            SetActionIfNotNull(Top, InteractiveOperation.DragResizeTop);

            TopRight = (FrameworkElement)GetTemplateChild("TopRight");
            SetActionIfNotNull(TopRight, InteractiveOperation.DragResizeTopRight);

            Left = (FrameworkElement)GetTemplateChild("Left");
            SetActionIfNotNull(Left, InteractiveOperation.DragResizeLeft);

            Right = (FrameworkElement)GetTemplateChild("Right");
            SetActionIfNotNull(Right, InteractiveOperation.DragResizeRight);

            BottomLeft = (FrameworkElement)GetTemplateChild("BottomLeft");
            SetActionIfNotNull(BottomLeft, InteractiveOperation.DragResizeBottomLeft);

            Bottom = (FrameworkElement)GetTemplateChild("Bottom");
            SetActionIfNotNull(Bottom, InteractiveOperation.DragResizeBottom);

            BottomRight = (FrameworkElement)GetTemplateChild("BottomRight");
            SetActionIfNotNull(BottomRight, InteractiveOperation.DragResizeBottomRight);

            FixedDrag = (FrameworkElement)GetTemplateChild("FixedDrag");
            // Every border-like part starts a plain Drag (move). Only the eight points start a
            // resize.
            SetActionIfNotNull(FixedDrag, InteractiveOperation.Drag);

            FixedOuterBorder = (FrameworkElement)GetTemplateChild("FixedOuterBorder");
            SetActionIfNotNull(FixedOuterBorder, InteractiveOperation.Drag);

            ThickBorder = (FrameworkElement)GetTemplateChild("ThickBorder");
            SetActionIfNotNull(ThickBorder, InteractiveOperation.Drag);

            OuterBorder = (FrameworkElement)GetTemplateChild("OuterBorder");
            SetActionIfNotNull(OuterBorder, InteractiveOperation.Drag);

            Border = (Rectangle)GetTemplateChild("Border");
            SetActionIfNotNull(Border, InteractiveOperation.Drag);
        }

        /// <summary>
        /// When forced is true, layout and point placement run even if the bounds have not changed.
        /// </summary>
        protected void UpdateRelativeProperties(bool forced)
        {
            Rect b = Services.Tree.GetBounds(AdornedModel);

            // Empty model bounds or a hidden adorned visual leave position, size and parts as they
            // are.
            if (b.IsEmpty || !AdornedVisual.IsVisible())
                return;

            Rect oldBounds = GetAdornerBounds();
            Rect newBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(b);
            // True when the transformed bounds equal the current ones. In that case nothing runs
            // unless forced, and NotifyBoundsChanged is never raised.
            bool isSuddenJump = newBounds == oldBounds;

            if (!isSuddenJump || forced)
            {
                Canvas.SetLeft(this, newBounds.X);
                Canvas.SetTop(this, newBounds.Y);

                Width = newBounds.Width;
                Height = newBounds.Height;

                // Models whose metadata opts out are still positioned and sized, but LayoutRoot is
                // collapsed and the early return skips NotifyBoundsChanged.
                if (!_metadata.UsesSelectionAdorner)
                {
                    LayoutRoot.Visibility = Visibility.Collapsed;
                    return;
                }
                else
                {
                    LayoutRoot.Visibility = Visibility.Visible;

                    // Points are positioned relative to the adorner, so a pure move needs only the
                    // Canvas.Left/Top above. Re-arranging happens only when the size changes or
                    // the call is forced.
                    if (forced || newBounds.Width != oldBounds.Width || newBounds.Height != oldBounds.Height)
                    {
                        // A NaN size stops here, after the adorner's Width and Height were already
                        // set, and before the borders and points are touched.
                        if (double.IsNaN(newBounds.Width) || double.IsNaN(newBounds.Height))
                            return;

                        UpdateBorderSize(newBounds);

                        double width = newBounds.Width;
                        double height = newBounds.Height;

                        // Worked example for a 100-wide adorner and a 10-wide point: Left
                        // alignment gives -7, Center gives round(45) = 45, and Right gives 100 -
                        // 10 + 7 = 97.
                        ArrangePoint(TopLeft, System.Windows.HorizontalAlignment.Left, System.Windows.VerticalAlignment.Top, 
                            width, height);
                        ArrangePoint(Top, System.Windows.HorizontalAlignment.Center, System.Windows.VerticalAlignment.Top, 
                            width, height);
                        ArrangePoint(TopRight, System.Windows.HorizontalAlignment.Right, System.Windows.VerticalAlignment.Top, 
                            width, height);
                        ArrangePoint(Left, System.Windows.HorizontalAlignment.Left, System.Windows.VerticalAlignment.Center, 
                            width, height);
                        ArrangePoint(Right, System.Windows.HorizontalAlignment.Right, System.Windows.VerticalAlignment.Center, 
                            width, height);
                        ArrangePoint(BottomLeft, System.Windows.HorizontalAlignment.Left, System.Windows.VerticalAlignment.Bottom, 
                            width, height);
                        ArrangePoint(Bottom, System.Windows.HorizontalAlignment.Center, System.Windows.VerticalAlignment.Bottom, 
                            width, height);
                        ArrangePoint(BottomRight, System.Windows.HorizontalAlignment.Right, System.Windows.VerticalAlignment.Bottom, 
                            width, height);

                        // After a resize all points are re-evaluated, because
                        // HidePointDueToCurrentDimensions depends on the adorner's size.
                        UpdatePartsVisualState(false);
                    }
                    else
                    {
                        // Without a size change, visibility is rebuilt only if single versus
                        // multiple selection has flipped.
                        UpdatePartsVisualState(true);
                    }
                }

                if (!isSuddenJump)
                    NotifyBoundsChanged(oldBounds, newBounds);
            }
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            // Every subscription here is released in OnAdornerDisposed. AdornedModel has to be set
            // before this runs.
            Services.SelectionServices.SelectionChanged += SelectionServicesSelectionChanged;
            Services.AdornerHandlingServices.AdornerHid += AdornerHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown += AdornerHandlingServicesAdornerShown;
            Services.InteractiveOperationsServices.OperationBegan += InteractiveOperationsServicesOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded += InteractiveOperationsServicesOnOperationEnded;
            AdornedModel.PropertyChanged += OnAdornedModelPropertyChanged;
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();

            // The first full visibility pass runs once the adorner is loaded.
            UpdatePartsVisualState(false);
        }

        protected override void OnAdornerDisposed()
        {
            // Unsubscribes the same handlers hooked in OnAdornerCreated, before base disposal
            // runs.
            Services.SelectionServices.SelectionChanged -= SelectionServicesSelectionChanged;
            Services.AdornerHandlingServices.AdornerHid -= AdornerHandlingServicesAdornerHid;
            Services.AdornerHandlingServices.AdornerShown -= AdornerHandlingServicesAdornerShown;
            Services.InteractiveOperationsServices.OperationBegan -= InteractiveOperationsServicesOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded -= InteractiveOperationsServicesOnOperationEnded;
            AdornedModel.PropertyChanged -= OnAdornedModelPropertyChanged;

            base.OnAdornerDisposed();
        }

        protected virtual void UpdatePartsVisualState(bool onlyWhenSelectionHasChanged)
        {
            bool multipleSelection = Services.SelectionServices.Selection.Count > 1;

            // Selection-change callers pass true, so repeated single-selection changes do no work.
            if (onlyWhenSelectionHasChanged && _multipleSelection == multipleSelection)
                return;

            _multipleSelection = multipleSelection;

            // In this mapping, Vertical marks the top edge and Horizontal the left edge, as the
            // corners show: TopLeft is Horizontal|Vertical and BottomRight is Right|Bottom.
            SetVisibility(Top, ResizeDirections.Vertical, false);
            SetVisibility(Left, ResizeDirections.Horizontal, false);
            SetVisibility(Right, ResizeDirections.Right, false);
            SetVisibility(Bottom, ResizeDirections.Bottom, false);
            SetVisibility(BottomRight, ResizeDirections.Right | ResizeDirections.Bottom, true);
            SetVisibility(BottomLeft, ResizeDirections.Horizontal | ResizeDirections.Bottom, true);
            SetVisibility(TopRight, ResizeDirections.Right | ResizeDirections.Vertical, true);
            SetVisibility(TopLeft, ResizeDirections.Horizontal | ResizeDirections.Vertical, true);

            // With several items selected, nothing in LayoutRoot takes mouse input, so this
            // adorner starts no drag or resize.
            LayoutRoot.IsHitTestVisible = !_multipleSelection;

            // FixedDrag and FixedOuterBorder share one visibility value: visible only for a single
            // selection whose metadata is both Fixed and IsMovable.
            if (FixedDrag != null)
                FixedDrag.Visibility = FixedOuterBorder.Visibility = !_multipleSelection && _metadata.Fixed && _metadata.IsMovable ? Visibility.Visible : Visibility.Collapsed;

            if (ThickBorder != null)
                ThickBorder.Visibility = !_multipleSelection && _metadata.UsesThickSelectionBorder ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Example for a 100x40 model: OuterBorder becomes 110x50, FixedOuterBorder 118x58,
        /// ThickBorder 110x50 and Border 102x42.
        /// </summary>
        protected void UpdateBorderSize(Rect newBounds)
        {
            if (OuterBorder != null)
            {
                OuterBorder.Width = newBounds.Width + BorderWidth * 2;
                OuterBorder.Height = newBounds.Height + BorderWidth * 2;
            }

            if (FixedOuterBorder != null)
            {
                FixedOuterBorder.Width = newBounds.Width + FixedBorderWidth * 2;
                FixedOuterBorder.Height = newBounds.Height + FixedBorderWidth * 2;
            }

            if (ThickBorder != null)
            {
                ThickBorder.Width = newBounds.Width + ThickBorderWidth * 2;
                ThickBorder.Height = newBounds.Height + ThickBorderWidth * 2;
            }

            if (Border != null)
            {
                Border.Width = newBounds.Width + BorderWidth * 2 - (BorderWidth - BorderStrokeWidth) * 2;
                Border.Height = newBounds.Height + BorderWidth * 2 - (BorderWidth - BorderStrokeWidth) * 2;
            }
        }

        protected Panel GetLayoutRoot()
        {
            return LayoutRoot;
        }

        protected FrameworkElement GetOuterBorder()
        {
            return OuterBorder;
        }
        #endregion //Overrides

        #region Methods

        /// <summary>
        /// A change to the horizontal alignment extension re-runs every visibility rule, because
        /// the fluid-layout rules in SetVisibility depend on alignment.
        /// </summary>
        private void OnAdornedModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == ControlBase.IsEnabledProperty)
            {
                UpdateIsModelEnabled();
            }

            if (e.Property == BootstrapContainer.HorizontalAlignmentExtensionProperty)
            {
                UpdatePartsVisualState(false);
            }
        }

        /// <summary>
        /// A model that is not a Control leaves IsModelEnabled at its current value.
        /// </summary>
        private void UpdateIsModelEnabled()
        {
            var control = AdornedModel as ControlBase;
            if (null != control)
            {
                IsModelEnabled = control.IsEnabled;
            }
        }

        /// <summary>
        /// Positions one point on the adorner's Canvas. Edge positions sit outside the bounds, and
        /// center positions are rounded to whole units.
        /// </summary>
        private static void ArrangePoint(FrameworkElement point, 
            System.Windows.HorizontalAlignment hAlign, System.Windows.VerticalAlignment vAlign, 
            double width, double height)
        {
            if (point == null)
                return;

            switch (hAlign)
            {
                case System.Windows.HorizontalAlignment.Left: Canvas.SetLeft(point, -(ResizePointMargin + BorderWidth)); break;
                case System.Windows.HorizontalAlignment.Center: Canvas.SetLeft(point, Math.Round((width - point.Width) / 2)); break;
                case System.Windows.HorizontalAlignment.Right: Canvas.SetLeft(point, width - point.Width + ResizePointMargin + BorderWidth); break;
            }

            switch (vAlign)
            {
                case System.Windows.VerticalAlignment.Top: 
                    Canvas.SetTop(point, -(ResizePointMargin + BorderWidth)); 
                    break;

                case System.Windows.VerticalAlignment.Center: 
                    Canvas.SetTop(point, Math.Round((height - point.Height) / 2)); 
                    break;

                case System.Windows.VerticalAlignment.Bottom: 
                    Canvas.SetTop(point, height - point.Height + ResizePointMargin + BorderWidth);
                    break;
            }
        }

        /// <summary>
        /// AdornerToHideEventArgs picks the target: either the whole adorner, which toggles
        /// Visibility, or only the control points, which toggle opacity while staying in
        /// LayoutRoot.
        /// </summary>
        private void AdornerHandlingServicesAdornerShown(object sender, AdornerToHideEventArgs e)
        {
            if (e.IsSelectionAdorner())
                Visibility = Visibility.Visible;
            else if (e.IsSelectionAdornerControlPoints())
                SetControlPointOpacity(1);
        }

        private void AdornerHandlingServicesAdornerHid(object sender, AdornerToHideEventArgs e)
        {
            if (e.IsSelectionAdorner())
                Visibility = Visibility.Collapsed;
            else if (e.IsSelectionAdornerControlPoints())
                SetControlPointOpacity(0);
        }

        private void SetControlPointOpacity(double opacity)
        {
            SetControlPointOpacityIfNotNull(Left, opacity);
            SetControlPointOpacityIfNotNull(Right, opacity);
            SetControlPointOpacityIfNotNull(Top, opacity);
            SetControlPointOpacityIfNotNull(Bottom, opacity);
            SetControlPointOpacityIfNotNull(TopLeft, opacity);
            SetControlPointOpacityIfNotNull(TopRight, opacity);
            SetControlPointOpacityIfNotNull(BottomLeft, opacity);
            SetControlPointOpacityIfNotNull(BottomRight, opacity);
        }

        private void SetControlPointOpacityIfNotNull(FrameworkElement point, double opacity)
        {
            if (point != null)
            {
                point.Opacity = opacity;
            }
        }

        private void SetActionIfNotNull(DependencyObject obj, InteractiveOperation action)
        {
            if (null != obj)
                SetAction(obj, action);
        }

        /// <summary>
        /// Rules run in order, and the first one that hides or shows a point ends the call.
        /// Multi-selection or ShowControlPoints set to false hides every point.
        /// </summary>
        private void SetVisibility(FrameworkElement point, ResizeDirections direction, bool isCorner)
        {
            if (point == null)
                return;

            if (_multipleSelection || !ShowControlPoints)
            {
                Hide(point);
                return;
            }

            var model = AdornedModel as ControlBase;
            var isStrechedInsideColumn = BootstrapContainer.StretchedInsideColumn(model);

            // Either OnlyProportionalResizeSupported is set, or the model is stretched inside a
            // column and AutoHeightOnStretch is set.
            if (_metadata.OnlyProportionalResizeSupported || (isStrechedInsideColumn && _metadata.AutoHeightOnStretch))
            {
                // Not stretched: corners are shown and edges hidden right away, skipping every
                // later rule.
                if (!isStrechedInsideColumn)
                {
                    // Only show the corner markers
                    if (!isCorner)
                    {
                        Hide(point);
                        return;
                    }
                    else
                    {
                        Show(point);
                        return;
                    }
                }
                else // Is stretched inside column, proportional resize supported
                {
                    // Only smart sizable horizontal resize supported
                    if (direction.HasFlag(ResizeDirections.Bottom))
                    {
                        Hide(point);
                        return;
                    }

                }
            }

            // In a fluid parent, a left-aligned model loses its Left point and a right-aligned
            // model loses its Right point. The equality checks leave corners unaffected here.
            if (BootstrapContainer.ParentHasFluidLayout(model))
            {
                if (direction == ResizeDirections.Horizontal
                    && BootstrapContainer.GetHorizontalAlignment(model) == HorizontalAlignment.Left)
                {
                    Hide(point);
                    return;
                }

                if (direction == ResizeDirections.Right
                    && BootstrapContainer.GetHorizontalAlignment(model) == HorizontalAlignment.Right)
                {
                    Hide(point);
                    return;
                }
            }

            // HasFlag needs every bit of direction, so TopLeft survives only if ResizeDirection
            // has both Horizontal and Vertical. A non-movable model loses every point that moves
            // the top or left edge.
            if (!_metadata.ResizeDirection.HasFlag(direction) ||
                (!_metadata.IsMovable && (direction.HasFlag(ResizeDirections.Vertical) || direction.HasFlag(ResizeDirections.Horizontal))) ||
                HidePointDueToCurrentDimensions(direction, isCorner))
            {
                Hide(point);
                return;
            }

            // Under a fluid parent, every point carrying the Vertical flag is hidden: Top, TopLeft
            // and TopRight.
            if (BootstrapContainer.ParentHasFluidLayout(model) && direction.HasFlag(ResizeDirections.Vertical))
            {
                Hide(point);
                return;
            }

            Show(point);
        }

        /// <summary>
        /// Threshold is 20 units. Example: ResizeDirection contains all bits of Both and
        /// ActualWidth is 15, so Top and Bottom are hidden while the corners are not. With
        /// PreserveHorizontalResizePointsWhenSmall set and ActualHeight 15, the corners are hidden
        /// but Left and Right stay.
        /// </summary>
        private bool HidePointDueToCurrentDimensions(ResizeDirections direction, bool isCorner)
        {
            if (_metadata.PreserveHorizontalResizePointsWhenSmall && ActualHeight < 20d)
            {
                if (isCorner)
                    return true;
            }

            if (_metadata.ResizeDirection.HasFlag(ResizeDirections.Both))
            {
                if ((direction == ResizeDirections.Vertical || direction == ResizeDirections.Bottom) && ActualWidth < 20d)
                    return true;

                if (!_metadata.PreserveHorizontalResizePointsWhenSmall)
                {
                    if ((direction == ResizeDirections.Horizontal || direction == ResizeDirections.Right) && ActualHeight < 20d)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A point's visibility is its membership in LayoutRoot. The parent check makes repeated
        /// Show calls harmless, and Hide works the same way.
        /// </summary>
        private void Show(FrameworkElement point)
        {
            if (point.Parent == null)
                LayoutRoot.Children.Add(point);
        }

        private void Hide(FrameworkElement point)
        {
            if (point.Parent != null)
                LayoutRoot.Children.Remove(point);
        }

        #endregion //Methods

        #region Event Handlers
        private void SelectionServicesSelectionChanged(object sender, Infragistics.Designers.Services.SelectionChangedEventArgs e)
        {
            // Guards against selection events that arrive before a model is attached.
            if (null != AdornedModel)
                UpdatePartsVisualState(true);
        }

        void InteractiveOperationsServicesOnOperationEnded(object sender, EventArgs eventArgs)
        {
            UpdateInteractiveOperationProgress();
        }

        void InteractiveOperationsServicesOperationBegan(object sender, EventArgs e)
        {
            UpdateInteractiveOperationProgress();
        }

        /// <summary>
        /// While any interactive operation is in progress, FixedDrag is made fully transparent. It
        /// goes back to opaque when the operation ends.
        /// </summary>
        private void UpdateInteractiveOperationProgress()
        {
            if (FixedDrag != null)
               FixedDrag.Opacity = Services.InteractiveOperationsServices.OperationInProgress ? 0 : 1;
        }

        #endregion
    }
}
