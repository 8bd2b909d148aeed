/*
 * Draws the centre guide lines for a centring snap, in coordinates whose origin is the element's
 * top-left corner.
 */
using System.Windows;

using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
	public class ContainerSingleElementCenteringVisual : SnapVisualBase
	{
		private const int ContainerSeparationConstant = 15;
		private readonly Rect _containerRect;
		private readonly Bounds _elementBounds;

		public ContainerSingleElementCenteringVisual(Bounds elementBounds, Rect containerRect, ISnapCanvas helper)
			: base(helper)
		{
			this._elementBounds = elementBounds;
			this._containerRect = containerRect;
		}

		private double ContainerSeparation { get { return base.ToHardMeasure(ContainerSeparationConstant); } }

		public void AddVerticalCenter()
		{
			// The line runs at half the element width, from the container top (−Top) to its bottom
			// (container height − Top), and extends ContainerSeparation past each end.
			int center = this._elementBounds.Width / 2;
			this.Canvas.AlignmentLine(
				center, -this._elementBounds.Top - ContainerSeparation,
				center, (int)this._containerRect.Height - this._elementBounds.Top + ContainerSeparation
				, PlotSide.Left);
		}

		public void AddHorizontalCenter()
		{
			// This is the same line turned horizontal: it sits at half the element height and
			// spans the container width plus ContainerSeparation on both sides.
			int center = this._elementBounds.Height / 2;
			this.Canvas.AlignmentLine(
				-this._elementBounds.Left - ContainerSeparation, center,
				(int)this._containerRect.Width - this._elementBounds.Left + ContainerSeparation, center
				, PlotSide.Bottom);
		}
	}
}
