using System.Collections.Generic;
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	/// <summary>
	/// Visualizes plots in a dimensions match.
	/// </summary>
	public class DimensionsMatchVisual : SnapVisualBase
	{
		/// <summary>
		/// Gap between a measured element and its size marker, in units passed through
		/// ToHardMeasure.
		/// </summary>
		private const int SeparationConstant = 6;
		private const int MainElementSeparationConstant = 6;
		private readonly Bounds _elementBounds;
		private readonly HashSet<Point> _heightPoints;
		private readonly HashSet<Point> _widthPoints;
		private bool _heightAdded;
		private bool _widthAdded;

		/// <summary>
		/// Initializes a new instance of <see cref="DimensionsMatchVisual"/> class.
		/// </summary>
		/// <param name="elementBounds">The bounds.</param>
		/// <param name="helper">The helper.</param>
		public DimensionsMatchVisual(Bounds elementBounds, ISnapCanvas helper)
			: base(helper)
		{
			this._elementBounds = elementBounds;
			this._heightPoints = new HashSet<Point>();
			this._widthPoints = new HashSet<Point>();
		}

		private double Separation
		{
			get { return this.ToHardMeasure(DimensionsMatchVisual.SeparationConstant); }
		}

		private double MainElementSeparation
		{
			get { return this.ToHardMeasure(DimensionsMatchVisual.MainElementSeparationConstant); }
		}

		/// <summary>
		/// Adds the height indicator.
		/// </summary>
		/// <param name="rect">The rect.</param>
		public void AddHeightIndicator(Rect rect)
		{
			// Marker positions are relative to the element being resized, taken from the other
			// element's right and top edges.
			var x = (int)(rect.Right - this._elementBounds.Left);
			var y = (int)(rect.Top - this._elementBounds.Top);

			this.BuildHeightIndicator(x + this.Separation, y, (int)rect.Height);
			// The element's own height marker is drawn once, however many matches are added.
			if (!this._heightAdded)
			{
				this._heightAdded = true;
				// add one for the main element also
				this.BuildHeightIndicator(this._elementBounds.Width + this.MainElementSeparation, 0, this._elementBounds.Height);
			}
		}

		/// <summary>
		/// Adds the width indicator.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		public void AddWidthIndicator(Rect rect)
		{
			var x = (int)(rect.Left - this._elementBounds.Left);
			var y = (int)(rect.Bottom - this._elementBounds.Top);

			this.BuildWidthIndicator(x, y + this.Separation, (int)rect.Width);
			if (!this._widthAdded)
			{
				this._widthAdded = true;
				// add one for the main element also
				this.BuildWidthIndicator(0, this._elementBounds.Height + this.MainElementSeparation, this._elementBounds.Width);
			}
		}

		private void BuildWidthIndicator(double x, double y, int width)
		{
			// HashSet keyed on the start point prevents drawing the same marker twice when several
			// operations point to one spot.
			if (!this._widthPoints.Add(new Point(x, y)))
				return; // duplicate

			this.Canvas.HorizontalSegment(x, x + width, y, false);
		}

		private void BuildHeightIndicator(double x, double y, int height)
		{
			if (!this._heightPoints.Add(new Point(x, y)))
				return; // duplicate

			this.Canvas.VerticalSegment(x, y, y + height, false);
		}
	}
}
