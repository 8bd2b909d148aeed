/*
 * Draws the center guide lines for ContainerSingleElementCentering on an ISnapCanvas. Coordinates
 * are measured from the element's own top-left corner, which puts the container's top-left at
 * (-Left, -Top). Each line spans the full container plus ContainerSeparation beyond both ends, and
 * the line is placed through the element's half width or half height.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
    using System.Windows;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views.Design;

    public class ContainerSingleElementCenteringVisual : SnapVisualBase
    {
        private const int ContainerSeparationConstant = 15;

        #region Data members

        private readonly Rect containerRect;
        private readonly Bounds elementBounds;

        #endregion

        #region Constructor

        public ContainerSingleElementCenteringVisual(Bounds elementBounds, Rect containerRect, ISnapCanvas helper)
            : base(helper)
        {
            this.elementBounds = elementBounds;
            this.containerRect = containerRect;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The constant goes through the base class's ToHardMeasure before it is used, so the
        /// overhang is expressed in whatever units that method returns.
        /// </summary>
        private double ContainerSeparation
        {
            get
            {
                return this.ToHardMeasure(ContainerSeparationConstant);
            }
        }

        #endregion

        #region Vertical Center

        public void AddVerticalCenter()
        {
            // Example: with Top 40, a container height of 300 and a separation of 15, the line
            // runs from y -55 to y 275 relative to the element. It sits at x = Width / 2, using
            // integer division.
            int centerPosition = this.elementBounds.Width / 2;
            this.Canvas.AlignmentLine(
                centerPosition,
                -this.elementBounds.Top - this.ContainerSeparation,
                centerPosition,
                (int)this.containerRect.Height - this.elementBounds.Top + this.ContainerSeparation,
                PlotSide.Center);
        }
        #endregion

        #region Horizontal Center

        /// <summary>
        /// Mirrors AddVerticalCenter along the other axis, spanning the container width instead of
        /// its height and passing PlotSide.Middle instead of PlotSide.Center.
        /// </summary>
        public void AddHorizontalCenter()
        {
            int centerPosition = this.elementBounds.Height / 2;
            this.Canvas.AlignmentLine(
                -this.elementBounds.Left - this.ContainerSeparation,
                centerPosition,
                (int)this.containerRect.Width - this.elementBounds.Left + this.ContainerSeparation,
                centerPosition,
                PlotSide.Middle);
        }
        #endregion
    }
}
