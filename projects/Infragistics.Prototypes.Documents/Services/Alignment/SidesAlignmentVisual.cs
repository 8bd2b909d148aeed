/*
 * Collects, for each of an element's four edges, the span covered by the element and every target
 * aligned to that edge, then draws one alignment line per used edge. The Add methods only widen
 * the stored spans. Plot draws the lines afterwards, extended by padding, in coordinates relative
 * to the element's top-left corner.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	/// <summary>
	/// Visualizes plots in a sides alignment.
	/// </summary>
	public class SidesAlignmentVisual : SnapVisualBase
	{
		/// <summary>
		/// Line overhang beyond the covered span; it passes through ToHardMeasure before use.
		/// </summary>
		private const int LinePaddingConstant = 20;
		private readonly Bounds _elementBounds;
		/// <summary>
		/// Each edge keeps a min and max along the edge plus a flag telling whether any target was
		/// added; the flag matters because an unset span holds zeros.
		/// </summary>
		private int _leftTop;
		private int _leftBottom;
		private bool _hasLeft;
		private int _rightTop;
		private int _rightBottom;
		private bool _hasRight;
		private int _topLeft;
		private int _topRight;
		private bool _hasTop;
		private int _bottomLeft;
		private int _bottomRight;
		private bool _hasBottom;

		/// <summary>
		/// Initializes a new instance of <see cref="SidesAlignmentVisual"/> class.
		/// </summary>
		/// <param name="elementBounds">The bounds.</param>
		/// <param name="helper">The helper.</param>
		public SidesAlignmentVisual(Bounds elementBounds, ISnapCanvas helper)
			: base(helper)
		{
			this._elementBounds = elementBounds;
		}

		private double LinePadding
		{
			get { return this.ToHardMeasure(SidesAlignmentVisual.LinePaddingConstant); }
		}

		/// <summary>
		/// Adds the left segment.
		/// </summary>
		/// <param name="target">The target.</param>
		public void AddLeftSegment(Rect target)
		{
            // Left and right lines run vertically, so they track the union of top and bottom. For
            // example, an element from 100 to 150 and a target from 200 to 260 give a span from
            // 100 to 260.
            Update((int)Math.Min(this._elementBounds.Top, target.Top), (int)Math.Max(this._elementBounds.Bottom, target.Bottom), ref this._hasLeft, ref this._leftTop, ref this._leftBottom);
		}

		/// <summary>
		/// Adds the right segment.
		/// </summary>
		/// <param name="target">The target.</param>
		public void AddRightSegment(Rect target)
		{
            Update((int)Math.Min(this._elementBounds.Top, target.Top), (int)Math.Max(this._elementBounds.Bottom, target.Bottom), ref this._hasRight, ref this._rightTop, ref this._rightBottom);
		}

		/// <summary>
		/// Adds the top segment.
		/// </summary>
		/// <param name="target">The target.</param>
		public void AddTopSegment(Rect target)
		{
            // Top and bottom lines run horizontally, so they track the union of left and right.
            Update((int)Math.Min(this._elementBounds.Left, target.Left), (int)Math.Max(this._elementBounds.Right, target.Right), ref this._hasTop, ref this._topLeft, ref this._topRight);
		}

		/// <summary>
		/// Adds the bottom segment.
		/// </summary>
		/// <param name="target">The target.</param>
		public void AddBottomSegment(Rect target)
		{
            Update((int)Math.Min(this._elementBounds.Left, target.Left), (int)Math.Max(this._elementBounds.Right, target.Right), ref this._hasBottom, ref this._bottomLeft, ref this._bottomRight);
		}

		/// <summary>
		/// Plots this instance.
		/// </summary>
		public void Plot()
		{
			// Only edges that received a target are drawn. The left and top lines sit at 0, and
			// the right and bottom lines sit at the element's width and height. Span ends are
			// shifted by the element's top or left, so a span from 100 to 260 on an element whose
			// top is 100 runs from -padding to 160 + padding.
			if (this._hasLeft)
			{
				var x = 0d;
				var padding = this.LinePadding;
                this.Canvas.AlignmentLine(x, this._leftTop - padding - this._elementBounds.Top, x, this._leftBottom + padding - this._elementBounds.Top, PlotSide.Left);
			}

			if (this._hasRight)
			{
				var x = this._elementBounds.Width;
				var padding = this.LinePadding;
                this.Canvas.AlignmentLine(x, this._rightTop - padding - this._elementBounds.Top, x, this._rightBottom + padding - this._elementBounds.Top, PlotSide.Right);
			}

			if (this._hasTop)
			{
				var y = 0d;
				var padding = this.LinePadding;
                this.Canvas.AlignmentLine(this._topLeft - padding - this._elementBounds.Left, y, this._topRight + padding - this._elementBounds.Left, y, PlotSide.Top);
			}

			if (this._hasBottom)
			{
				var y = this._elementBounds.Height;
				var padding = this.LinePadding;
                this.Canvas.AlignmentLine(this._bottomLeft - padding - this._elementBounds.Left, y, this._bottomRight + padding - this._elementBounds.Left, y, PlotSide.Bottom);
			}
		}

		/// <summary>
		/// The first call stores min and max as they are; later calls only widen them.
		/// </summary>
		private static void Update(int min, int max, ref bool has, ref int existingMin, ref int existingMax)
		{
			if (!has)
			{
				has = true;
				existingMax = max;
				existingMin = min;
				return;
			}

			existingMin = Math.Min(existingMin, min);
			existingMax = Math.Max(existingMax, max);
		}
	}
}
