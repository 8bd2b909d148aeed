/*
 * Draws the horizontal baseline guide for a text-baseline snap. The line starts across the moved
 * element's own width, AddElement stretches it to cover each matched node, and Plot draws it with
 * padding at both ends. All horizontal values are kept relative to the moved element's left edge.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Model.Primitives;

    public class TextBaselineVisual : SnapVisualBase
    {
        /// <summary>
        /// Padding added at each end of the line, converted through ToHardMeasure before use.
        /// </summary>
        private const int LinePaddingConstant = 6;
        private readonly Bounds _elementBounds;
        private readonly double _offset;
        private double _left;
        private double _right;

        public TextBaselineVisual(Bounds elementBounds, double offset, ISnapCanvas helper) : base(helper)
        {
            this._offset = offset;
            this._elementBounds = elementBounds;
            this._left = 0;
            // Starts as the element's own span, from 0 to its width, so the line always covers the
            // moved element.
            this._right = elementBounds.Width;
        }

        private double LinePadding
        {
            get { return base.ToHardMeasure(LinePaddingConstant); }
        }

        public void AddElement(System.Windows.Rect target)
        {
            // Converts the target's edges into element-relative x. For example, with the element
            // at left 200 and a target from 100 to 150, this gives -100 and -50, so _left grows to
            // -100.
            var targetLeft = target.Left - this._elementBounds.Left;
            var targetRight = target.Right - this._elementBounds.Left;

            if (this._left > targetLeft) 
                this._left = targetLeft;

            if (this._right < targetRight) 
                this._right = targetRight;
        }

        public void Plot()
        {
            // The same y is used at both ends, so the line is horizontal at the moved element's
            // baseline offset.
            base.Canvas.TextBaselineLine(this._left - this.LinePadding, this._offset, this._right + this.LinePadding, this._offset);
        }
    }
}
