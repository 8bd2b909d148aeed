/*
 * Draws the padding rectangles for ContainerSingleElementPadding. Each rectangle covers the gap
 * between one side of the element and the matching side of its parent container. Coordinates are
 * measured from the element's top-left corner, which places the container's left and top edges at
 * -Left and -Top. Small separations keep each rectangle off both the container edge and the
 * element.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    using System.Windows;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views.Design;

    public class ContainerSingleElementPaddingVisual : SnapVisualBase
    {
        private const int ElementSeparationConstant = 2;
        private const int ContainerSepartationConstant = 1;
        /// <summary>
        /// This value equals ElementSeparationConstant plus ContainerSepartationConstant (2 + 1).
        /// It is subtracted from each rectangle's extent so that both gaps fit inside the padding.
        /// </summary>
        private const int TotalSeparationConstant = 3;

        #region Data members

        private readonly Bounds elementBounds;
        private readonly Rect containerRect;

        #endregion

        #region Constructor

        public ContainerSingleElementPaddingVisual(Bounds elementBounds, Rect containerRect, ISnapCanvas helper)
            : base(helper)
        {
            this.elementBounds = elementBounds;
            this.containerRect = containerRect;
        }

        #endregion

        #region Private Properties

        private double ElementSeparation
        {
            get
            {
                return this.ToHardMeasure(ElementSeparationConstant);
            }
        }

        /// <summary>
        /// This constant is converted through ToHardMeasure like the other two, so all three
        /// separations are expressed in the same units.
        /// </summary>
        private double ContainerSepartation
        {
            get
            {
                return this.ToHardMeasure(ContainerSepartationConstant);
            }
        }

        private double TotalSeparation
        {
            get
            {
                return this.ToHardMeasure(TotalSeparationConstant);
            }
        }

        #endregion

        #region To Top

        public void AddTopMargin()
        {
            // Taking the fourth argument as the extent, and working in constant units before
            // ToHardMeasure, a Top of 20 starts at -19 and has an extent of 17. The rectangle
            // therefore ends 2 above the element.
            this.Canvas.PaddingRectangle(
                0,
                -this.elementBounds.Top + this.ContainerSepartation,
                this.elementBounds.Width,
                this.elementBounds.Top - this.TotalSeparation);
        }

        #endregion

        #region To Left

        public void AddLeftMargin()
        {
            // Mirrors AddTopMargin on the horizontal axis, running from just inside the
            // container's left edge to just short of the element.
            this.Canvas.PaddingRectangle(
                -this.elementBounds.Left + this.ContainerSepartation,
                0,
                this.elementBounds.Left - this.TotalSeparation,
                this.elementBounds.Height);
        }

        #endregion

        #region To Right

        public void AddRightMargin()
        {
            // Starts ElementSeparation past the element's width. Its extent is the container width
            // minus the element's Right minus TotalSeparation, so Right is taken in the
            // container's own coordinate space.
            this.Canvas.PaddingRectangle(
                this.elementBounds.Width + this.ElementSeparation,
                0,
                this.containerRect.Width - this.elementBounds.Right - this.TotalSeparation,
                this.elementBounds.Height);
        }

        #endregion

        #region To Bottom

        public void AddBottomMargin()
        {
            // Mirrors AddRightMargin on the vertical axis, using Height and Bottom in place of
            // Width and Right.
            this.Canvas.PaddingRectangle(
                0,
                this.elementBounds.Height + this.ElementSeparation,
                this.elementBounds.Width,
                this.containerRect.Height - this.elementBounds.Bottom - this.TotalSeparation);
        }
        #endregion
    }
}
