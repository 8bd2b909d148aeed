/*
 * Keeps a selection adorner over a flow step. It places itself at the step's bounds in adorner
 * space, sizes itself to the step's thumbnail panel, and lays out four corner handles just outside
 * its border. Configure must run before any update, because it loads the design metadata that the
 * update and handle-visibility code read and subscribes to selection changes, which
 * OnAdornerDisposed removes again. All four handles share one inverse ScaleTransform that follows
 * viewport zoom, so they keep their screen size. A step whose title and text are both empty has
 * its description panel shown while adorned and hidden on disposal.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Model.Flows;
using SelectionChangedEventArgs = Infragistics.Designers.Services.SelectionChangedEventArgs;
using ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    public partial class MoveResizeAdorner : MultiActionUserControlAdorner
    {
        private const double BorderWidth = 0;
        /// <summary>
        /// Used twice: to pad the outer border and as the screen-space gap between the border and
        /// each corner handle.
        /// </summary>
        private const double BorderStrokeWidth = 3;
        
        private IDesignMetadata _metadata;
        private ScaleTransform _inverseScale;

        public MoveResizeAdorner(IReusableAdornerProvider adornerProvider)
            : base(adornerProvider, true)
        {
            // The inverse scale reads the Scale transform and the handle elements, so the markup
            // must be loaded first.
            this.InitializeComponent();
            this.SetInverseScale();
        }

        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            // The base call runs first so that AdornedModel and AdornedVisual are set before
            // SetDescriptionPanelVisible casts them.
            base.Configure(adornedModel, adornedVisual);

            // Every later call to UpdatePartsVisualState or UpdateRelativeProperties dereferences
            // this metadata.
            this._metadata = this.Services.ControlDesignServices.GetMetadata(adornedModel);
            this.Services.SelectionServices.SelectionChanged += this.SelectionServicesSelectionChanged;

            this.UpdatePartsVisualState(false);
            SetDescriptionPanelVisible();
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // Compares the adorner's current bounds with the visual's bounds mapped into adorner
            // space; if they are equal, nothing is updated.
            Rect newBounds = this.GetAdornerBounds();
            Rect visualBounds = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));

            // Throws InvalidCastException if the adorned visual is not a FlowStep.
            FlowStep flowStep = (FlowStep)visual;

            if (visualBounds != newBounds)
            {
                Canvas.SetLeft(this, visualBounds.X);
                Canvas.SetTop(this, visualBounds.Y);

                this.FullCover.Width = visualBounds.Width;
                this.FullCover.Height = visualBounds.Height;

                // The adorner is sized from the thumbnail panel, not the whole visual, with floors
                // of 2 and 1. An unmeasured panel of 0 by 0 gives 2 by 1.
                double width = Math.Max(2, flowStep.ThumbnailPanel.ActualWidth);
                double height = Math.Max(1, flowStep.ThumbnailPanel.ActualHeight);

                this.Width = width;
                this.Height = height;
                // With UsesSelectionAdorner false, the adorner moves and FullCover resizes, but
                // the border and handles stay hidden and no bounds notification is raised.
                if (!_metadata.UsesSelectionAdorner)
                {
                    this.LayoutRoot.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.LayoutRoot.Visibility = Visibility.Visible;
                    // Handles are laid out again only when the size changed. A pure move just
                    // refreshes handle visibility.
                    if (visualBounds.Width != newBounds.Width ||
                        visualBounds.Height != newBounds.Height)
                    {
                        // A NaN size returns early, so NotifyBoundsChanged is skipped for that
                        // pass.
                        if (double.IsNaN(visualBounds.Width) ||
                         double.IsNaN(visualBounds.Height))
                            return;
                        this.UpdateBorderSize(new Rect(visualBounds.X, visualBounds.Y, width, height));

                        ArrangePoint(this.TopLeft, HorizontalAlignment.Left,
                                     VerticalAlignment.Top, width,
                                     height, this.Services.ViewportServices.Zoom);
                        ArrangePoint(this.TopRight, HorizontalAlignment.Right,
                                     VerticalAlignment.Top, width,
                                     height, this.Services.ViewportServices.Zoom);
                        ArrangePoint(this.BottomLeft,
                                     HorizontalAlignment.Left,
                                     VerticalAlignment.Bottom, width,
                                     height, this.Services.ViewportServices.Zoom);
                        ArrangePoint(this.BottomRight,
                                     HorizontalAlignment.Right, 
                                     VerticalAlignment.Bottom, width,
                                     height, this.Services.ViewportServices.Zoom);

                        this.UpdatePartsVisualState(false);

                    }
                    else
                    {
                        this.UpdatePartsVisualState(true);
                    }

                    // Passes both the previous adorner bounds and the newly computed visual
                    // bounds.
                    this.NotifyBoundsChanged(newBounds, visualBounds);
                }
            }
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            this.Services.SelectionServices.SelectionChanged -= this.SelectionServicesSelectionChanged;
            UpdateDescriptionPanelVisibility();
        }

        protected virtual void UpdatePartsVisualState(bool onlyWhenSelectionHasChanged)
        {
            // All four handles show when ResizeDirection has any bit of SouthWest or NorthEast
            // set; otherwise all are collapsed.
            this.TopRight.Visibility = this.TopLeft.Visibility = this.BottomLeft.Visibility = this.BottomRight.Visibility =
                ((_metadata.ResizeDirection & ResizeDirection.SouthWest) != ResizeDirection.None || (_metadata.ResizeDirection & ResizeDirection.NorthEast) != ResizeDirection.None) ? Visibility.Visible : Visibility.Collapsed;
            if (this.TopLeft.Visibility == Visibility.Visible)
            {
                // A step that cannot be moved keeps only the BottomRight handle.
                if (!_metadata.IsMovable)
                {
                    this.TopLeft.Visibility = this.TopRight.Visibility = this.BottomLeft.Visibility = Visibility.Collapsed;
                }
            }
        }

        protected void UpdateBorderSize(Rect newBounds)
        {
            // Example: bounds of 100 by 50 give an outer border of 102 by 51 (100+0+3-1, 50+0+3-2)
            // and an inner border of 106 by 56.
            this.OuterBorder.Width = newBounds.Width + BorderWidth + BorderStrokeWidth - 1;
            this.OuterBorder.Height = newBounds.Height + BorderWidth + BorderStrokeWidth - 2;
            
            this.Border.Width = newBounds.Width + 6;
            this.Border.Height = newBounds.Height + 6;
        }

        protected Canvas GetLayoutRoot()
        {
            return this.LayoutRoot;
        }

        protected Rectangle GetBorder()
        {
            return this.Border;
        }

        protected Rectangle GetOuterBorder()
        {
            return this.OuterBorder;
        }

        private static void ArrangePoint(FrameworkElement point,
                                        HorizontalAlignment hAlign,
                                        VerticalAlignment vAlign,
                                        double width, double height,
                                        double zoom)
        {
            // Offsets are divided by the zoom factor so the gap stays constant on screen. Example:
            // zoom 200 gives scale 2 and distance 1.5; a 10-wide handle on the left sits at
            // -1.5-2.5=-4, and on the right of a 100-wide adorner at 100+1.5-2.5=99. A zoom of 0
            // divides by zero.
            double scale = zoom / 100;
            double distance = BorderStrokeWidth / scale;

            switch (hAlign)
            {
                case HorizontalAlignment.Left:
                    Canvas.SetLeft(point,
                                   -distance - (point.Width / 2d) / scale);
                    break;
                // The calls in this class pass only corner alignments, so the Center cases are
                // never reached from here.
                case HorizontalAlignment.Center:
                    Canvas.SetLeft(point,
                                   Math.Round((width - point.Width) / 2d));
                    break;
                case HorizontalAlignment.Right:
                    Canvas.SetLeft(point,
                                   width + distance -
                                   (point.Width / 2d) / scale);
                    break;
            }
            switch (vAlign)
            {
                case VerticalAlignment.Top:
                    Canvas.SetTop(point,
                                  -distance - (point.Height / 2d) / scale);
                    break;
                case VerticalAlignment.Center:
                    Canvas.SetTop(point,
                                  Math.Round((height - point.Height) / 2d));
                    break;
                case VerticalAlignment.Bottom:
                    Canvas.SetTop(point,
                                  height + distance -
                                  (point.Height / 2d) / scale);
                    break;
            }
        }

        private void SelectionServicesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection change re-checks handle visibility against the current metadata.
            this.UpdatePartsVisualState(true);
        }

        private void SetInverseScale()
        {
            // One instance is shared by all four handles, so changing its scale in the zoom
            // handler resizes all of them at once.
            this._inverseScale = new ScaleTransform { ScaleX = 1d / this.Scale.ScaleX, ScaleY = 1d / this.Scale.ScaleY };

            this.TopLeft.RenderTransform = this._inverseScale;
            this.TopRight.RenderTransform = this._inverseScale;
            this.BottomLeft.RenderTransform = this._inverseScale;
            this.BottomRight.RenderTransform = this._inverseScale;

            this.Services.ViewportServices.ViewportChanged += this.OnViewportServicesViewportChanged;
        }

        private void OnViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // Example: NewZoom 50 gives an inverse scale of 2, which keeps the handles at the same
            // screen size.
            this._inverseScale.ScaleX = this._inverseScale.ScaleY = 1d / (e.NewZoom / 100d);
        }

        private void SetDescriptionPanelVisible()
        {
            Step step = (Step)AdornedModel;
            FlowStep flowStep = (FlowStep)AdornedVisual;

            // The panel is shown only when both Title and Text are null or empty.
            if (string.IsNullOrEmpty(step.Title) &&
                string.IsNullOrEmpty(step.Text))
            {
                flowStep.SetDescriptionPanelVisibility(true);
            }
        }
        private void UpdateDescriptionPanelVisibility()
        {
            Step step = (Step)this.AdornedModel;
            FlowStep flowStep = (FlowStep)this.AdornedVisual;

            // Uses the same emptiness test as SetDescriptionPanelVisible, so only a panel that was
            // shown for an empty step gets hidden here.
            if (string.IsNullOrEmpty(step.Title) &&
                string.IsNullOrEmpty(step.Text))
            {
                flowStep.SetDescriptionPanelVisibility(false);
            }
        }
    }
}
