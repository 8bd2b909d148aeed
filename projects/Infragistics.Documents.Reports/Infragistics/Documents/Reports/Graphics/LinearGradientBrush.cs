using System;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Represents a brush that paints an area with a liner gradient.
	/// Guaranteed to be supported in all file formats.
	/// </summary>
	public class LinearGradientBrush : IndirectBrush
	{
		private ColorBlend _blend;
		private float _angle;
		
		/// <summary>
		/// Initializes a new <see cref="LinearGradientBrush"/> instance.
		/// </summary>
		public LinearGradientBrush()
			: this(0.0f)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="LinearGradientBrush"/> instance.
		/// </summary>
		/// <param name="angle">Angle of the gradient in degrees.</param>
		public LinearGradientBrush(float angle)
		{
			_blend = new ColorBlend();
			_angle = angle;
		}

		/// <summary>
		/// Initializes a new <see cref="LinearGradientBrush"/> instance.
		/// </summary>
		/// <param name="startColor">Color at the start.</param>
		/// <param name="endColor">Color at the end.</param>
		public LinearGradientBrush(Color startColor, Color endColor)
			: this(startColor, endColor, 0.0f)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="LinearGradientBrush"/> instance.
		/// </summary>
		/// <param name="startColor">Color at the start.</param>
		/// <param name="endColor">Color at the end.</param>
		/// <param name="angle">Angle of the gradient in degrees.</param>
		public LinearGradientBrush(Color startColor, Color endColor, float angle)
			: this(angle)
		{
			if (startColor == null)
				throw new ArgumentNullException("startColor");
			if (endColor == null)
				throw new ArgumentNullException("endColor");
			_blend.Add(startColor, 0.0f);
			_blend.Add(endColor, 1.0f);
		}

		/// <summary>
		/// Initializes a new <see cref="LinearGradientBrush"/> instance.
		/// </summary>
		/// <param name="blend">A <see cref="ColorBlend"/> object that defines a multicolor linear gradient.</param>
		/// <param name="angle">Angle of the gradient in degrees.</param>
		public LinearGradientBrush(ColorBlend blend, float angle)
		{
			if (blend == null)
				throw new ArgumentNullException("blend");
			_blend = blend;
			_angle = angle;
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
		/// Creates a copy of the current <see cref="LinearGradientBrush"/> instance.
		/// </summary>
		/// <returns>A copy of the current <see cref="LinearGradientBrush"/> instance.</returns>
		public override Brush Clone()
		{
			return new LinearGradientBrush(Blend.Clone(), Angle);
		}

		public override void Seal()
		{
			base.Seal();

			if (this.Blend != null)
				this.Blend.Seal();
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
			int count = _blend.Count;
			if (count == 0)
				return new SolidColorBrush(Colors.Black);
			if (count == 1)
				return new SolidColorBrush(_blend[0].Color);
			float cw = x + width / 2.0f;
			float ch = y + height / 2.0f;
			double rad = _angle * Math.PI / 180.0;
			float cos = (float)Math.Cos(rad);
			float sin = (float)Math.Sin(rad);
			// Enlarges the axes so the rotated gradient still spans the whole area; width or
			// height of zero divides by zero.
			float scaleX = (float)(width * Math.Abs(cos) + height * Math.Abs(sin)) / width;
			float scaleY = (float)(width * Math.Abs(sin) + height * Math.Abs(cos)) / height;
			Matrix m = new Matrix();
			// Scales and rotates about the area's center (cw, ch); Append applies translate,
			// scale, rotate, then translate back in that order.
			m.Multiply(new Matrix(1.0f, 0, 0, 1.0f, -cw, -ch), MatrixOrder.Append);
			m.Multiply(new Matrix(scaleX, 0, 0, scaleY, 0, 0), MatrixOrder.Append);
			m.Multiply(new Matrix(cos, sin, -sin, cos, 0, 0), MatrixOrder.Append);
			m.Multiply(new Matrix(1.0f, 0, 0, 1.0f, cw, ch), MatrixOrder.Append);

			// The blend is passed by reference, so later changes to it show in this direct brush
			// unless the brush is sealed.
			return new LinearGradientDirectBrush(_blend, new Rectangle(x, y, width, height), m);
		}

		/// <summary>
		/// Gets the type of the current brush.
		/// </summary>
		public override BrushType Type
		{
			get { return BrushType.LinearGradient; }
		}

		internal override bool VerifyMembersSealed()
		{
			if (this.Blend != null && !this.Blend.IsSealed)
				return false;

			return true;
		}


		/// <summary>
		/// Mixes the color toward white by opacity/255; e.g. red 100 at opacity 140 gives about
		/// 0.45*100 + 0.55*255 = 185.
		/// </summary>
		private static Color GetGlassColor(Color baseColor, int opacity)
		{
			if (opacity < 0)
				opacity = 0;
			if (opacity > 255)
				opacity = 255;

			var glassColorPart = ((float) opacity/255);
			var transparentColorPart = ((float) (255 - opacity)/255);
			// The byte cast truncates rather than rounds.
			byte r = (byte)(transparentColorPart * baseColor.R + glassColorPart * 255);
			byte g = (byte)(transparentColorPart * baseColor.G + glassColorPart * 255);
			byte b = (byte)(transparentColorPart * baseColor.B + glassColorPart * 255);
			return new Color(r, g, b);
		}

		public static LinearGradientBrush CreateGlassBrush(Color backColor, Color backColor2, GlassGradientStyle gradientStyle)
		{
			// Styles not listed, including all Bright ones, use the soft opacities 50 and 240.
			bool isSoftStyle = true;
			switch (gradientStyle)
			{
				case GlassGradientStyle.GlassTop20:
				case GlassGradientStyle.GlassTop37:
				case GlassGradientStyle.GlassTop50:
				case GlassGradientStyle.GlassBottom20:
				case GlassGradientStyle.GlassBottom37:
				case GlassGradientStyle.GlassBottom50:
				case GlassGradientStyle.GlassLeft20:
				case GlassGradientStyle.GlassLeft37:
				case GlassGradientStyle.GlassLeft50:
				case GlassGradientStyle.GlassRight20:
				case GlassGradientStyle.GlassRight37:
				case GlassGradientStyle.GlassRight50:
					isSoftStyle = false;
					break;
			}

			// An unlisted style keeps position 0, so the glass stops share a place with the start
			// stop.
			float gradientPosition = 0;
			switch (gradientStyle)
			{
				case GlassGradientStyle.GlassTop20:
				case GlassGradientStyle.GlassBottom20:
				case GlassGradientStyle.GlassLeft20:
				case GlassGradientStyle.GlassRight20:
				case GlassGradientStyle.GlassTop20Bright:
				case GlassGradientStyle.GlassBottom20Bright:
				case GlassGradientStyle.GlassLeft20Bright:
				case GlassGradientStyle.GlassRight20Bright:
					gradientPosition = (float)0.2;
					break;

				case GlassGradientStyle.GlassTop37:
				case GlassGradientStyle.GlassBottom37:
				case GlassGradientStyle.GlassLeft37:
				case GlassGradientStyle.GlassRight37:
				case GlassGradientStyle.GlassTop37Bright:
				case GlassGradientStyle.GlassBottom37Bright:
				case GlassGradientStyle.GlassLeft37Bright:
				case GlassGradientStyle.GlassRight37Bright:
					gradientPosition = (float)0.375;
					break;

				case GlassGradientStyle.GlassTop50:
				case GlassGradientStyle.GlassBottom50:
				case GlassGradientStyle.GlassLeft50:
				case GlassGradientStyle.GlassRight50:
				case GlassGradientStyle.GlassTop50Bright:
				case GlassGradientStyle.GlassBottom50Bright:
				case GlassGradientStyle.GlassLeft50Bright:
				case GlassGradientStyle.GlassRight50Bright:
					gradientPosition = (float)0.5;
					break;
			}

			float angle;
			switch (gradientStyle)
			{
				case GlassGradientStyle.GlassBottom20:
				case GlassGradientStyle.GlassBottom37:
				case GlassGradientStyle.GlassBottom50:
				case GlassGradientStyle.GlassBottom20Bright:
				case GlassGradientStyle.GlassBottom37Bright:
				case GlassGradientStyle.GlassBottom50Bright:
					angle = -90;
					break;

				case GlassGradientStyle.GlassLeft20:
				case GlassGradientStyle.GlassLeft37:
				case GlassGradientStyle.GlassLeft50:
				case GlassGradientStyle.GlassLeft20Bright:
				case GlassGradientStyle.GlassLeft37Bright:
				case GlassGradientStyle.GlassLeft50Bright:
					angle = 0;
					break;

				case GlassGradientStyle.GlassRight20:
				case GlassGradientStyle.GlassRight37:
				case GlassGradientStyle.GlassRight50:
				case GlassGradientStyle.GlassRight20Bright:
				case GlassGradientStyle.GlassRight37Bright:
				case GlassGradientStyle.GlassRight50Bright:
					angle = 180;
					break;

				// Top styles and any unlisted style share the 90 degree angle.
				case GlassGradientStyle.GlassTop20:
				default:
					angle = 90;
					break;
			}

			var brush = new LinearGradientBrush();
			brush.Angle = angle;

			int topColorOpacity = isSoftStyle ? 50 : 20;
			int bottomColorOpacity = isSoftStyle ? 240 : 140;

			var topGlassColor = GetGlassColor(backColor, topColorOpacity);
			var bottomGlassColor = GetGlassColor(backColor, bottomColorOpacity);

			var blend = brush.Blend;
			// Two stops share gradientPosition to make a hard edge between the glass part and the
			// base color.
			blend.Add(bottomGlassColor, 0);
			blend.Add(topGlassColor, gradientPosition);
			blend.Add(backColor, gradientPosition);
			blend.Add(backColor2, 1);
			// The result is sealed, so callers cannot change the angle or blend of the returned
			// brush.
			brush.Seal();

			return brush;
		}
	}
}
