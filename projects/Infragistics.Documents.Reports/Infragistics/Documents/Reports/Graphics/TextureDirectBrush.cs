using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Defines a <see cref="DirectBrush"/> that fills an area using a bitmap that repeats.
    /// </summary>
    public class TextureDirectBrush : DirectBrush
    {
		private Image _image;
		private Matrix _transform;
		private WeakReference _nativeBrush;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureDirectBrush"/> class.
        /// </summary>
        /// <param name="image">An <see cref="Image"/> that represents the image with which this texture brush is painted.</param>
		/// <param name="transform"><see cref="Matrix"/> Defines a local geometric transform for the brush.</param>
		public TextureDirectBrush(Image image, Matrix transform)
        {
			if (image == null)
				throw new ArgumentNullException("image");
			if (transform == null)
				throw new ArgumentNullException("transform");

			_image = image;
			_transform = transform;
        }

		/// <summary>
		/// Wraps the native image and transform in new Image and Matrix objects.
		/// </summary>
		public TextureDirectBrush(System.Drawing.TextureBrush brush)
		{
			if (brush == null)
				throw new ArgumentNullException("brush");

			_image = new Image(brush.Image);
			_transform = new Matrix(brush.Transform);
		}

		/// <summary>
		/// The clone shares the same Image and Transform instances.
		/// </summary>
		public override Brush Clone()
		{
			return new TextureDirectBrush(Image, Transform);
		}

		/// <summary>
		/// Prevents further modifications to this <see cref="Brush"/>.
		/// </summary>
		public override void Seal()
		{
			base.Seal();

			if (Image != null)
				Image.Seal();
			if (Transform != null)
				Transform.Seal();
		}

		/// <summary>
		/// The native brush is built from the image at full size. All placement, scale and rotation
		/// come from the transform.
		/// </summary>
		internal override System.Drawing.Brush ToNative()
		{
			object target = Utilities.GetWeakReferenceTarget(_nativeBrush);
			if (target != null)
				return (System.Drawing.Brush)target;

			System.Drawing.TextureBrush nativeBrush = new System.Drawing.TextureBrush(_image.ToNative());
			nativeBrush.Transform = _transform.ToNative();

			_nativeBrush = new WeakReference(nativeBrush);

			return nativeBrush;
		}

		/// <summary>
		/// Returns the <see cref="BrushType"/> of this Brush.
		/// </summary>
		public override BrushType Type
		{
			get { return BrushType.TextureDirect; }
		}

		internal override bool VerifyMembersSealed()
		{
			if (Image != null && Image.IsSealed == false)
				return false;
			if (Transform != null && Transform.IsSealed == false)
				return false;

			return true;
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
				_nativeBrush = null;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="Matrix"/> that defines a local geometric transform for the brush. 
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
