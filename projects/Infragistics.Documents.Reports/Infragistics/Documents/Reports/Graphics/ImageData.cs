/*
 * Turns a System.Drawing image into report pixel data only when that data is first needed.
 * ImageData reads pixels on the first use of Data or AlphaChannel. It caches a packed RGB buffer
 * of three bytes per pixel, with rows running top to bottom. When pixel transparency is on, it
 * also caches a one-byte-per-pixel alpha buffer. GetPixel and SetPixel index these cached buffers,
 * so edits persist between calls. StaticImageDataProvider returns an existing byte array as it is.
 */
using System;
using System.Drawing;
using Infragistics.Documents.Reports;

namespace Infragistics.Documents.Reports.Graphics
{
	internal class StaticImageDataProvider : IImageDataProvider
	{
		private readonly byte[] data;

		public StaticImageDataProvider(byte[] data)
		{
			this.data = data;
		}

		public byte[] Data
		{
			get
			{
				return this.data;
			}
		}
	}

	/// <summary>
	/// The source image must be a Bitmap, because every pixel read goes through a cast to Bitmap.
	/// </summary>
	internal class ImageData : IImageDataProvider
	{
		[System.CLSCompliant(false)]
		private byte[] _alphaChannel;
		private byte[] _dataBuffer;
		private readonly System.Drawing.Image _image;
		private readonly Color _transparentMapColor;
		private readonly bool enablePixelTransparency;

		public ImageData(System.Drawing.Image image, Color transparentMapColor, bool enablePixelTransparency)
		{
			_image = image;
			_transparentMapColor = transparentMapColor;
			this.enablePixelTransparency = enablePixelTransparency;
		}

		internal int Width
		{
			get { return _image.Width; }
		}

		internal int Height
		{
			get { return _image.Height; }
		}

		internal byte[] AlphaChannel
		{
			get
			{
				// Stays null whenever transparency is off. The array is stored before
				// FillAlphaChannel runs, so the fill's own reads of AlphaChannel find it and do
				// not start a second fill.
				if (this._alphaChannel == null && this.enablePixelTransparency)
				{
					this._alphaChannel = new byte[this.Width * this.Height];
					FillAlphaChannel();
				}
				return this._alphaChannel;
			}
		}

		private void FillAlphaChannel()
		{
			int idx = 0;
			for (int i = 0; i < this.Width * this.Height; i++)
			{
				// Walks the pixels in row order: with width 4, i = 6 reads x = 2, y = 1. The top
				// byte of the ARGB value is the alpha.
				int color = ((Bitmap)this._image).GetPixel(i % this.Width, i / this.Width).ToArgb();
				byte a = (byte)((color >> 24) & 0xff);
				this.AlphaChannel[idx++] = a;
			}
		}

		public Color GetPixel(int x, int y)
		{
			// With width 10, point (2, 3) gives pixel 32 and bytes 96 to 98. There is no bounds
			// check beyond the array indexing itself.
			int pixel = x + y * Width;
			int pos = pixel * 3;

			byte r = Data[pos++];
			byte g = Data[pos++];
			byte b = Data[pos++];
			byte alpha = this.AlphaChannel != null ? AlphaChannel[pixel] : (byte)255;

			return new Color(alpha, r, g, b);
		}

		public byte[] Data
		{
			get
			{
				if (_dataBuffer == null)
				{
					_dataBuffer = GetDataSafe(_image, _transparentMapColor);
				}
				return _dataBuffer;
			}
		}

		public virtual void SetPixel(int x, int y, Color color)
		{
			int pixel = x + y * Width;
			int pos = pixel * 3;

			Data[pos++] = color.R;
			Data[pos++] = color.G;
			Data[pos++] = color.B;

			if (this.AlphaChannel != null)
			{
				AlphaChannel[pixel] = color.A;
			}
		}

		#region Image Data interfaces

		private byte[] GetDataSafe(System.Drawing.Image image, Color transparentMapColor)
		{
			byte[] result = new byte[image.Width * image.Height * 3];

			for (int i = 0; i < image.Height; i++)
			{
				int pos = i * image.Width * 3;
				for (int j = 0; j < image.Width; j++)
				{
					System.Drawing.Color color = ((Bitmap)image).GetPixel(j, i);

					if (this.AlphaChannel != null)
					{
						this.AlphaChannel[i * image.Width + j] = color.A;
					}
					// A fully transparent pixel takes the map color, or white when no map color is
					// given.
					if (color.A == 0) //transparent
					{
						if (transparentMapColor != null)
						{
							result[pos++] = transparentMapColor.R;
							result[pos++] = transparentMapColor.G;
							result[pos++] = transparentMapColor.B;
						}
						else
						{
							result[pos++] = 255;
							result[pos++] = 255;
							result[pos++] = 255;
						}
					}
					else
					{
						result[pos++] = color.R;
						result[pos++] = color.G;
						result[pos++] = color.B;
					}
				}
			}
			return result;
		}
		#endregion //Image Data interfaces
	}
}
