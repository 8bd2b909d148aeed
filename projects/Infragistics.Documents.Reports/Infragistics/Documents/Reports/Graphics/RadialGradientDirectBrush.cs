using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Defines a radial gradient fill, a coloring pattern of colors gradually flowing outward from a focus point within an ellipse.
    /// </summary>
    public class RadialGradientDirectBrush : DirectBrush
    {
		/// <summary>
		/// _blend, _center, _focus and _transform are never null after construction, because the
		/// constructors and setters reject null. ToNative relies on this.
		/// </summary>
		private ColorBlend _blend;
		private Point _center;
		private float _radiusX;
		private float _radiusY;
		private Point _focus;
		private Matrix _transform;
		private WeakReference _nativeBrush;
		private bool _circular;

        /// <summary>
        /// Initializes a new instance of the <see cref="RadialGradientDirectBrush"/> class.
        /// </summary>
        /// <param name="blend">Blend</param>
        /// <param name="center">The center of the path gradient.</param>
        /// <param name="focus">The focus point of the gradient.</param>
		/// <param name="radiusX">The horizontal radius of the gradient.</param>
		/// <param name="radiusY">The vertical radius of the gradient.</param>
		/// <param name="transform"><see cref="Matrix"/> Defines a local geometric transform for the brush.</param>
        public RadialGradientDirectBrush(ColorBlend blend, Point center, float radiusX, float radiusY, 
			Point focus, Matrix transform)
        {
			if (blend == null)
				throw new ArgumentNullException("blend");
			if (center == null)
				throw new ArgumentNullException("center");
			if (focus == null)
				throw new ArgumentNullException("focus");
			if (transform == null)
				throw new ArgumentNullException("transform");

			_blend = blend;
			_center = center;
			_radiusX = radiusX;
			_radiusY = radiusY;
			_focus = focus;
			_transform = transform;
        }

		/// <summary>
		/// Copies a native path gradient. InterpolationColors is used when it is set. Otherwise the
		/// blend runs from CenterColor at 0 to the first surround color at 1.
		/// </summary>
		public RadialGradientDirectBrush(System.Drawing.Drawing2D.PathGradientBrush brush)
		{
			if (brush == null)
				throw new ArgumentNullException("brush");

			_blend = null;

			// A single Empty color means no interpolation colors were assigned, so the brush skips
			// straight to the fallback blend.
			if (brush.InterpolationColors.Colors.Length != 1 || brush.InterpolationColors.Colors[0] != System.Drawing.Color.Empty)
			{
				// If converting the native blend fails, the failure is swallowed and _blend stays
				// null, which selects the fallback below.
				try
				{
					_blend = new ColorBlend(brush.InterpolationColors);
				}
				catch
				{
					// probably no positions were specified, falling back to the classic blend
				}
			}

			if (_blend == null)
			{
				_blend = new ColorBlend();

				_blend.Add(new Color(brush.CenterColor), 0);
				// Requires SurroundColors to have at least one entry.
				_blend.Add(new Color(brush.SurroundColors[0]), 1);
			}

			// The radii are half the bounds. For example, bounds of Left 10, Width 100 give
			// RadiusX 50 and a center X of 60.
			_radiusX = brush.Rectangle.Width / 2;
			_radiusY = brush.Rectangle.Height / 2;
			_center = new Point(brush.Rectangle.Left + _radiusX,  brush.Rectangle.Top + _radiusY);
			_focus = new Point(brush.CenterPoint.X, brush.CenterPoint.Y);
			_transform = new Matrix(brush.Transform);
		}

		/// <summary>
		/// The clone gets its own copies of the Blend, Center, Focus and Transform. Circular is
		/// copied explicitly because the constructor does not take it.
		/// </summary>
		public override Brush Clone()
		{
			return new RadialGradientDirectBrush(Blend.Clone(), Center.Clone(), RadiusX, RadiusY, Focus.Clone(), Transform.Clone())
			{
				Circular = Circular
			};
		}

		/// <summary>
		/// Prevents further modifications to this <see cref="Brush"/>.
		/// </summary>
		public override void Seal()
		{
			// Seals the brush first, then the member objects, so that VerifyMembersSealed can
			// report the result.
			base.Seal();

			if (Blend != null)
				Blend.Seal();
			if (Center != null)
				Center.Seal();
			if (Focus != null)
				Focus.Seal();
		}

		internal override System.Drawing.Brush ToNative()
		{
			object target = Utilities.GetWeakReferenceTarget(_nativeBrush);

			if (target != null)
				return (System.Drawing.Brush)target;

			int blendCount = _blend.Count;

			// An empty blend gives plain black. A one-stop blend gives that color solid. These
			// solid brushes are not cached, so each call creates a new one.
			if (blendCount == 0)
				return new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			if (blendCount == 1)
				return new System.Drawing.SolidBrush(_blend[0].Color.ToNative());

			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

			float regX;
			float regY;

			// Circular uses the larger radius for both axes. For example, radii 30 and 50 give a
			// circle of radius 50 around the center.
			if (Circular)
			{
				if (_radiusX > _radiusY)
					regX = regY = _radiusX;
				else
					regX = regY = _radiusY;
			}
			else
			{
				regX = _radiusX;
				regY = _radiusY;
			}

			// The ellipse bounds are the center minus the radius, with a size of twice the radius.
			// For example, center (60, 40) and radius 50 give bounds (10, -10, 100, 100).
			path.AddEllipse(new System.Drawing.RectangleF(_center.X - regX, _center.Y - regY, regX * 2, regY * 2));

			System.Drawing.Drawing2D.PathGradientBrush nativeBrush = new System.Drawing.Drawing2D.PathGradientBrush(path);
			// Complete() is applied to the blend before conversion, and the result replaces the
			// default center and surround colors.
			nativeBrush.InterpolationColors = _blend.Complete().ToNative();
			// The focus becomes the gradient's center point, so it can differ from the geometric
			// center of the ellipse.
			nativeBrush.CenterPoint = new System.Drawing.PointF((float)_focus.X, (float)_focus.Y);
			nativeBrush.Transform = _transform.ToNative();

			_nativeBrush = new WeakReference(nativeBrush);

			return nativeBrush;
		}

		/// <summary>
		/// Returns the <see cref="BrushType"/> of this Brush.
		/// </summary>
		public override BrushType Type
		{
			get { return BrushType.RadialGradientDirect; }
		}

		/// <summary>
		/// Returns true only when every non-null member checked here is sealed.
		/// </summary>
		internal override bool VerifyMembersSealed()
		{
			if (Blend != null && Blend.IsSealed == false)
				return false;
			if (Center != null && Center.IsSealed == false)
				return false;
			if (Focus != null && Focus.IsSealed == false)
				return false;

			return true;
		}

		/// <summary>
        /// Gets or sets the <see cref="ColorBlend"/> class.
        /// </summary>
		/// <remarks>
		/// <p class="body">The values of the color gradient produced by this path gradient brush. This property specifies where the colors in the gradient are positioned along the path</p>
		/// </remarks>
		public ColorBlend Blend
		{
			get { return _blend; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();
				
				_blend = value;
				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Gets or sets a point that specifies the center of the path gradient.
		/// </summary>
		public Point Center
		{
			get { return _center; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();

				_center = value;

				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Determines if the ends of the radial will be normalized to a circle.
		/// </summary>
		public bool Circular
		{
			get { return _circular; }
			// Changes the ellipse shape used in ToNative, so the cache is cleared here as well.
			set
			{
				SealableBase.VerifyNotSealed(this);
				_circular = value;
				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Gets or sets the focus point for the path gradient's falloff. 
		/// </summary>
		public Point Focus
		{
			get { return _focus; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();

				_focus = value;

				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal radius.
		/// </summary>
		public float RadiusX
		{
			get { return _radiusX; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				_radiusX = value;

				_nativeBrush = null;
			}
		}

		public float RadiusY
		{
			get { return _radiusY; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				_radiusY = value;

				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="Matrix"/> that defines a local geometric transform for the path gradient brush. 
		/// </summary>
		public Matrix Transform
		{
			get { return _transform; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();

				_transform = value;

				_nativeBrush = null;
			}
		}
	}
}
