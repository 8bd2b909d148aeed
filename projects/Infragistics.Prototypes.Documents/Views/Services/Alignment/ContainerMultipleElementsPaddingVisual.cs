/*
 * Draws the padding-snap guides on an ISnapCanvas. The Add methods record which guide is needed
 * and the outermost sibling edge, and a single Plot call then draws at most one horizontal and one
 * vertical separation. Canvas coordinates are given relative to the element's top-left corner.
 */
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Documents.Services.Alignment;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    public class ContainerMultipleElementsPaddingVisual : SnapVisualBase
    {
        /// <summary>
        /// Each constant is scaled by ToHardMeasure through the properties below before use.
        /// </summary>
        private const int LinePaddingTopConstant = 6;
        private const int LinePaddingBottomConstant = 15;
        private const int LineCrossConstant = 3;

        #region Members

        private readonly Bounds _elementBounds;
        private readonly Rect _containerRect;
        /// <summary>
        /// The smallest Top and smallest Left reported so far. Both start at double.MaxValue, so
        /// the first sibling always replaces them.
        /// </summary>
        private double _verticalTop;
        private double _horizontalLeft;

        private bool _plotLeft;
        private bool _plotRight;
        private bool _plotBottom;
        private bool _plotTop;

        private double LinePaddingTop
        {
            get
            {
                return ToHardMeasure(LinePaddingTopConstant);
            }
        }

        private double LineCross
        {
            get
            {
                return ToHardMeasure(LineCrossConstant);
            }
        }

        private double LinePaddingBottom
        {
            get
            {
                return ToHardMeasure(LinePaddingBottomConstant);
            }
        }

        #endregion

        #region Construction

        public ContainerMultipleElementsPaddingVisual(Bounds elementBounds, Rect containerRect, ISnapCanvas helper)
            : base(helper)
        {
            _containerRect = containerRect;
            _elementBounds = elementBounds;
            _horizontalLeft = _verticalTop = double.MaxValue;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// When several siblings match, the guide is placed against the highest one.
        /// </summary>
        public void AddLeftSeparation(Rect rightElement)
        {
            _plotLeft = true;
            if (_verticalTop > rightElement.Top) _verticalTop = rightElement.Top;
        }

        public void AddRightSeparation(Rect leftElement)
        {
            _plotRight = true;
            if (_verticalTop > leftElement.Top) _verticalTop = leftElement.Top;
        }

        /// <summary>
        /// When several siblings match, the guide is placed against the leftmost one.
        /// </summary>
        public void AddTopSeparation(Rect bottomElement)
        {
            _plotTop = true;
            if (_horizontalLeft > bottomElement.Left) _horizontalLeft = bottomElement.Left;
        }

        public void AddBottomSeparation(Rect topElement)
        {
            _plotBottom = true;
            if (_horizontalLeft > topElement.Left) _horizontalLeft = topElement.Left;
        }

        /// <summary>
        /// Call this only after all Add calls. The left guide wins over the right one and the top
        /// guide over the bottom one.
        /// </summary>
        public void Plot()
        {
            // The third argument mirrors the element's left edge across the container. For a
            // container spanning 100 to 500 and an element left of 150, it is 500+100-300 = 300,
            // which is 450 in absolute terms and as far from the right edge as the element is from
            // the left.
            if (_plotLeft)
                PlotHorizontalSeparation(
                    0,
                    -LinePaddingTop,
                    _containerRect.Right + _containerRect.Left - 2 * _elementBounds.Left,
                    _verticalTop - LinePaddingTop - _elementBounds.Top,
                    true);
            else if (_plotRight)
                PlotHorizontalSeparation(
                    _containerRect.Left + (_containerRect.Right - _elementBounds.Right) -_elementBounds.Left,
                    _verticalTop - LinePaddingTop - _elementBounds.Top,
                    _elementBounds.Width,
                    -LinePaddingTop,
                    false);

            // The same mirroring applies vertically, reflecting the element's top edge, or for the
            // bottom case its bottom edge, across the container's height.
            if (_plotTop)
                PlotVerticalSeparation(
                    -LinePaddingTop,
                    0,
                    _horizontalLeft - _elementBounds.Left,
                    _containerRect.Bottom + _containerRect.Top - 2 * _elementBounds.Top,
                    true);
            else if (_plotBottom)
                PlotVerticalSeparation(
                    _horizontalLeft - LinePaddingTop - _elementBounds.Left,
                    _containerRect.Top + (_containerRect.Bottom- _elementBounds.Bottom) - _elementBounds.Top,
                    -LinePaddingTop,
                    _elementBounds.Height,
                    false);
        }

        #endregion

        /// <summary>
        /// Draws below the container. Each reference point gets a line down past the container's
        /// bottom, and each container edge gets a matching line. A horizontal segment LineCross
        /// above that level joins each point to its container edge. Only the line at the target's
        /// side receives a true flag.
        /// </summary>
        private void PlotHorizontalSeparation(double leftElementX, double leftElementY, double rightElementX, double rightElementY, bool targetOnLeft)
        {
            double primaryLineY, secondaryLineY, lineLeft, lineRight;

            // Spread to container bounds
            primaryLineY = _containerRect.Bottom - _elementBounds.Top;
            // The guide level sits LinePaddingBottom below the container's bottom edge.
            secondaryLineY = primaryLineY + LinePaddingBottom;
            lineLeft = _containerRect.Left - _elementBounds.Left;
            lineRight = _containerRect.Right - _elementBounds.Left;

            // Left line
            Canvas.SecondaryLine(leftElementX, leftElementY, leftElementX, secondaryLineY, PlotSide.Left, targetOnLeft);
            Canvas.SecondaryLine(lineLeft, primaryLineY, lineLeft, secondaryLineY, PlotSide.Left, false);
            Canvas.HorizontalSegment(leftElementX, lineLeft, secondaryLineY - LineCross, true);

            // Right line
            Canvas.SecondaryLine(rightElementX, rightElementY, rightElementX, secondaryLineY, PlotSide.Right, !targetOnLeft);
            Canvas.SecondaryLine(lineRight, primaryLineY, lineRight, secondaryLineY, PlotSide.Right, false);
            Canvas.HorizontalSegment(rightElementX, lineRight, secondaryLineY - LineCross, true);
        }

        /// <summary>
        /// The same layout as PlotHorizontalSeparation, turned to lie to the right of the
        /// container.
        /// </summary>
        private void PlotVerticalSeparation(double topElementX, double topElementY, double bottomElementX, double bottomElementY, bool targetOnTop)
        {
            double primaryLineX, secondaryLineX, lineTop, lineBottom;

            // Spread to container bounds
            primaryLineX = _containerRect.Right - _elementBounds.Left;
            lineTop = _containerRect.Top - _elementBounds.Top;
            lineBottom = _containerRect.Bottom - _elementBounds.Top;
            secondaryLineX = primaryLineX + LinePaddingBottom;

            // Top line
            Canvas.SecondaryLine(topElementX, topElementY, secondaryLineX, topElementY, PlotSide.Top, targetOnTop);
            Canvas.SecondaryLine(primaryLineX, lineTop, secondaryLineX, lineTop, PlotSide.Top, false);
            Canvas.VerticalSegment(secondaryLineX - LineCross, lineTop, topElementY, true);

            // Bottom line
            Canvas.SecondaryLine(bottomElementX, bottomElementY, secondaryLineX, bottomElementY, PlotSide.Bottom, !targetOnTop);
            Canvas.SecondaryLine(primaryLineX, lineBottom, secondaryLineX, lineBottom, PlotSide.Bottom, false);
            Canvas.VerticalSegment(secondaryLineX - LineCross, bottomElementY, lineBottom, true);
        }
    }
}
