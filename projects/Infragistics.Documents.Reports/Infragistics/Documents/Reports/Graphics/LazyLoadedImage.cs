/*
 * Defers converting a System.Drawing image until its pixels are asked for. Data, GetPixel and
 * SetPixel go through an ImageData or another IImageDataProvider instead of buffers that the base
 * Image fills up front. Once the image is attached to a file buffer, GetData uses the base reader,
 * and pixel access is refused.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Infragistics.Documents.Reports.Graphics
{
	public class LazyLoadedImage : Image
	{
		[System.CLSCompliant(false)]
		private ImageData				_imageData;
		private IImageDataProvider		_imageDataProvider;

		public LazyLoadedImage(System.Drawing.Image image, bool enablePixelTransparency)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			
			this._nativeImage = new WeakReference(image);
			
			_imageData = new ImageData(image, null, enablePixelTransparency);
			this._imageDataProvider = this._imageData;
			
			this._preferences = new ImagePreferences();
			this._preferences.Embed = true;
		}

		private LazyLoadedImage()
		{
		}

		public override byte[] Data { get { return this._imageDataProvider.Data; } }

		/// <summary>
		/// When an ImageData is present, the size comes from the live image. The soft mask built by
		/// GetSoftMask has no ImageData and relies on the stored base fields instead.
		/// </summary>
		public override int Height
		{
			get
			{
				if (this._imageData != null)
				{
					return _imageData.Height;
				}

				return base.Height;
			}
		}

		public override int Width
		{
			get
			{
				if (this._imageData != null)
				{
					return this._imageData.Width;
				}
				return base.Width;
			}
		}

		/// <summary>
		/// Null when pixel transparency is off; on first access it fills the alpha buffer.
		/// </summary>
		protected internal override byte[] AlphaChannel { get { return _imageData.AlphaChannel; } }

		protected override byte[] GetData()
		{
			if (_marker != null)
			{
				return base.GetData();
			}
			else
			{
				return this._imageDataProvider.Data;
			}
		}

		internal override Image GetSoftMask()
		{
			// Wraps the alpha bytes as a grey, Flate-compressed image of the same size. The
			// provider keeps a reference to the alpha array rather than a copy.
			LazyLoadedImage result =
				new LazyLoadedImage()
				{
					_imageDataProvider = new StaticImageDataProvider(_imageData.AlphaChannel),
					_width = this.Width,
					_height = this.Height,
					_preferences = new ImagePreferences(),
					Preferences =
					{
						Embed = true,
						Converter = new GreyImageConverter(),
						Compressor = new FlateCompressor()
					}
				};
			return result;
		}
		#region Pixel operations

		public override Color GetPixel(int x, int y)
		{
			if (this._marker != null)
				throw new Exception("Image is attached to a temporary file storage.");

			return this._imageData.GetPixel(x, y);
		}

		public override void SetPixel(int x, int y, Color color)
		{
			SealableBase.VerifyNotSealed(this);

			if (color == null)
				throw new ArgumentNullException("color");
			
			if (this._marker != null)
				throw new Exception("Image is attached to a temporary file storage.");

			this._imageData.SetPixel(x, y, color);
			// Drops the native image reference, which no longer matches the edited pixels.
			this._nativeImage = null;
		}

		#endregion
	}
}
