using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// The simplest form of gradient fill, defines a coloring pattern of a color gradually flowing from a color corner.
    /// </summary>
    public class LinearGradientDirectBrush : DirectBrush
    {
		/// <summary>
		/// _blend, _rectangle and _transform are never null after construction. ToNative relies on
		/// this.
		/// </summary>
		private ColorBlend _blend;
		private Rectangle _rectangle;
		private Matrix _transform;
		private WeakReference _nativeBrush;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGradientDirectBrush"/> class.
        /// </summary>
        /// <param name="blend">Two colors of the gradient brush.</param>
        /// <param name="rectangle">This rectangle describes the bounds of the gradient.</param>
        /// <param name="transform"><see cref="Matrix"/> Defines a local geometric transform for the brush.</param>
		public LinearGradientDirectBrush(ColorBlend blend, Rectangle rectangle, Matrix transform)
        {
			if (blend == null)
				throw new ArgumentNullException("blend");
			if (rectangle == null)
				throw new ArgumentNullException("rectangle");
			if (transform == null)
				throw new ArgumentNullException("transform");

			_blend = blend;
			_rectangle = rectangle;
			_transform = transform;
        }

		/// <summary>
		/// Uses InterpolationColors when it can be read. If that throws, it falls back to a blend
		/// from the two linear colors, at positions 0 and 1.
		/// </summary>
		public LinearGradientDirectBrush(System.Drawing.Drawing2D.LinearGradientBrush brush)
		{
			if (brush == null)
				throw new ArgumentNullException("brush");

			try
			{
				_blend = new ColorBlend(brush.InterpolationColors);
			}
			catch
			{
				_blend = new ColorBlend();
				_blend.Add(new Color(brush.LinearColors[0]), 0);
				_blend.Add(new Color(brush.LinearColors[1]), 1);
			}

			// Wraps the native rectangle and transform in new Rectangle and Matrix objects.
			_rectangle = new Rectangle(brush.Rectangle);
			_transform = new Matrix(brush.Transform);
		}

		/// <summary>
		/// Gets or sets the <see cref="ColorBlend"/> class.
		/// </summary>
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
		/// Gets or sets the rectangle that represents the boundaries of the gradient
		/// </summary>
		public Rectangle Rectangle
		{
			get { return _rectangle; }
			set
			{
				SealableBase.VerifyNotSealed(this);

				if (value == null)
					throw new ArgumentNullException();

				_rectangle = value;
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

        /// <summary>
        /// Returns a copy of this Brush.
        /// </summary>
        /// <returns>A copy of this Brush.</returns>
		public override Brush Clone()
		{
			return new LinearGradientDirectBrush(_blend.Clone(), _rectangle.Clone(), _transform.Clone());
		}

		/// <summary>
		/// Prevents further modifications to this <see cref="Brush"/>.
		/// </summary>
		public override void Seal()
		{
			base.Seal();

			if (Blend != null)
				Blend.Seal();
			if (Rectangle != null)
				Rectangle.Seal();
			if (Transform != null)
				Transform.Seal();
		}

		/// <summary>
		/// A blend with fewer than two stops gives an uncached solid brush, black when the blend is
		/// empty.
		/// </summary>
		internal override System.Drawing.Brush ToNative()
		{
			object target = Utilities.GetWeakReferenceTarget(_nativeBrush);

			if (target != null)
				return (System.Drawing.Brush)target;

			int blendCount = _blend.Count;

			if (blendCount == 0)
				return new System.Drawing.SolidBrush(System.Drawing.Color.Black);
			if (blendCount == 1)
				return new System.Drawing.SolidBrush(_blend[0].Color.ToNative());

			// The first two stops only satisfy the constructor. The next line replaces them with
			// the full completed blend.
			System.Drawing.Drawing2D.LinearGradientBrush nativeBrush = new System.Drawing.Drawing2D.LinearGradientBrush(_rectangle.ToNative(),
				_blend[0].Color.ToNative(), _blend[1].Color.ToNative(), 0f);

			nativeBrush.InterpolationColors = _blend.Complete().ToNative();
            // The transform is applied after the colors, over the gradient bounds in _rectangle.
            nativeBrush.Transform = _transform.ToNative();

			_nativeBrush = new WeakReference(nativeBrush);

			return nativeBrush;
		}

		/// <summary>
		/// Returns the <see cref="BrushType"/> of this Brush.
		/// </summary>
		public override BrushType Type
		{
			get { return BrushType.LinearGradientDirect; }
		}

		internal override bool VerifyMembersSealed()
		{
			if (Blend != null && Blend.IsSealed == false)
				return false;
			if (Rectangle != null && Rectangle.IsSealed == false)
				return false;
			if (Transform != null && Transform.IsSealed == false)
				return false;

			return true;
		}
	}
}
