using System;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Represents a brush that paints an area with a radial gradient.
	/// Guaranteed to be supported in all file formats.
	/// </summary>
	public class RadialGradientBrush : IndirectBrush
	{
		private ColorBlend _blend;
		private float _angle;
		private Point _center;
		private float _radiusX;
		private float _radiusY;
		private Point _focus;
		private bool _circular;

		/// <summary>
		/// Initializes a new <see cref="RadialGradientBrush"/> instance.
		/// </summary>
		public RadialGradientBrush()
			: this(0.0f)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="RadialGradientBrush"/> instance.
		/// </summary>
		/// <param name="angle">Angle of the gradient in degrees.</param>
		public RadialGradientBrush(float angle)
		{
			_blend = new ColorBlend();
			_angle = angle;
			_center = new Point(0.5f, 0.5f);
			_radiusX = 0.5f;
			_radiusY = 0.5f;
			_focus = new Point(0.5f, 0.5f);
		}

		/// <summary>
		/// Initializes a new <see cref="RadialGradientBrush"/> instance.
		/// </summary>
		/// <param name="startColor">Color at the start.</param>
		/// <param name="endColor">Color at the end.</param>
		public RadialGradientBrush(Color startColor, Color endColor)
			: this(startColor, endColor, 0.0f)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="RadialGradientBrush"/> instance.
		/// </summary>
		/// <param name="startColor">Color at the start.</param>
		/// <param name="endColor">Color at the end.</param>
		/// <param name="angle">Angle of the gradient in degrees.</param>
		public RadialGradientBrush(Color startColor, Color endColor, float angle)
			: this(angle)
		{
			// Color is compared with null, so this check assumes Color is a reference type.
			if (startColor == null)
				throw new ArgumentNullException("startColor");
			if (endColor == null)
				throw new ArgumentNullException("endColor");
			_blend.Add(startColor, 0.0f);
			_blend.Add(endColor, 1.0f);
		}

		/// <summary>
		/// Initializes a new <see cref="RadialGradientBrush"/> instance.
		/// </summary>
		/// <param name="blend">A <see cref="ColorBlend"/> object that defines a multicolor linear gradient.</param>
		/// <param name="angle">Angle of the gradient in degrees.</param>
		public RadialGradientBrush(ColorBlend blend, float angle)
		{
			if (blend == null)
				throw new ArgumentNullException("blend");
			_blend = blend;
			_angle = angle;
			_center = new Point(0.5f, 0.5f);
			_radiusX = 0.5f;
			_radiusY = 0.5f;
			_focus = new Point(0.5f, 0.5f);
		}

		/// <summary>
		/// Angle of the gradient in degrees.
		/// </summary>
		public float Angle
		{
			get { return _angle; }
			set 
			{
				VerifyNotSealed(this);
				_angle = value; 
			}
		}

		/// <summary>
		/// A <see cref="ColorBlend"/> object that defines a multicolor linear gradient.
		/// </summary>
		public ColorBlend Blend
		{
			get { return _blend; }
			set 
			{
				VerifyNotSealed(this);
				if (value == null)
					throw new ArgumentNullException();
				_blend = value; 
			}
		}

		/// <summary>
		/// Center of the gradient expressed relative to the bounds of the painted area.
		/// </summary>
		public Point Center
		{
			get { return _center; }
			set 
			{
				VerifyNotSealed(this);
				if (value == null)
					throw new ArgumentNullException();
				_center = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the brush is circular.
		/// </summary>
		public bool Circular
		{
			get { return _circular; }
			set 
			{
				VerifyNotSealed(this);
				_circular = value;
			}
		}

		/// <summary>
		/// Focus of the gradient expressed relative to the bounds of the painted area.
		/// </summary>
		public Point Focus
		{
			get { return _focus; }
			set 
			{
				VerifyNotSealed(this);
				if (value == null)
					throw new ArgumentNullException();
				_focus = value;
			}
		}

		/// <summary>
		/// Length of the horizontal radius expressed as in the interval (0,1].
		/// </summary>
		public float RadiusX
		{
			get { return _radiusX; }
			set 
			{
				VerifyNotSealed(this);
				_radiusX = value; 
			}
		}

		/// <summary>
		/// Length of the vertical radius expressed as in the interval (0,1].
		/// </summary>
		public float RadiusY
		{
			get { return _radiusY; }
			set 
			{
				VerifyNotSealed(this);
				_radiusY = value; 
			}
		}

		/// <summary>
		/// Creates a copy of the current <see cref="RadialGradientBrush"/> instance.
		/// </summary>
		/// <returns>A copy of the current <see cref="RadialGradientBrush"/> instance.</returns>
		public override Brush Clone()
		{
			RadialGradientBrush clone = new RadialGradientBrush(Blend.Clone(), Angle);
			clone._center = _center.Clone();
			clone._focus = _focus.Clone();
			clone._radiusX = _radiusX;
			clone._radiusY = _radiusY;
			clone._circular = _circular;
			return clone;
		}

		public override void Seal()
		{
			base.Seal();

			if (this.Blend != null)
				this.Blend.Seal();

			if (this.Center != null)
				this.Center.Seal();

			if (this.Focus != null)
				this.Focus.Seal();
		}

		/// <summary>
		/// Sets the boundaries of the resource.
		/// </summary>
		/// <param name="x">X-coordinate of the upper-left corner or the rectangular region.</param>
		/// <param name="y">Y-coordinate of the upper-left corner or the rectangular region.</param>
		/// <param name="width">The width of the rectangular region.</param>
		/// <param name="height">The height of the rectangular region.</param>
		public override DirectBrush SetBounds(float x, float y, float width, float height)
		{
			// With no stops the fill is plain black; with one stop it is that color, so no
			// gradient is built.
			int count = _blend.Count;
			if (count == 0)
				return new SolidColorBrush(Colors.Black);
			if (count == 1)
				return new SolidColorBrush(_blend[0].Color);

			double rad = _angle * Math.PI / 180.0;
			float cos = (float)Math.Cos(rad);
			float sin = (float)Math.Sin(rad);

			// Bounding box of the area rotated by the angle; e.g. 100x50 at 90 degrees gives bw
			// 50, bh 100.
			float bw = (float)(width * Math.Abs(cos) + height * Math.Abs(sin));
			float bh = (float)(width * Math.Abs(sin) + height * Math.Abs(cos));

			// Recenters the enlarged box on the original area, so x moves left by half the extra
			// width.
			x -= (bw - width) / 2.0f;
			y -= (bh - height) / 2.0f;

			Point c1 = new Point(x + bw * _center.X, y + bh * _center.Y);
			Point c2 = new Point(x + bw * _focus.X, y + bh * _focus.Y);
			float r1, r2, t, m, n;
			if (Circular)
			{
				// Circular mode uses the larger radius against the larger side so the circle
				// covers the box; t of 1 keeps both axes equal.
				m = _radiusX > _radiusY ? _radiusX : _radiusY;
				n = bw > bh ? bw : bh;
				r1 = r2 = n * m;
				t = 1.0f;
			}
			else
			{
				r1 = bw * _radiusX;
				r2 = bh * _radiusY;
				// Aspect ratio of the ellipse; a zero RadiusX gives a division by zero here.
				t = r2 / r1;
			}

			float dx = (float)Math.Max(x + bw - c1.X, c1.X - x);
			float dy = (float)Math.Max(y + bh - c1.Y, c1.Y - y);
			float dey = dy / t;
			// Distance from the center to the farthest corner, with y scaled into x units, so the
			// ellipse reaches every corner.
			float _dx = (float)Math.Sqrt(dx*dx + dey*dey);
			float _dy = _dx * t;

			ColorBlend nb = new ColorBlend();

			ColorBlend ob = this._blend.Complete();
			int ci = ob.Count-1;
			// Stops are added in reverse, starting with the last color at 0, so the outer color
			// fills beyond the radius.
			nb.Add(ob[ci].Color, 0);
			
			// Maps blend positions into [dl, 1]; e.g. r1 50 and _dx 100 give ds 0.5, so position 0
			// maps to 1 and position 1 to 0.5.
			float ds = r1 / _dx;
			float dl = 1.0f - ds;
			
			while (ci >= 0)
			{
				ColorBlendEntry ce = ob[ci];
				nb.Add(ce.Color, (1.0f - ce.Position) * ds + dl);
				ci--;
			}

			Matrix m1 = new Matrix();
			// Rotates about c1 by moving it to the origin, rotating, then moving it back; the
			// Append order sets that sequence.
			m1.Multiply(new Matrix(1.0f, 0, 0, 1.0f, -c1.X, -c1.Y), MatrixOrder.Append);
			m1.Multiply(new Matrix(cos, sin, -sin, cos, 0, 0), MatrixOrder.Append);
			m1.Multiply(new Matrix(1.0f, 0, 0, 1.0f, c1.X, c1.Y), MatrixOrder.Append);

			return new RadialGradientDirectBrush(nb, c1, _dx, _dy, c2, m1) { Circular = this.Circular };
		}

		/// <summary>
		/// Gets the type of the current brush.
		/// </summary>
		public override BrushType Type
		{
			get { return BrushType.RadialGradient; }
		}

		internal override bool VerifyMembersSealed()
		{
			if (this.Blend != null && !this.Blend.IsSealed)
				return false;

			if (this.Center != null && !this.Center.IsSealed)
				return false;

			if (this.Focus != null && !this.Focus.IsSealed)
				return false;

			return true;
		}
	}
}
