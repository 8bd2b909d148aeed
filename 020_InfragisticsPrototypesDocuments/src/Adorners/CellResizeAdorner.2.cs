/*
 * Places eight resize handles around the bounds of the selected cells and decides which of them
 * are shown. When a template is applied, each named handle part is looked up and tagged with the
 * InteractiveOperation it starts, through SetAction. Each time the base class reports new cell
 * bounds, UpdateVisualState positions the handles on the canvas with ArrangePoint and then shows
 * or collapses them from the ResizeDirections returned by CellManager. Handles missing from the
 * template stay null and are skipped at every step. The provider class builds the adorner from the
 * designer services it was given.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Designers;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Provides sizing capabilities for the selected cells in the designer.
    /// </summary>
    public class CellResizeAdorner : CellMultiActionAdorner<InteractiveOperation>
    {
        /// <summary>
        /// Added to ResizePointMargin, this gives the 7-unit offset that places edge and corner
        /// handles outside the cell bounds.
        /// </summary>
        private const double BorderWidth = 5;
        private const double ResizePointMargin = 2;

        /// <summary>
        /// Initializes an instance of the <see cref="CellResizeAdorner"/> class.
        /// </summary>
        /// <param name="services">The services for the designer.</param>
        public CellResizeAdorner(DesignerServices services) : base(services)
        {
            // With this key the control's template is looked up for this type, and that template
            // supplies the named handle parts read in OnApplyTemplate.
            this.DefaultStyleKey = typeof(CellResizeAdorner);

            this.SetZIndex(AdornerIndex.Eight);
        }

        /// <summary>
        /// Gets the top left resizing point.
        /// </summary>
        protected internal FrameworkElement TopLeft { get; private set; }

        /// <summary>
        /// Gets the top resizing point.
        /// </summary>
        protected internal FrameworkElement Top { get; private set; }

        /// <summary>
        /// Gets the top right resizing point.
        /// </summary>
        protected internal FrameworkElement TopRight { get; private set; }

        /// <summary>
        /// Gets the left resizing point.
        /// </summary>
        protected internal FrameworkElement Left { get; private set; }

        /// <summary>
        /// Gets the right resizing point.
        /// </summary>
        protected internal FrameworkElement Right { get; private set; }

        /// <summary>
        /// Gets the bottom left resizing point.
        /// </summary>
        protected internal FrameworkElement BottomLeft { get; private set; }

        /// <summary>
        /// Gets the bottom resizing point.
        /// </summary>
        protected internal FrameworkElement Bottom { get; private set; }

        /// <summary>
        /// Gets the bottom right resizing point.
        /// </summary>
        protected internal FrameworkElement BottomRight { get; private set; }

        /// <summary>
        /// Builds the visual tree for the <see cref="Infragistics.Prototypes.Documents.Adorners.CellResizeAdorner"/> when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // GetTemplateChild returns null when the template has no part of this name, and the
            // cast keeps it null. A part whose type does not derive from FrameworkElement makes
            // this cast throw InvalidCastException.
            this.TopLeft = (FrameworkElement)this.GetTemplateChild("TopLeft");
            // Tagging the handle with its operation links a drag on it to the matching resize. A
            // null handle is skipped here and in every later step.
            this.SetActionIfNotNull(this.TopLeft, InteractiveOperation.ResizeTopLeft);

            this.Top = (FrameworkElement)this.GetTemplateChild("Top");
            this.SetActionIfNotNull(this.Top, InteractiveOperation.ResizeTop);

            this.TopRight = (FrameworkElement)this.GetTemplateChild("TopRight");
            this.SetActionIfNotNull(this.TopRight, InteractiveOperation.ResizeTopRight);

            this.Left = (FrameworkElement)this.GetTemplateChild("Left");
            this.SetActionIfNotNull(this.Left, InteractiveOperation.ResizeLeft);

            this.Right = (FrameworkElement)this.GetTemplateChild("Right");
            this.SetActionIfNotNull(this.Right, InteractiveOperation.ResizeRight);

            this.BottomLeft = (FrameworkElement)this.GetTemplateChild("BottomLeft");
            this.SetActionIfNotNull(this.BottomLeft, InteractiveOperation.ResizeBottomLeft);

            this.Bottom = (FrameworkElement)this.GetTemplateChild("Bottom");
            this.SetActionIfNotNull(this.Bottom, InteractiveOperation.ResizeBottom);

            this.BottomRight = (FrameworkElement)this.GetTemplateChild("BottomRight");
            this.SetActionIfNotNull(this.BottomRight, InteractiveOperation.ResizeBottomRight);

        }

        /// <summary>
        /// Updates the state of the visual tree after a new cell is assigned.
        /// </summary>
        /// <param name="cellBounds">The bounds for the active cells.</param>
        protected override void UpdateVisualState(Rect cellBounds)
        {
            base.UpdateVisualState(cellBounds);

            // Only the size of cellBounds is used. Handle positions are relative to the adorner's
            // own canvas origin, so cellBounds.X and cellBounds.Y play no part.
            double elementWidth = cellBounds.Width;
            double elementHeight = cellBounds.Height;

            // Position the resizing points around the cell bounds
            ArrangePoint(this.TopLeft, HorizontalAlignment.Left, VerticalAlignment.Top, elementWidth, elementHeight);
            // A centered handle lands at the rounded midpoint. For a width of 100 and a handle
            // width of 6, Canvas.Left is Math.Round(94 / 2) = 47.
            ArrangePoint(this.Top, HorizontalAlignment.Center, VerticalAlignment.Top, elementWidth, elementHeight);
            ArrangePoint(this.TopRight, HorizontalAlignment.Right, VerticalAlignment.Top, elementWidth, elementHeight);
            ArrangePoint(this.Left, HorizontalAlignment.Left, VerticalAlignment.Center, elementWidth, elementHeight);
            ArrangePoint(this.Right, HorizontalAlignment.Right, VerticalAlignment.Center, elementWidth, elementHeight);
            ArrangePoint(this.BottomLeft, HorizontalAlignment.Left, VerticalAlignment.Bottom, elementWidth, elementHeight);
            ArrangePoint(this.Bottom, HorizontalAlignment.Center, VerticalAlignment.Bottom, elementWidth, elementHeight);
            ArrangePoint(this.BottomRight, HorizontalAlignment.Right, VerticalAlignment.Bottom, elementWidth, elementHeight);

            // Visibility is recomputed on every update, so a handle collapsed for one selection is
            // shown again once the flags allow it.
            ResizeDirections resizeDirections = CellManager.GetResizeDirections();

            //Resizing directions
            SetVisibility(resizeDirections, this.Top, ResizeDirections.VerticalResize);
            // The top handle is gated by VerticalResize while the bottom one uses DownResize. The
            // four corner handles depend on their own flags alone.
            SetVisibility(resizeDirections, this.Left, ResizeDirections.LeftResize);
            SetVisibility(resizeDirections, this.Right, ResizeDirections.RightResize);
            SetVisibility(resizeDirections, this.Bottom, ResizeDirections.DownResize);
            SetVisibility(resizeDirections, this.BottomRight, ResizeDirections.BottomRight);
            SetVisibility(resizeDirections, this.BottomLeft, ResizeDirections.BottomLeft);
            SetVisibility(resizeDirections, this.TopRight, ResizeDirections.TopRight);
            SetVisibility(resizeDirections, this.TopLeft, ResizeDirections.TopLeft);
        }

        private void SetVisibility(ResizeDirections resizeDirections, FrameworkElement point, ResizeDirections direction)
        {
            if (point == null)
            {
                return;
            }

            // A handle is hidden when its flag is absent. When Resizable is set, Top and Bottom
            // are also hidden if the adorner's own Width is under 20, and Left and Right if its
            // Height is under 20. For example, with Width 15, the top handle collapses even though
            // VerticalResize is present. This.Width and this.Height belong to the adorner, not to
            // cellBounds.
            if (!resizeDirections.HasFlag(direction) ||
                ((direction == ResizeDirections.VerticalResize || direction == ResizeDirections.DownResize)
                && resizeDirections.HasFlag(ResizeDirections.Resizable) && this.Width < 20) ||
                ((direction == ResizeDirections.LeftResize || direction == ResizeDirections.RightResize)
                && resizeDirections.HasFlag(ResizeDirections.Resizable) && this.Height < 20))
            {
                Hide(point);
            }
            else
            {
                Show(point);
            }
        }

        private static void Show(FrameworkElement point)
        {
            point.Visibility = Visibility.Visible;
        }

        private static void Hide(FrameworkElement point)
        {
            // Collapsed elements are neither rendered nor hit-tested, so a hidden handle cannot
            // start a resize.
            point.Visibility = Visibility.Collapsed;
        }

        private void SetActionIfNotNull(DependencyObject obj, InteractiveOperation action)
        {
            if (obj != null)
            {
                // SetAction stores the operation on the element itself, which is how each handle
                // carries its own resize kind.
                SetAction(obj, action);
            }
        }

        private static void ArrangePoint(FrameworkElement point, HorizontalAlignment hAlign, VerticalAlignment vAlign, double width, double height)
        {
            if (point == null)
            {
                return;
            }


            // An alignment other than Left, Center or Right, such as Stretch, matches no case and
            // leaves Canvas.Left as it was.
            switch (hAlign)
            {
                case HorizontalAlignment.Left:
                    // The left column sits fully outside the cell: -(5 + 2) = -7.
                    Canvas.SetLeft(point, -(CellResizeAdorner.BorderWidth + CellResizeAdorner.ResizePointMargin));
                    break;
                case HorizontalAlignment.Center:
                    // This reads the handle's Width property rather than its measured size, so the
                    // template is expected to give each handle an explicit Width.
                    Canvas.SetLeft(point, Math.Round((width - point.Width) / 2));
                    break;
                case HorizontalAlignment.Right:
                    // The right column sits 7 units past the right edge. For a width of 100 and a
                    // handle width of 6, Canvas.Left is 100 - 6 + 7 = 101.
                    Canvas.SetLeft(point, width - point.Width + (CellResizeAdorner.BorderWidth + CellResizeAdorner.ResizePointMargin));
                    break;
            }

            switch (vAlign)
            {
                case VerticalAlignment.Top:
                    // This mirrors the left case: the top row sits at -7.
                    Canvas.SetTop(point, -(CellResizeAdorner.BorderWidth + CellResizeAdorner.ResizePointMargin));
                    break;
                case VerticalAlignment.Center:
                    // Vertical centering uses the same rounded midpoint as the horizontal case,
                    // computed from height and the handle's Height.
                    Canvas.SetTop(point, Math.Round((height - point.Height) / 2));
                    break;
                case VerticalAlignment.Bottom:
                    // The bottom row sits 7 units below the cell. For a height of 40 and a handle
                    // height of 6, Canvas.Top is 40 - 6 + 7 = 41.
                    Canvas.SetTop(point, height - point.Height + (CellResizeAdorner.BorderWidth + CellResizeAdorner.ResizePointMargin));
                    break;
            }
        }
    }

    /// <summary>
    /// Defines the CellResizeAdorner in design-time.
    /// </summary>
    [UsesItemPolicy(typeof(DirectManipulationPolicy))]
    public class CellResizeAdornerProvider : CellMultiActionAdornerProvider<CellResizeAdorner, InteractiveOperation>
    {
        /// <summary>
        /// Initializes a new instance of CellResizeAdornerProvider.
        /// </summary>
        /// <param name="services">Services for the designer.</param>
        public CellResizeAdornerProvider(DesignerServices services)
            : base(services)
        {
        }

        /// <summary>
        /// Creates a new instance of CellResizeAdorner.
        /// </summary>
        /// <param name="services">Services for the designer.</param>
        /// <returns>Resize adorner for the designer.</returns>
        protected override CellResizeAdorner CreateAdorner(DesignerServices services)
        {
            // Each call returns a new adorner built from the services passed in, which also go to
            // its base class.
            return new CellResizeAdorner(services);
        }   
    }
}
