using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Defines an <see cref="IndirectBrush"/> that fills an area using a bitmap that repeats.
    /// </summary>
    public class TextureBrush : IndirectBrush
    {
		private Image _image;
		private float _angle;
		private float _scaleX;
		private float _scaleY;
		private float _offsetX;
		private float _offsetY;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureBrush"/> class.
        /// </summary>
        /// <param name="image">The <see cref="Image"/> used for the brush fill.</param>
        public TextureBrush(Image image)
			: this(image, 0, 1, 1, 0, 0) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureBrush"/> class.
        /// </summary>
        /// <param name="image">An <see cref="Image"/> that represents the image with which this texture brush is painted.</param>
        /// <param name="scaleX"><see cref="Image"/> fill scale by X axis</param>
        /// <param name="scaleY"><see cref="Image"/> fill scale by Y axis</param>
        /// <param name="angle">Rotation angle in degrees</param>
        public TextureBrush(Image image, float angle, float scaleX, float scaleY)
			: this(image, angle, scaleX, scaleY, 0, 0){ }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureBrush"/> class.
        /// </summary>
        /// <param name="image">An <see cref="Image"/> that represents the image with which this texture brush is painted.</param>
        /// <param name="scaleX"><see cref="Image"/> fill scale by X axis</param>
        /// <param name="offsetX"><see cref="Image"/> fill offset by X axis</param>
        /// <param name="scaleY"><see cref="Image"/> fill scale by Y axis</param>
        /// <param name="offsetY"><see cref="Image"/> fill offset by Y axis</param>
        /// <param name="angle">Rotation angle in degrees</param>
        public TextureBrush(Image image, float angle, float scaleX, float scaleY, float offsetX, float offsetY)
        {
			if (image == null)
				throw new ArgumentNullException("image");

			_image = image;
			_angle = angle;
			_scaleX = scaleX;
			_scaleY = scaleY;
			_offsetX = offsetX;
			_offsetY = offsetY;
        }

		public override Brush Clone()
		{
			return new TextureBrush(Image, Angle, ScaleX, ScaleY, OffsetX, OffsetY);
		}

		/// <summary>
		/// Builds a new direct brush each call, fixing the current angle, scale and offset at that
		/// moment. Later changes to this brush do not affect brushes already returned. The width
		/// and height arguments are not used.
		/// </summary>
		public override DirectBrush SetBounds(float x, float y, float width, float height)
		{
			Matrix transform = new Matrix();
			// Converts the angle from degrees to radians. For example, 90 gives cos 0 and sin 1.
			double rad = _angle * (System.Math.PI / 180.0);
			float cos = (float)System.Math.Cos(rad);
			float sin = (float)System.Math.Sin(rad);

			// Each matrix is appended, so points are scaled first, then rotated, then moved to (x
			// + OffsetX, y + OffsetY). Reordering these calls changes the result.
			transform.Multiply(new Matrix(_scaleX, 0, 0, _scaleY, 0, 0), MatrixOrder.Append);
			transform.Multiply(new Matrix(cos, sin, -sin, cos, 0, 0), MatrixOrder.Append);
			transform.Multiply(new Matrix(1, 0, 0, 1, x + _offsetX, y + _offsetY), MatrixOrder.Append);

			return new TextureDirectBrush(_image, transform);
		}

		/// <summary>
		/// Prevents further modifications to this <see cref="Brush"/>.
		/// </summary>
		public override void Seal()
		{
			// Seals the shared Image too, which affects every other brush that holds it.
			base.Seal();

			if (Image != null)
				Image.Seal();
		}

		/// <summary>
		/// Returns the <see cref="BrushType"/> of this Brush.
		/// </summary>
		public override BrushType Type
		{
			get { return BrushType.Texture; }
		}

		internal override bool VerifyMembersSealed()
		{
			if (Image != null && Image.IsSealed == false)
				return false;

			return true;
		}

		/// <summary>
		/// Gets or sets the angle in degrees applied to the bitmap.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Rotation angle, provided in degrees
		/// </p>
		/// </remarks>
		/// <seealso cref="ScaleX"/>
		/// <seealso cref="ScaleY"/>
		/// <seealso cref="Image"/>
		public float Angle
		{
			// No native brush is cached here, so setters only need the seal check.
			get { return _angle; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				_angle = value;
			}
		}

		/// <summary>
		/// Gets or sets an <see cref="Image"/> that represents the image with which this texture brush is painted.
		/// </summary>		
		public Image Image
		{
			get { return _image; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();

				_image = value;
			}
		}

		/// <summary>
		/// Gets or sets an x offset (in model units) which will be applied to the coordinates each time image is rendered.
		/// </summary>
		public float OffsetX
		{
			get { return _offsetX; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				_offsetX = value;
			}
		}

		/// <summary>
		/// Gets or sets an y offset (in model units) which will be applied to the coordinates each time image is rendered.
		/// </summary>
		public float OffsetY
		{
			get { return _offsetY; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				_offsetY = value;
			}
		}

		/// <summary>
		/// Gets or sets a horizontal scale factor for the bitmap.
		/// </summary>
		/// <seealso cref="Angle"/>
		/// <seealso cref="ScaleY"/>
		/// <seealso cref="Image"/>
		public float ScaleX
		{
			get { return _scaleX; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				_scaleX = value;
			}
		}

		/// <summary>
		/// Gets or sets vertical scale factor for the bitmap.
		/// </summary>
		/// <seealso cref="Angle"/>
		/// <seealso cref="ScaleX"/>
		/// <seealso cref="Image"/>
		public float ScaleY
		{
			get { return _scaleY; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				_scaleY = value;
			}
		}
	}
}
