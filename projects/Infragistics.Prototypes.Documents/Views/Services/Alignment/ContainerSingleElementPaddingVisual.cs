/*
 * Draws padding rectangles that fill the gap between a snapped element's sides and its container's
 * edges, in coordinates whose origin is the element's top-left corner.
 */
using System.Windows;

using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
	public class ContainerSingleElementPaddingVisual : SnapVisualBase
	{
		private const int ElementSeparationConstant = 2;
		private const int ContainerSepartationConstant = 1;
		/// <summary>
		/// Each rectangle's size subtracts TotalSeparation, so it stops short of both the container
		/// edge and the element.
		/// </summary>
		private const int TotalSeparationConstant = ElementSeparationConstant + ContainerSepartationConstant;
		private readonly Bounds _elementBounds;
		private readonly Rect _containerRect;

		public ContainerSingleElementPaddingVisual(Bounds elementBounds, Rect containerRect, ISnapCanvas helper)
			: base(helper)
		{
			this._elementBounds = elementBounds;
			this._containerRect = containerRect;
		}

		private double ElementSeparation { get { return base.ToHardMeasure(ElementSeparationConstant); } }
		private double ContainerSepartation { get { return base.ToHardMeasure(ContainerSepartationConstant); } }
		private double TotalSeparation { get { return base.ToHardMeasure(TotalSeparationConstant); } }

		public void AddTopMargin()
		{
			// The top rectangle starts at the container top (−Top), moved in by
			// ContainerSepartation. It is as wide as the element and Top less TotalSeparation
			// high.
			this.Canvas.PaddingRectangle(0, -this._elementBounds.Top + ContainerSepartation, this._elementBounds.Width, this._elementBounds.Top - TotalSeparation);
		}

		public void AddLeftMargin()
		{
			this.Canvas.PaddingRectangle(-this._elementBounds.Left + ContainerSepartation, 0, this._elementBounds.Left - TotalSeparation, this._elementBounds.Height);
		}

		public void AddRightMargin()
		{
			// The right rectangle starts ElementSeparation past the element's right side. Its
			// width is the container width minus the element's Right, less TotalSeparation.
			this.Canvas.PaddingRectangle(this._elementBounds.Width + ElementSeparation, 0, this._containerRect.Width - this._elementBounds.Right - TotalSeparation, this._elementBounds.Height);

		}

		public void AddBottomMargin()
		{
			this.Canvas.PaddingRectangle(0, this._elementBounds.Height + ElementSeparation, this._elementBounds.Width, this._containerRect.Height - this._elementBounds.Bottom - TotalSeparation);
		}
	}
}
