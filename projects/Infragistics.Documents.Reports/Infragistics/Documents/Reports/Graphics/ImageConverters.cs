using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Infragistics.Documents.Reports.Graphics
{
	#region ImageConverter class

	/// <summary>
	/// Represents a general image converter.
	/// </summary>
	public abstract class ImageConverter
	{
		/// <summary>
		/// Gets the <see cref="ConverterType"/>.
		/// </summary>
		public abstract ConverterType Type
		{
			get;
		}

		/// <summary>
		/// Compares two <b>ImageConverter</b> for equality.
		/// </summary>
		public abstract bool Equals(ImageConverter converter);

		/// <summary>
		/// Converts the image to another image.
		/// </summary>
		public abstract Image ToImage(Image image);

		/// <summary>
		/// Writes the converter's raw pixel format with no header. The caller must rewind the
		/// stream before reading it.
		/// </summary>
		internal abstract MemoryStream ToStream(Image image);

		/// <summary>
		/// Produces a System.Drawing bitmap for encoders that need a native image.
		/// </summary>
		internal abstract System.Drawing.Bitmap ToNative(Image image);

		/// <summary>
		/// Hides the parameterless constructor.
		/// </summary>
		protected ImageConverter()
		{
		}
	}

	#endregion // ImageConverter class

	#region BW converter

	#region BWConverter

	/// <summary>
	/// Represents an image converter that converts an image to black and white image type.
	/// </summary>
	/// <example>
	/// This code converts a read image into a black and white image.
	/// <code lang="C#">
	/// using System;
	/// using System.IO;
	/// using Infragistics.Documents.Report.Graphics;
	/// 
	/// public class BWConverterSample
	/// {
	///     public static void Run(MemoryStream stream)
	///     {
	///         Image img = new Image(stream, ImageType.JPEG, JPEGConverter.RGB);
	///         Image bwImg = new BWConverter(120, false).Convert(img);
	///         System.IO.Stream writer = Page1.Application.CreateFile("BWImage.ifd");
	///         byte[] bytes = GetByteArray(bwImg.ToStream());
	///         writer.Write(bytes, 0, bytes.Length);
	///         writer.Flush();
	///         writer.Close();
	///     }
	/// }
	/// </code>
	/// </example>
	public class BWImageConverter : ImageConverter
	{
		#region Member variables

		private int	_level;
		private bool _invert;

		#endregion // Member variables

		#region Construction

		/// <summary>
		/// Creates a new instance of the <b>BWConverter</b> class with a level
		/// of 120. The converter will not invert the image.
		/// </summary>
		public BWImageConverter()
			: this(120, false)
		{
		}

		/// <summary>
		/// Creates a new instance of the <b>BWConverter</b> class with the specified level
		/// </summary>
		/// <param name="level">A value representing at what light intesity level the shade in the image is changed from black to white. 
		/// The value should be between 0 - 255.</param>
		/// <remarks>
		/// The level is the value that determines the threshold of where to use
		/// white and where to use black. This property is ignored for Grayscale images.
		/// </remarks>
		public BWImageConverter(int level)
			: this(level, false)
		{
		}

		/// <summary>
		/// Creates a new instance of the <b>BWConverter</b> class with the specified level
		/// and optionally inverts the image.
		/// </summary>
		/// <param name="level">A value representing at what light intesity level the shade in the image is changed from black to white. 
		/// The value should be between 0 - 255.</param>
		/// <param name="invert">If the invert flag is set to <b>true</b>,
		/// then the image will be inverted.</param>
		public BWImageConverter(int level, bool invert)
		{
			// Neither value is range-checked. A level of 255 or more makes every pixel black, or
			// white when inverted, because gray never exceeds 255.
			_level = level;
			_invert = invert;
		}

		#endregion // Construction

		#region Overrides

		/// <summary>
		/// Compares two <b>BWImageConverter</b> for equality.
		/// </summary>
		public override bool Equals(ImageConverter converter)
		{
			if (converter == null)
				return false;
			if ((object)converter == (object)this)
				return true;
			if (converter.Type == ConverterType.BW)
			{
				// The cast relies on only BWImageConverter reporting ConverterType.BW.
				BWImageConverter bw = (BWImageConverter)converter;
				if (_level == bw.Level && _invert == bw.Invert)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override int GetHashCode()
		{
			// Hashes the same fields that Equals compares: type, level and invert.
			return ConverterType.BW.GetHashCode() ^ _level.GetHashCode() ^ _invert.GetHashCode();
		}

		#endregion // Overrides

		#region Properties

		/// <summary>
		/// Returns a value determining if the image is inverted or not.
		/// </summary>
		public bool Invert
		{
			get
			{
				return _invert;
			}
		}

		/// <summary>
		/// Returns a value indicating the level at which the shade in the image
		/// is changed from black to white. The value is between 0 - 255.
		/// </summary>
		public int Level
		{
			get
			{
				return _level;
			}
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Converts an image object to a black and white image object.
		/// </summary>
		/// <param name="image">The image object to convert.</param>
		/// <returns>A new image object that is either black and white.</returns>
		public override Image ToImage(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToImage(image.Width, image.Height, image.Data, _level, _invert);
		}

		internal override System.Drawing.Bitmap ToNative(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToNative(image.Width, image.Height, image.Data, _level, _invert);
		}

		internal override MemoryStream ToStream(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToStream(image.Width, image.Height, image.Data, _level, _invert);
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override ConverterType Type
		{
			get
			{
				return ConverterType.BW;
			}
		}

		private static Image ToImage(int width, int height, byte[] data, int level, bool invert)
		{
			// Input is 3 bytes per pixel (R, G, B). The output keeps that layout, with each
			// channel set to 0 or 0xFF.
			int sourceSize = width * height * 3;
			byte[] bytes = new byte[sourceSize];

			int p = 0;
			while (p < sourceSize)
			{
				byte colorR = data[p++];
				byte colorG = data[p++];
				byte colorB = data[p++];

				// Weighted luminance 0.3R + 0.6G + 0.1B in integer math, for example (200, 100,
				// 50) gives (600 + 600 + 50) / 10 = 125. The maximum, 2550 / 10 = 255, still fits
				// in a byte.
				byte gray = (byte)((colorR * 3 + colorG * 6 + colorB)
					/ 10);
				byte bw = 0;

				if (invert)
				{
					// Inverted: pixels at or below the level become white. Normal: only pixels
					// strictly above the level become white. At level 120, gray 125 is white
					// normally and black when inverted.
					if (gray <= level)
						bw = 0xFF;
				}
				else
				{
					if (gray > level)
						bw = 0xFF;
				}

				// Steps back over the three bytes just read so the output is written at the same
				// offsets as the input.
				p -= 3;
				bytes[p++] = bw;
				bytes[p++] = bw;
				bytes[p++] = bw;
			}

			return new Image(width, height, bytes);
		}

		/// <summary>
		/// Packs one bit per pixel, most significant bit first; a set bit marks a white pixel
		/// (after any inversion). Each row starts on a new byte.
		/// </summary>
		private static MemoryStream ToStream(int width, int height, byte[] data, int level, bool invert)
		{
			MemoryStream ms = new MemoryStream();
			byte b = 0;
			byte bitCount = 0;

			int p = 0;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					byte colorR = data[p++];
					byte colorG = data[p++];
					byte colorB = data[p++];

					int gray = (colorR * 3 + colorG * 6 + colorB) / 10;
					if (invert)
					{
						if (gray <= level)
							b |= 0x01;
					}
					else
					{
						if (gray > level)
							b |= 0x01;
					}

					bitCount++;
					// A full byte is flushed after 8 pixels. Otherwise the byte shifts left to
					// make room for the next pixel.
					if (bitCount == 8)
					{
						ms.WriteByte(b);
						b = 0;
						bitCount = 0;
					}
					else
					{
						b <<= 1;
					}
				}

				// A partial byte at the end of a row is shifted into place, its spare low bits are
				// filled by this loop, and the byte is written so the next row starts
				// byte-aligned. A 10-pixel row takes 2 bytes.
				if (bitCount > 0)
				{
					int i = 7;
					while (i > bitCount)
					{
						b <<= 1;
						b |= 0x01;
						i--;
					}

					ms.WriteByte(b);
					b = 0;
					bitCount = 0;
				}
			}

			return ms;
		}

		[System.Security.SecuritySafeCriticalAttribute]
		private static System.Drawing.Bitmap ToNative(int width, int height, byte[] data, int level, bool invert)
		{
			// Tries the fast path, which copies into locked bitmap memory and needs unmanaged-code
			// permission. If that permission is refused, falls back to per-pixel SetPixel.
			try
			{
				System.Security.Permissions.SecurityPermission permission = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
				permission.Assert();
				return ToNativeInterop(width, height, data, level, invert);
			}
			catch (System.Security.SecurityException)
			{
				return ToNativeSafe(width, height, data, level, invert);
			}
		}

		[System.Security.SecurityCritical]
		private static System.Drawing.Bitmap ToNativeInterop(int width, int height, byte[] data, int level, bool invert)
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
			System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(
				rect,
				System.Drawing.Imaging.ImageLockMode.WriteOnly,
				System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			IntPtr ptr = bitmapData.Scan0;

			// Rows in the locked buffer are Stride bytes long, which can exceed width * 3 because
			// of row padding. Source rows are exactly width * 3 bytes.
			byte[] bytes = new byte[height * bitmapData.Stride];
			for (int j = 0; j < height; j++)
			{
				int p = j * width * 3;
				for (int i = 0; i < bitmapData.Width; i++)
				{
					byte colorR = data[p++];
					byte colorG = data[p++];
					byte colorB = data[p++];

					byte gray = (byte)((colorR * 3 + colorG * 6 + colorB)
						/ 10);

					byte bw = 0;
					if (invert)
					{
						if (gray <= level)
							bw = 0xFF;
					}
					else
					{
						if (gray > level)
							bw = 0xFF;
					}

					// The destination offset uses Stride while the source offset uses width * 3.
					// Mixing the two would skew every row after the first.
					int k = j * bitmapData.Stride + i * 3;

					for (int l = k; l < k + 3; l++)
						bytes[l] = bw;
				}
			}

			// The whole buffer is copied, padding included, before UnlockBits commits the pixels.
			System.Runtime.InteropServices.Marshal.Copy(bytes, 0, ptr, bytes.Length);
			bitmap.UnlockBits(bitmapData);
			return bitmap;
		}

		private static System.Drawing.Bitmap ToNativeSafe(int width, int height, byte[] data, int level, bool invert)
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
			for (int j = 0; j < height; j++)
			{
				int p = j * width * 3;
				for (int i = 0; i < width; i++)
				{
					byte colorR = data[p++];
					byte colorG = data[p++];
					byte colorB = data[p++];

					byte gray = (byte)((colorR * 3 + colorG * 6 + colorB)
						/ 10);
					byte bw = 0;
					if (invert)
					{
						if (gray <= level)
							bw = 0xFF;
					}
					else
					{
						if (gray > level)
							bw = 0xFF;
					}
					// The slow path sets all three channels to bw, matching the fast path's
					// output.
					bitmap.SetPixel(i, j, System.Drawing.Color.FromArgb(bw, bw, bw));
				}
			}

			return bitmap;
		}

		#endregion // Methods
	}

	#endregion

	#endregion BW converter

	#region Gray converter

	/// <summary>
	/// Represents an image converter that converts an image to a grayscale image type.
	/// </summary>
	/// <example>
	/// This code converts a read image into a grayscale image.
	/// <code lang="C#">
	/// using System;
	/// using System.IO;
	/// using Infragistics.Documents.Report.Graphics;
	/// 
	/// public class BWConverterSample
	/// {
	///     public static void Run(MemoryStream stream)
	///     {
	///         Image img = new Image(stream, ImageType.JPEG, JPEGConverter.RGB);
	///         Image bwImg = new GrayConverter().Convert(img);
	///         System.IO.Stream writer = Page1.Application.CreateFile("BWImage.ifd");
	///         byte[] bytes = GetByteArray(bwImg.ToStream());
	///         writer.Write(bytes, 0, bytes.Length);
	///         writer.Flush();
	///         writer.Close();
	///     }
	/// }
	/// </code>
	/// </example>
	public class GreyImageConverter : ImageConverter
	{
		#region Overrides

		/// <summary>
		/// Compares two <b>GrayImageConverter</b> for equality.
		/// </summary>
		public override bool Equals(ImageConverter converter)
		{
			if (converter == null)
				return false;
			if ((object)converter == (object)this)
				return true;
			// A grey converter has no settings, so any two of them compare equal.
			if (converter.Type == ConverterType.Grey)
				return true;

			return false;
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override int GetHashCode()
		{
            return ConverterType.Grey.GetHashCode();
		}

		#endregion // Overrides

		#region Methods

		/// <summary>
		/// Converts an image object to a grayscale image object.
		/// </summary>
		/// <param name="image">The image object to convert.</param>
		/// <returns>A new image object that is grayscale.</returns>
		public override Image ToImage(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToImage(image.Width, image.Height, image.Data);
		}

		internal override System.Drawing.Bitmap ToNative(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToNative(image.Width, image.Height, image.Data);
		}

		internal override MemoryStream ToStream(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToStream(image.Width, image.Height, image.Data);
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override ConverterType Type
		{
			get
			{
                return ConverterType.Grey;
			}
		}

		private static Image ToImage(int width, int height, byte[] data)
		{
			int sourceSize = width * height * 3;
			byte[] bytes = new byte[sourceSize];

			int p = 0;
			// Same 3/6/1 weighting as the BW converter. The result keeps 3 bytes per pixel with
			// all three set to gray.
			while (p < sourceSize)
			{
				byte colorR = data[p++];
				byte colorG = data[p++];
				byte colorB = data[p++];

				byte gray = (byte)((colorR * 3 + colorG * 6 + colorB)
					/ 10);

				p -= 3;
				bytes[p++] = gray;
				bytes[p++] = gray;
				bytes[p++] = gray;
			}

			return new Image(width, height, bytes);
		}

		private static System.Drawing.Bitmap ToNative(int width, int height, byte[] data)
		{
			// Always takes the SetPixel path.
			return ToNativeSafe(width, height, data);
		}

		[System.Security.SecurityCritical]
		private static System.Drawing.Bitmap ToNativeInterop(int width, int height, byte[] data)
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
			System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(
				new System.Drawing.Rectangle(0, 0, width, height), 
				System.Drawing.Imaging.ImageLockMode.WriteOnly, 
				System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			IntPtr ptr = bitmapData.Scan0;

			// Padded to Stride per row, as in the BW converter.
			byte[] bytes = new byte[height * bitmapData.Stride];
			for (int j = 0; j < height; j++)
			{
				int p = j * width * 3;
				for (int i = 0; i < bitmapData.Width; i++)
				{
					byte colorR = data[p++];
					byte colorG = data[p++];
					byte colorB = data[p++];

					byte gray = (byte)((colorR * 3 + colorG * 6 + colorB)
						/ 10);

					int k = j * bitmapData.Stride + i * 3;

					for (int l = k; l < k + 3; l++)
						bytes[l] = gray;
				}
			}

			System.Runtime.InteropServices.Marshal.Copy(bytes, 0, ptr, bytes.Length);
			bitmap.UnlockBits(bitmapData);
			return bitmap;
		}

		private static System.Drawing.Bitmap ToNativeSafe(int width, int height, byte[] data)
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
			for (int j = 0; j < height; j++)
			{
				int p = j * width * 3;
				for (int i = 0; i < width; i++)
				{
					byte colorR = data[p++];
					byte colorG = data[p++];
					byte colorB = data[p++];

					byte gray = (byte)((colorR * 3 + colorG * 6 + colorB)
						/ 10);
					bitmap.SetPixel(i, j, System.Drawing.Color.FromArgb(gray, gray, gray));
				}
			}

			return bitmap;
		}

		private static MemoryStream ToStream(int width, int height, byte[] data)
		{
			// Data of exactly width * height bytes is taken to be 1 byte per pixel already and is
			// wrapped without conversion. A 1x1 image with 3 bytes is treated as RGB.
			if (data.Length == width * height)
			{
				// image data has grayscale format, just return it in a memory stream
				return new MemoryStream(data);
			}
			
			MemoryStream ms = new MemoryStream();

			int p = 0;
			// Writes one gray byte for every 3 input bytes, for example 4x2 pixels gives 24 bytes
			// in and 8 out.
			int length = width * height * 3;
			while (p < length)
			{
				byte colorR = data[p++];
				byte colorG = data[p++];
				byte colorB = data[p++];

				byte gray = (byte)((colorR * 3 + colorG * 6 + colorB)
					/ 10);

				ms.WriteByte(gray);
			}

			return ms;
		}

		#endregion // Methods
	}

	#endregion // Gray converter

	#region Argb converter

	internal class ArgbImageConverter : ImageConverter
	{
		#region Overrides

		/// <summary>
		/// Compares by runtime type because this converter's Type property throws.
		/// </summary>
		public override bool Equals(ImageConverter converter)
		{
			return converter != null && converter is ArgbImageConverter;
		}

		public override int GetHashCode()
		{
			// Constant hash, since every instance compares equal.
			return int.MinValue;
		}

		#endregion // Overrides

		#region Methods

		internal override MemoryStream ToStream(Image image)
		{
			// Only ToNative is supported; the stream, Type and image conversions all throw.
			throw new NotSupportedException();
		}

		public override ConverterType Type
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public override Image ToImage(Image image)
		{
			throw new NotSupportedException();
		}

		internal override System.Drawing.Bitmap ToNative(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToNativeSafe(image.Width, image.Height, image.Data, image.AlphaChannel);
		}

		private static System.Drawing.Bitmap ToNativeSafe(int width, int height, byte[] data, byte[] alphaChannel)
		{
			// Uses a 32-bit ARGB bitmap so the alpha channel survives.
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			for (int j = 0; j < height; j++)
			{
				// The alpha index advances 1 per pixel and the color index 3 per pixel, so both
				// start a row at their own multiple of j * width.
				int a = j * width;
				int p = a * 3;
				for (int i = 0; i < width; i++)
				{
					// With no alpha channel every pixel is opaque (0xFF).
					byte alpha = alphaChannel != null ? alphaChannel[a++] : (byte)0xFF;
					byte colorR = data[p++];
					byte colorG = data[p++];
					byte colorB = data[p++];

					// colors are stored premultiplied by alpha
					if (alphaChannel != null && alpha != 0 && alpha != 0xFF)
					{
						// Undoes premultiplication, for example a stored 64 with alpha 128 gives
						// 64 * 255 / 128 = 127. Alpha 0 is excluded to avoid dividing by zero, and
						// 0xFF would leave the value unchanged.
						colorR = (byte)(colorR * 255 / alpha);
						colorG = (byte)(colorG * 255 / alpha);
						colorB = (byte)(colorB * 255 / alpha);
					}

					bitmap.SetPixel(
						i,
						j,
						System.Drawing.Color.FromArgb(alpha, colorR, colorG, colorB));
				}
			}

			return bitmap;
		}

		#endregion // Methods
	}

	#endregion // Argb converter

	#region RGB converter

	/// <summary>
	/// Represents an RGB image converter.
	/// </summary>
	/// <example>
	/// This code converts a read image into the RGB image type.
	/// <code lang="C#">
	/// using System;
	/// using System.IO;
	/// using Infragistics.Documents.Report.Graphics;
	/// 
	/// public class BWConverterSample
	/// {
	///     public static void Run(MemoryStream stream)
	///     {
	///         Image img = new Image(stream, ImageType.JPEG, JPEGConverter.RGB);
	///         Image rgbImg = new RGBConverter().Convert(img);
	///         System.IO.Stream writer = Page1.Application.CreateFile("BWImage.ifd");
	///         byte[] bytes = GetByteArray(rgbImg.ToStream());
	///         writer.Write(bytes, 0, bytes.Length);
	///         writer.Flush();
	///         writer.Close();
	///     }
	/// }
	/// </code>
	/// </example>
	public class RGBImageConverter : ImageConverter
	{
		#region Overrides

		/// <summary>
		/// Overrides.
		/// </summary>
		public override bool Equals(ImageConverter converter)
		{
			if (converter == null)
				return false;
			if ((object)converter == (object)this)
				return true;
			// An RGB converter has no settings, so any two of them compare equal.
			if (converter.Type == ConverterType.RGB)
				return true;

			return false;
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override int GetHashCode()
		{
			return ConverterType.RGB.GetHashCode();
		}
		#endregion // Overrides

		#region Methods

		/// <summary>
		/// Converts an image object to an RGB image object.
		/// </summary>
		/// <param name="image">The image object to convert.</param>
		/// <returns>A new image object is RGB.</returns>
		public override Image ToImage(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToImage(image.Width, image.Height, image.Data);
		}

		internal override System.Drawing.Bitmap ToNative(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			// Uses the image's own bitmap when it can supply one; pixel data is converted only
			// when it returns null.
			System.Drawing.Bitmap converted = image.ToBitmap();
			if (converted != null)
			{
				return converted;
			}
			return ToNative(image.Width, image.Height, image.Data);
		}

		internal override MemoryStream ToStream(Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			return ToStream(image.Width, image.Height, image.Data);
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override ConverterType Type
		{
			get
			{
				return ConverterType.RGB;
			}
		}

		private static Image ToImage(int width, int height, byte[] data)
		{
			int length = width * height * 3;
			byte[] bytes = new byte[length];
			// Copies exactly width * height * 3 bytes, so the new image never shares the source
			// array. Shorter data throws.
			Array.Copy(data, bytes, length);
			return new Image(width, height, bytes);
		}

		private static System.Drawing.Bitmap ToNative(int width, int height, byte[] data)
		{
			// Always takes the SetPixel path.
			return ToNativeSafe(width, height, data);
		}

		[System.Security.SecurityCritical]
		private static System.Drawing.Bitmap ToNativeInterop(int width, int height, byte[] data)
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
			System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(
				rect,
				System.Drawing.Imaging.ImageLockMode.WriteOnly,
				System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			IntPtr ptr = bitmapData.Scan0;

			byte[] bytes = new byte[height * bitmapData.Stride];
			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < bitmapData.Width; i++)
				{
					int p = j * width * 3 + i * 3;
					int k = j * bitmapData.Stride + i * 3;
					// A 24bpp bitmap stores bytes in B, G, R order, so the source channels are
					// reversed here.
					bytes[k] = data[p + 2];
					bytes[k + 1] = data[p + 1];
					bytes[k + 2] = data[p];
				}
			}

			bitmap.UnlockBits(bitmapData);
			return bitmap;
		}

		private static System.Drawing.Bitmap ToNativeSafe(int width, int height, byte[] data)
		{
			// Sets each pixel through Color, so the channel order is handled by SetPixel.
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

			for (int j = 0; j < height; j++)
			{
				int p = j * width * 3;
				for (int i = 0; i < width; i++)
				{
					byte colorR = data[p++];
					byte colorG = data[p++];
					byte colorB = data[p++];

					bitmap.SetPixel(
						i,
						j,
						System.Drawing.Color.FromArgb(colorR, colorG, colorB));
				}
			}

			return bitmap;
		}

		private static MemoryStream ToStream(int width, int height, byte[] data)
		{
			MemoryStream ms = new MemoryStream();

			int length = width * height * 3;
			// Writes the raw RGB bytes and leaves the position at the end; FlateCompressor rewinds
			// the stream before reading.
			ms.Write(data, 0, length);
			return ms;
		}

		#endregion // Methods
	}

	#endregion // RGB converter

	#region ImageConverters

	/// <summary>
	/// Provides access to all predefined converters.
	/// </summary>
	public static class ImageConverters
	{
		#region Member variables

		private static RGBImageConverter	_rgb = new RGBImageConverter();
		private static GreyImageConverter	_grey = new GreyImageConverter();
		/// <summary>
		/// The shared BW instance uses level 120 without inversion.
		/// </summary>
		private static BWImageConverter		_bw = new BWImageConverter();

		#endregion // Member variables

		#region Properties

		/// <summary>
		/// Provides access to a predefined <see cref="BWConverter"/>.
		/// </summary>
		public static BWImageConverter BW
		{
			get
			{
				return _bw;
			}
		}

		/// <summary>
		/// Provides access to a predefined <see cref="GrayConverter"/>.
		/// </summary>
		public static GreyImageConverter Grey
		{
			get
			{
				return _grey;
			}
		}

		/// <summary>
		/// Provides access to a predefined <see cref="RGBConverter"/>.
		/// </summary>
		public static RGBImageConverter RGB
		{
			get
			{
				return _rgb;
			}
		}

		#endregion // Properties
	}
	#endregion ImageConverters class
}
