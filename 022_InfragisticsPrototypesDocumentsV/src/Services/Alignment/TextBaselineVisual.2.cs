/*
 * Collects the horizontal span of a baseline guide, starting with the moved element's width and
 * widening it to cover each snapped-to rectangle, then draws one padded horizontal line at the
 * baseline offset.
 */
using System.Windows;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    public class TextBaselineVisual : SnapVisualBase
    {
        private const int LinePaddingConstant = 6;
        private readonly Bounds _elementBounds;
        private readonly double _offset;
        private double _left;
        private double _right;

        public TextBaselineVisual(Bounds elementBounds, double offset, ISnapCanvas helper) : base(helper)
        {
            _offset = offset;

            _elementBounds = elementBounds;
            _left = 0;
            _right = elementBounds.Width;
        }

        private double LinePadding
        {
            get { return ToHardMeasure(LinePaddingConstant); }
        }

        public void AddElement(Rect target)
        {
            // X values are measured from the element's left edge. For example, with the element at
            // left 50 and width 40 and a target from 20 to 60, deltaLeft is -30 and widens _left,
            // while deltaRight is 10 and leaves _right at 40.
            double deltaLeft = target.Left - _elementBounds.Left;
            double deltaRight = target.Right  - _elementBounds.Left;
            if (_left > deltaLeft)
                _left = deltaLeft;

            if (_right < deltaRight)
                _right = deltaRight;
        }

        public void Plot()
        {
            Canvas.TextBaselineLine(_left - LinePadding, _offset, _right + LinePadding, _offset);
        }
    }
}
