/*
 * Collects the vertical and horizontal spans covered by an element and the targets aligned to its
 * center, then draws at most one center line per axis. AddVerticalSegment and AddHorizontalSegment
 * only widen the stored spans, and Plot draws the lines afterwards, extended by padding, in
 * coordinates relative to the element's top-left corner.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	/// <summary>
	/// Visualizes alignment plots in center.
	/// </summary>
	public class CenterAlignmentVisual : SnapVisualBase
	{
		/// <summary>
		/// Line overhang beyond the covered span; it passes through ToHardMeasure before use.
		/// </summary>
		private const int LinePaddingConstant = 15;

		private readonly Bounds _elementBounds;

		private int _leftHorizontal;
		private int _rightHorizontal;
		private bool _hasHorizontal;

		private int _bottomVertical;
		private int _topVertical;
		private bool _hasVertical;

		/// <summary>
		/// Initializes a new instance of <see cref="CenterAlignmentVisual"/> class.
		/// </summary>
		/// <param name="elementBounds">The bounds.</param>
		/// <param name="helper">The helper.</param>
		public CenterAlignmentVisual(Bounds elementBounds, ISnapCanvas helper)
			: base(helper)
		{
			this._elementBounds = elementBounds;
		}

		private double LinePadding
		{
			get { return this.ToHardMeasure(CenterAlignmentVisual.LinePaddingConstant); }
		}

		/// <summary>
		/// Adds the vertical segment.
		/// </summary>
		/// <param name="target">The target.</param>
		public void AddVerticalSegment(Rect target)
		{
            // The stored span is the union of the element and every target. For example, an
            // element from 100 to 150 and a target from 40 to 120 give a span from 40 to 150; the
            // int casts truncate.
            Update((int)Math.Min(this._elementBounds.Top, target.Top), (int)Math.Max(this._elementBounds.Bottom, target.Bottom), ref this._hasVertical, ref this._topVertical, ref this._bottomVertical);
		}

		/// <summary>
		/// Adds the horizontal segment.
		/// </summary>
		/// <param name="target">The target.</param>
		public void AddHorizontalSegment(Rect target)
		{
            Update((int)Math.Min(this._elementBounds.Left, target.Left), (int)Math.Max(this._elementBounds.Right, target.Right), ref this._hasHorizontal, ref this._leftHorizontal, ref this._rightHorizontal);
		}

		/// <summary>
		/// Plots this instance.
		/// </summary>
		public void Plot()
		{
			if (this._hasVertical)
			{
				var x = this._elementBounds.Width / 2d;
				var padding = this.LinePadding;
                // The vertical line runs at half the element's width. With padding p and element
                // top 100, the span 40 to 150 is drawn from -60 - p to 50 + p.
                this.Canvas.AlignmentLine(x, this._topVertical - padding - this._elementBounds.Top, x, this._bottomVertical + padding - this._elementBounds.Top, PlotSide.VerticalCenter);
			}

			if (this._hasHorizontal)
			{
				var y = this._elementBounds.Height / 2d;
				var padding = this.LinePadding;
                this.Canvas.AlignmentLine(this._leftHorizontal - padding - this._elementBounds.Left, y, this._rightHorizontal + padding - this._elementBounds.Left, y, PlotSide.HorizontalCenter);
			}
		}

		/// <summary>
		/// The first call stores min and max as they are; later calls only widen them, so the order
		/// of additions does not change the result.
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
