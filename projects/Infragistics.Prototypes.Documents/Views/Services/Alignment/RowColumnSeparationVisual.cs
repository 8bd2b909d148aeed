/*
 * Draws the spacing guides for a snapped element. Callers first register the neighbour rectangles
 * of each separation. Plot then draws dimension segments between the neighbours and the element,
 * with extension lines back to each rectangle. Horizontal segments sit one Separation below the
 * lowest involved bottom edge and vertical ones one Separation to the right of the rightmost edge.
 * All canvas coordinates are relative to the element's top-left corner.
 */
using System.Windows;

using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    public class RowColumnSeparationVisual : SnapVisualBase
    {
        private const int SeparationConstant = 15;
        private const int LineCrossContant = 3;
        /// <summary>
        /// Absolute bounds of the element after snapping; its Left and Top are the origin of every
        /// canvas coordinate.
        /// </summary>
        private readonly Bounds _elementBounds;
        private Rect? _farLeft;
        private Rect? _nearLeft;
        private Rect? _nearRight;
        private Rect? _farRight;
        /// <summary>
        /// Starts at the element's bottom and is raised to the lowest bottom of any registered
        /// left, right or centred neighbour, so the horizontal guide clears all of them.
        /// </summary>
        private double _bottom;
        private Rect? _farTop;
        private Rect? _nearTop;
        private Rect? _nearBottom;
        private Rect? _farBottom;
        /// <summary>
        /// Starts at the element's right edge and grows to the rightmost edge of any top, bottom or
        /// centred neighbour, so the vertical guide clears all of them.
        /// </summary>
        private double _right;

        public RowColumnSeparationVisual(Bounds elementBounds, ISnapCanvas helper)
            : base(helper)
        {
            _elementBounds = elementBounds;
            _bottom = _elementBounds.Bottom;
            _right = _elementBounds.Right;
        }

        /// <summary>
        /// The gap between the outermost edge and the guide line, passed through ToHardMeasure.
        /// </summary>
        private double Separation
        {
            get { return ToHardMeasure(SeparationConstant); }
        }

        private double LineCross
        {
            get { return ToHardMeasure(LineCrossContant); }
        }

        /// <summary>
        /// Sets far and near together, so a non-null _farLeft implies a non-null _nearLeft in Plot;
        /// the same holds on the right.
        /// </summary>
        public void AddLeftSeparation(Rect near, Rect far)
        {
            _farLeft = far;
            _nearLeft = near;
            _bottom = Max(_bottom, far.Bottom, near.Bottom);
        }

        public void AddRightSeparation(Rect near, Rect far)
        {
            _nearRight= near;
            _farRight = far;
            _bottom = Max(_bottom, far.Bottom, near.Bottom);
        }

        /// <summary>
        /// Fills the same near slots as the one-sided cases, so centring reuses their segments
        /// between the element and each neighbour.
        /// </summary>
        public void AddHorizontalyCenteredSeparation(Rect left, Rect right)
        {
            _nearRight = right;
            _nearLeft = left;
            _bottom = Max(_bottom, left.Bottom, right.Bottom);
        }

        public void AddTopSeparation(Rect near, Rect far)
        {
            _nearTop = near;
            _farTop = far;
            _right = Max(_right, near.Right, far.Right);
        }

        public void AddBottomSeparation(Rect near, Rect far)
        {
            _nearBottom = near;
            _farBottom = far;
            _right = Max(_right, near.Right, far.Right);
        }

        public void AddVerticalyCenteredSeparation(Rect top, Rect bottom)
        {
            _nearTop = top;
            _nearBottom = bottom;
            _right = Max(_right, top.Right, bottom.Right);
        }

        public void Plot()
        {
            // Example: element Top 100 and Bottom 150 with a neighbour reaching 170 put hEdge at
            // 70 plus Separation below the element's top.
            var hEdge = _bottom + Separation - _elementBounds.Top;
            var vEdge = _right + Separation - _elementBounds.Left;
            var currentRect =
                new Rect(_elementBounds.Left, _elementBounds.Top, _elementBounds.Width, _elementBounds.Height);

            // The segments chain from left to right: far-left to near-left, near-left to the
            // element, the element to near-right, and near-right to far-right.
            if (_farLeft != null)
            {
                DrawHorizontalBetween(_farLeft.Value, _nearLeft.Value, hEdge);
            }
            if (_nearLeft != null)
            {
                DrawHorizontalBetween(_nearLeft.Value, currentRect, hEdge, PlotSide.Left);
            }
            if (_nearRight != null)
            {
                DrawHorizontalBetween(currentRect, _nearRight.Value, hEdge, PlotSide.Right);
            }
            if (_farRight != null)
            {
                DrawHorizontalBetween(_nearRight.Value, _farRight.Value, hEdge);
            }

            if (_farTop != null)
            {
                DrawVerticalBetween(_farTop.Value, _nearTop.Value, vEdge);
            }
            if (_nearTop != null)
            {
                DrawVerticalBetween(_nearTop.Value, currentRect, vEdge, PlotSide.Top);
            }
            if (_nearBottom != null)
            {
                DrawVerticalBetween(currentRect, _nearBottom.Value, vEdge, PlotSide.Bottom);
            }
            if (_farBottom != null)
            {
                DrawVerticalBetween(_nearBottom.Value, _farBottom.Value, vEdge);
            }
        }

        private static double Max(double a, double b, double c)
        {
            return a > b ? (a > c ? a : c) : (b > c ? b : c);
        }

        /// <summary>
        /// Draws the segment from first's right edge to second's left edge at height y, then
        /// extension lines from just past it back to each rectangle's bottom. The flag is true only
        /// for the line on the element's own edge, chosen by side.
        /// </summary>
        private void DrawHorizontalBetween(Rect first, Rect second, double y, PlotSide side = PlotSide.None)
        {
            var x1 = first.Right - _elementBounds.Left;
            var x2 = second.Left - _elementBounds.Left;
            Canvas.HorizontalSegment(x1, x2, y, true);

            // draw the corresponding separation lines
            Canvas.SecondaryLine(x1, y + LineCross, x1, first.Bottom - _elementBounds.Top,
                PlotSide.Right, side == PlotSide.Right);
            Canvas.SecondaryLine(x2, y + LineCross, x2, second.Bottom - _elementBounds.Top,
                PlotSide.Left, side == PlotSide.Left);
        }

        /// <summary>
        /// Vertical counterpart: the segment runs at x from first's bottom to second's top, and the
        /// extension lines run from just past it back to each rectangle's right edge.
        /// </summary>
        private void DrawVerticalBetween(Rect first, Rect second, double x, PlotSide side = PlotSide.None)
        {
            var y1 = first.Bottom - _elementBounds.Top;
            var y2 = second.Top - _elementBounds.Top;
            Canvas.VerticalSegment(x, y1, y2, true);
            Canvas.SecondaryLine(x + LineCross, y1, first.Right - _elementBounds.Left, y1,
                PlotSide.Bottom, side == PlotSide.Bottom);
            Canvas.SecondaryLine(x + LineCross, y2, second.Right - _elementBounds.Left, y2,
                PlotSide.Top, side == PlotSide.Top);
        }
    }
}
