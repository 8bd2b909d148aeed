using System;
using System.Windows.Controls;
using System.Windows;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// A resize adorner for the cells.
    /// </summary>
    public class CellResizeAdorner : CellMultiActionAdorner<InteractiveOperation>
    {
        #region Constants

        /// <summary>
        /// Used both in the handle offsets and in SetVisibility's size threshold (BorderWidth * 4 =
        /// 20), so changing it moves the handles and also changes when edge handles are hidden.
        /// </summary>
        private const double BorderWidth = 5;
        /// <summary>
        /// Together with BorderWidth, this places the outer edge of a left or top handle 7 units (5
        /// + 2) outside the cell bounds.
        /// </summary>
        private const double ResizePointMargin = 2.0;

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CellResizeAdorner"/> class.
        /// </summary>
        /// <param name="services">The designer services.</param>
        public CellResizeAdorner(DesignerServices services)
            : base(services)
        {
            // Selects the default style and template by this exact type. Every part looked up in
            // OnApplyTemplate must come from that template.
            DefaultStyleKey = typeof(CellResizeAdorner);
            SetZIndex(AdornerIndex.Ninth);
        }

        #endregion Constructors

        #region Properties

#pragma warning disable 1591
        #region TopLeft
        /// <summary>
        /// Gets the top left point that will be used for resizing.
        /// </summary>
        protected internal FrameworkElement TopLeft
        {
            get;
            private set;
        }
        #endregion TopLeft

        #region Top
        /// <summary>
        /// Gets the top point that will be used for resizing.
        /// </summary>
        protected internal FrameworkElement Top
        {
            get;
            private set;
        }
        #endregion Top

        #region TopRight
        /// <summary>
        /// Gets the top right point that will be used for resizing.
        /// </summary>
        protected internal FrameworkElement TopRight
        {
            get;
            private set;
        }
        #endregion TopRight

        #region Left
        /// <summary>
        /// Gets the left point that will be used for resizing.
        /// </summary>
        protected internal FrameworkElement Left
        {
            get;
            private set;
        }
        #endregion Left

        #region Right
        /// <summary>
        /// Gets the right point that will be used for resizing.
        /// </summary>
        protected internal FrameworkElement Right
        {
            get;
            private set;
        }
        #endregion Right

        #region BottomLeft
        /// <summary>
        /// Gets the bottom left point that will be used for resizing.
        /// </summary>
        protected internal FrameworkElement BottomLeft
        {
            get;
            private set;
        }
        #endregion BottomLeft

        #region Bottom
        /// <summary>
        /// Gets the bottom point that will be used for resizing.
        /// </summary>
        protected internal FrameworkElement Bottom
        {
            get;
            private set;
        }
        #endregion Bottom

        #region BottomRight
        /// <summary>
        /// Gets the bottom right point that will be used for resizing.
        /// </summary>
        protected internal FrameworkElement BottomRight
        {
            get;
            private set;
        }
        #endregion BottomRight
#pragma warning restore 1591
        #endregion Properties

        #region Overrides

        #region OnApplyTemplate
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A missing part, or one that is not a FrameworkElement, leaves the property null.
            // ArrangePoint, SetVisibility and SetActionIfNotNull all skip null handles, so the
            // template may leave any of them out. Re-applying the template replaces all eight
            // references.
            TopLeft = this.GetTemplateChild("TopLeft") as FrameworkElement;
            SetActionIfNotNull(TopLeft, InteractiveOperation.ResizeTopLeft);

            Top = this.GetTemplateChild("Top") as FrameworkElement;
            SetActionIfNotNull(Top, InteractiveOperation.ResizeTop);

            TopRight = this.GetTemplateChild("TopRight") as FrameworkElement;
            SetActionIfNotNull(TopRight, InteractiveOperation.ResizeTopRight);

            Left = this.GetTemplateChild("Left") as FrameworkElement;
            SetActionIfNotNull(Left, InteractiveOperation.ResizeLeft);

            Right = this.GetTemplateChild("Right") as FrameworkElement;
            SetActionIfNotNull(Right, InteractiveOperation.ResizeRight);

            BottomLeft = this.GetTemplateChild("BottomLeft") as FrameworkElement;
            SetActionIfNotNull(BottomLeft, InteractiveOperation.ResizeBottomLeft);

            Bottom = this.GetTemplateChild("Bottom") as FrameworkElement;
            SetActionIfNotNull(Bottom, InteractiveOperation.ResizeBottom);

            BottomRight = this.GetTemplateChild("BottomRight") as FrameworkElement;
            SetActionIfNotNull(BottomRight, InteractiveOperation.ResizeBottomRight);
        }
        #endregion OnApplyTemplate

        #region UpdateVisualState
        /// <summary>
        /// Modifies the visual state of the element to reflect changes in the underlying design.
        /// </summary>
        /// <param name="cellBounds">Bounds of the cell.</param>
        protected override void UpdateVisualState(Rect cellBounds)
        {
            base.UpdateVisualState(cellBounds);

            double width = cellBounds.Width;
            double height = cellBounds.Height;

            #region if-then block
            // All handles are positioned first, relative to the cell's own width and height rather
            // than its Location. Visibility is decided afterwards, and hidden handles are still
            // positioned.
            ArrangePoint(this.TopLeft, HorizontalAlignment.Left, VerticalAlignment.Top, width, height);
            ArrangePoint(this.Top, HorizontalAlignment.Center, VerticalAlignment.Top, width, height);
            ArrangePoint(this.TopRight, HorizontalAlignment.Right, VerticalAlignment.Top, width, height);

            ArrangePoint(this.Left, HorizontalAlignment.Left, VerticalAlignment.Center, width, height);
            ArrangePoint(this.Right, HorizontalAlignment.Right, VerticalAlignment.Center, width, height);

            ArrangePoint(this.BottomLeft, HorizontalAlignment.Left, VerticalAlignment.Bottom, width, height);
            ArrangePoint(this.Bottom, HorizontalAlignment.Center, VerticalAlignment.Bottom, width, height);
            ArrangePoint(this.BottomRight, HorizontalAlignment.Right, VerticalAlignment.Bottom, width, height);
            #endregion if-then block

            // Directions are read again on every update, so a handle hidden earlier is shown again
            // once its direction is allowed.
            var resizeDirections = CellManager.GetResizeDirections();

            SetVisibility(resizeDirections, this.Left, ResizeDirections.CanResizeLeft);
            SetVisibility(resizeDirections, this.Right, ResizeDirections.CanResizeRight);

            SetVisibility(resizeDirections, this.Top, ResizeDirections.CanResizeTop);
            SetVisibility(resizeDirections, this.Bottom, ResizeDirections.CanResizeBottom);

            // HasFlag with a combined value needs every bit set. A corner handle therefore appears
            // only when both of its directions are allowed.
            SetVisibility(resizeDirections, this.BottomRight, ResizeDirections.CanResizeBottom | ResizeDirections.CanResizeRight);
            SetVisibility(resizeDirections, this.BottomLeft, ResizeDirections.CanResizeBottom | ResizeDirections.CanResizeLeft);

            SetVisibility(resizeDirections, this.TopRight, ResizeDirections.CanResizeRight | ResizeDirections.CanResizeTop);
            SetVisibility(resizeDirections, this.TopLeft, ResizeDirections.CanResizeLeft | ResizeDirections.CanResizeTop);
        }

        /// <summary>
        /// Arranges the point (left, bottom, right, top etc.) based on the horizontal and vertical alignments.
        /// </summary>
        /// <param name="point">The point which will be Arranged.</param>
        /// <param name="hAlign">The corresponding horizontal alignment.</param>
        /// <param name="vAlign">The corresponding vertical alignment.</param>
        /// <param name="width">The width of the cell over which the adorner is placed.</param>
        /// <param name="height">The height of the cell over which the adorner is placed.</param>
        protected static void ArrangePoint(FrameworkElement point, HorizontalAlignment hAlign, VerticalAlignment vAlign, double width, double height)
        {
            if (point == null)
                return;

            #region switch-then block
            // Stretch has no case, so a handle given that alignment keeps whatever Canvas.Left it
            // already had.
            switch (hAlign)
            {
                case HorizontalAlignment.Left:
                    Canvas.SetLeft(point, -BorderWidth - ResizePointMargin);
                    break;
                case HorizontalAlignment.Center:
                    // Example: a cell 100 wide with a 10-wide handle gives Round(45) = 45.
                    // Rounding keeps odd differences on whole units, for example 101 gives
                    // Round(45.5).
                    Canvas.SetLeft(point, Math.Round((width - point.Width) / 2));
                    break;
                case HorizontalAlignment.Right:
                    // Example: width 100 with a 10-wide handle gives 100 - 10 + 2 + 5 = 97. The
                    // handle spans 97 to 107, mirroring the -7 offset on the left.
                    Canvas.SetLeft(point, width - point.Width + ResizePointMargin + BorderWidth);
                    break;
            }
            #endregion switch-then block

            #region switch-then block
            switch (vAlign)
            {
                case VerticalAlignment.Top:
                    Canvas.SetTop(point, -BorderWidth - ResizePointMargin);
                    break;
                case VerticalAlignment.Center:
                    Canvas.SetTop(point, Math.Round((height - point.Height) / 2));
                    break;
                case VerticalAlignment.Bottom:
                    // Same arithmetic as the right edge: height 40 with a 10-high handle gives 37.
                    Canvas.SetTop(point, height - point.Height + ResizePointMargin + BorderWidth);
                    break;
            }
            #endregion switch-then block
        }
        #endregion UpdateVisualState

        #region OnOperationBegan
        /// <summary>
        /// Called when an operation begins.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnOperationBegan(object sender, EventArgs e)
        {
            var mOpHelper = sender as MouseMoveOperationHelper;

            // Any sender that is not a MouseMoveOperationHelper, or one with no element, hides the
            // whole adorner.
            if (mOpHelper == null || mOpHelper.Element == null)
            {
                Visibility = Visibility.Collapsed;
            }
            else if (mOpHelper.Element.AffectedModels.Count == 1 && mOpHelper.Element.AffectedModels.Single() == TargetModel)
            {
                // Count is checked first, so Single() never throws here. An operation on several
                // models hides the handles even when TargetModel is one of them.
                Visibility = Visibility.Visible;
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }
        }
        #endregion OnOperationBegan

        #endregion Overrides

        #region Additional methods

        #region SetActionIfNotNull

        /// <summary>
        /// Calls the set action if the object is not null.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="action">The action.</param>
        protected void SetActionIfNotNull(DependencyObject obj, InteractiveOperation action)
        {
            if (obj != null)
            {
                // Binds the handle to its resize operation. Null handles get no operation.
                SetAction(obj, action);
            }
        }
        #endregion SetActionIfNotNull

        #region SetVisibility
        /// <summary>
        /// Sets the visibility of the object passed to.
        /// </summary>
        /// <param name="resizeDirections">The directions.</param>
        /// <param name="point">The point.</param>
        /// <param name="direction">The direction.</param>
        protected void SetVisibility(Model.Design.ResizeDirections resizeDirections, FrameworkElement point, Model.Design.ResizeDirections direction)
        {
            if (point == null)
                return;

            #region if-then block
            // A handle is hidden if any of its required directions is not allowed. The two size
            // rules below apply only to single-direction edge handles, because corner values never
            // equal a single flag.
            if ((!resizeDirections.HasFlag(direction)) ||
                                (((direction == ResizeDirections.CanResizeTop)
                                || (direction == ResizeDirections.CanResizeBottom))
                                && (resizeDirections.HasFlag((ResizeDirections.CanResizeBottom
                                                            | ResizeDirections.CanResizeTop))
                                                            && (this.Width < (BorderWidth * 4))))
                                || (((direction == ResizeDirections.CanResizeLeft)
                                || (direction == ResizeDirections.CanResizeRight))
                                && ((resizeDirections.HasFlag((ResizeDirections.CanResizeBottom
                                                            | ResizeDirections.CanResizeLeft
                                                            | ResizeDirections.CanResizeRight
                                                            | ResizeDirections.CanResizeTop)))
                                                            && (this.Height < (BorderWidth * 4)))))
            #endregion if-then block
            {
                // Collapsed rather than Hidden, so the handle takes no layout space and gets no
                // input.
                Hide(point);
            }
            else
            {
                Show(point);
            }
        }

        /// <summary>
        /// Shows the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        private static void Show(FrameworkElement point)
        {
            point.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        private static void Hide(FrameworkElement point)
        {
            point.Visibility = Visibility.Collapsed;
        }
        #endregion SetVisibility
        #endregion Additional methods
    }
}
