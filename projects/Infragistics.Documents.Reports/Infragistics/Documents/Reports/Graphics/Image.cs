using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Infragistics.Documents.Reports.Utils;

using System.Runtime.Remoting.Proxies;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Represents an image displayed on the report area.
	/// </summary>
	public class Image : SealableBase
	{
		#region Nested Types

		/// <summary>
		///		Represents a key distinguishing image resources.
		/// </summary>
		internal class HashKey
		{
			private string			_location;
			private ImageConverter	_converter;
			private ImageCompressor	_compressor;

			/// <summary>
			/// All three parts are required because Equals and GetHashCode use them without null
			/// checks.
			/// </summary>
			public HashKey(string location, ImageConverter converter, ImageCompressor compressor)
			{
				if (location == null)
					throw new ArgumentNullException("location");
				
				if (converter == null)
					throw new ArgumentNullException("converter");
				
				if (compressor == null)
					throw new ArgumentNullException("compressor");

				this._location = location;
				this._converter = converter;
				this._compressor = compressor;
			}

			#region Properties
			public ImageCompressor Compressor
			{
				get { return this._compressor; }
			}

			public ImageConverter Converter
			{
				get { return this._converter; }
			}

			public string Location
			{
				get { return this._location; }
			}
			#endregion //Properties
			
			#region Methods

			public override bool Equals( [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0", Justification="null is checked for")] object key)
			{
				if (key == null)
				{
					return false;
				}
				else if (key == this)
				{
					return true;
				}
				else
				{
					if (key is HashKey)
					{
						HashKey other = (HashKey) key;
						// Two keys are equal only when the location matches exactly
						// (case-sensitive) and the converter and compressor are equal by their own
						// Equals.
						if (this._location == other.Location && this._converter.Equals(other.Converter) && this._compressor.Equals(other.Compressor))
						{
							return true;
						}
					}
					return false;
				}
			}

			public override int GetHashCode()
			{
				// XOR of the three part hashes, consistent with Equals as long as the converter
				// and compressor hash consistently with their Equals.
				return this._location.GetHashCode() ^ this._converter.GetHashCode() ^ this._compressor.GetHashCode();
			}
			#endregion //Methods
		}

		#endregion //Nested Types

		#region Private Variables

		[System.CLSCompliant(false)]
		protected int						_width;
		[System.CLSCompliant(false)]
		protected int						_height;
		[System.CLSCompliant(false)]
		protected byte[]					_data;
		[System.CLSCompliant(false)]
		protected byte[]					_alphaChannel;
		[System.CLSCompliant(false)]
		protected byte[]					_original;
		[System.CLSCompliant(false)]
		protected ImagePreferences			_preferences;
		[System.CLSCompliant(false)]
		protected WeakReference				_nativeImage;
		protected Infragistics.Documents.Reports.Utils.IMarker	_marker;

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates an instance of the Image class.
		/// </summary>
		/// <param name="source">file name or url</param>
		public Image(string source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			// Only the http and https prefixes, matched case-sensitively, are downloaded; any
			// other string is opened as a file path.
			if (source.StartsWith("http://") || source.StartsWith("https://"))
			{
				CachingWebClient client = new CachingWebClient();
				_original = client.DownloadData(source);
			}
			else
			{
				FileStream stream = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read);
				// The length is cast to int, so this path reads at most int.MaxValue bytes, and it
				// keeps whatever a single Read returns.
				int length = (int)stream.Length;
				_original = new byte[length];
				stream.Read(_original, 0, length);
				stream.Close();
			}

			// This can only trigger when the download returns null, because the file branch always
			// allocates a buffer.
			if (_original == null)
			{
				throw new FileNotFoundException("Image could not be loaded");
			}


			// The raw bytes stay in _original so ToStream(true) can hand back the source file
			// unchanged.
			System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(_original));

			// Held weakly so the decoded picture can be collected; ToNative rebuilds it from the
			// pixel data when needed.
			_nativeImage = new WeakReference(image);
			_width = image.Width;
			_height = image.Height;
			_data = GetData(image);
			_preferences = new ImagePreferences();
			_preferences.Location = source;
		}

		/// <summary>
		/// Constructor used from derived classes.
		/// </summary>
		protected Image()
		{
		}

		/// <summary>
		/// Creates an instance of the Image class that will obtain its image data from the specified stream.
		/// </summary>
		/// <remarks>
		/// The converter and compressor for the image will default to RGB since the supplied image may not
		/// support Jpeg encoding.
		/// </remarks>
		/// <param name="stream">A stream that contains data for the image.</param>
		public Image(Stream stream)
		{
			if( stream == null )
				throw new ArgumentNullException("stream");

			// The stream is decoded first, then rewound to copy its raw bytes, so it must be
			// seekable and report its Length.
			System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
			
			_nativeImage = new WeakReference(image);
			_width = image.Width;
			_height = image.Height;
			_data = GetData(image);

			// Save the stream in case the report is going to need to embed the original image's data.
			int length = (int)stream.Length;
			_original = new byte[length];
			stream.Position = 0;
			stream.Read(_original, 0, length);
					
			this._preferences = new ImagePreferences();
			this._preferences.Embed = true;
		}

		/// <summary>
		/// Creates an instance of the Image class with specified width and height.
		/// </summary>
		/// <remarks>
		///  RGB data will be initialized to zero.
		/// </remarks>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		public Image(int width, int height)
			: this(width, height, new byte[width * height * 3])
		{
		}

		/// <summary>
		/// Creates an instance of the Image class with specified width, height and image data.
		/// </summary>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		/// <param name="data">Image data byte array.</param>
		public Image(int width, int height, byte[] data)
		{
			if (width <= 0)
				throw new ArgumentOutOfRangeException("width", "(0.0, ...]");

			if (height <= 0)
				throw new ArgumentOutOfRangeException("height", "(0.0, ...]");

			if (data == null)
				throw new ArgumentNullException("data");

			// Data must hold at least width*height*3 bytes in R,G,B order, row by row; extra bytes
			// are allowed and ignored.
			if (data.Length < width * height * 3)
				throw new ArgumentException();


			_width = width;
			_height = height;
			_data = data;

			this._preferences = new ImagePreferences();
			this._preferences.Embed = true;
		}

		/// <summary>
		/// Creates an instance of the Image class with specified width and height.
		/// </summary>
		/// <remarks>
		/// The converter and compressor for the image will default to RGB since the supplied image may not
		/// support Jpeg encoding.
		/// </remarks>
		/// <param name="image">A .NET Framework image.</param>
		public Image(System.Drawing.Image image)
			: this(image, (Color)null)
		{
		}
  

		/// <summary>
		/// Creates an instance of the Image class with specified width and height.
		/// </summary>
		/// <remarks>
		/// The converter and compressor for the image will default to RGB since the supplied image may not
		/// support Jpeg encoding.
		/// </remarks>
		/// <param name="image">A .NET Framework image.</param>
		/// <param name="transparentMapColor">The color to print when the pixel is transparent.</param>
		public Image(System.Drawing.Image image, Color transparentMapColor)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			
			_nativeImage = new WeakReference(image);
			_width = image.Width;
			_height = image.Height;
			_data = GetData(image, transparentMapColor);
			this._preferences = new ImagePreferences();
			this._preferences.Embed = true;
		}

		/// <summary>
		/// Creates an instance of the Image class with specified width and height.
		/// </summary>
		/// <remarks>
		/// The converter and compressor for the image will default to RGB since the supplied image may not
		/// support Jpeg encoding.
		/// </remarks>
		/// <param name="image">A .NET Framework image.</param>
		/// <param name="enablePixelTransparency">Specify true to enable transparency on a pixel by pixel basis</param>
		public Image(System.Drawing.Image image, bool enablePixelTransparency)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			
			this._nativeImage = new WeakReference(image);
			this._width = image.Width;
			this._height = image.Height;
			// The alpha buffer must exist before GetData runs, since GetData fills it while
			// reading pixels.
			if( enablePixelTransparency )
			{
					this._alphaChannel = GetAlphaChannelData(image);
			}

			_data = GetData(image);
			this._preferences = new ImagePreferences();
			this._preferences.Embed = true;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns image data.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Needs to be a method to prevent infinite loop in Microsoft code analysis tool.")]
		public virtual byte[] Data { get { return GetData(); } }

		protected internal virtual byte[] AlphaChannel { get { return this._alphaChannel; } }

		/// <summary>
		/// Returns the height.
		/// </summary>
		public virtual int Height
		{
			get { return _height; }
		}

		public ImagePreferences Preferences
		{
			get { return _preferences; }
		}

		/// <summary>
		/// Returns the width.
		/// </summary>
		public virtual int Width
		{
			get { return _width; }
		}
		#endregion

		/// <summary>
		/// Returns a zeroed buffer with one byte per pixel; the alpha values are written into it
		/// later by GetData.
		/// </summary>
		private static byte[] GetAlphaChannelData(System.Drawing.Image image)
		{
			Bitmap bitmap = new Bitmap(image);
			return new byte[bitmap.Width * bitmap.Height];
		}

		/// <summary>
		/// While attached, the pixel data is read back from temporary storage as an int length
		/// followed by that many bytes, which is the order Attach writes them in.
		/// </summary>
		protected virtual byte[] GetData()
		{
			if (_marker != null)
			{
				IReader reader = _marker.FileBuffer.GetReader(_marker);

				int count = reader.ReadInt();
				byte[] data = reader.ReadBlock(count);

				reader.Close();
				return data;
			}
			else
			{
				return _data;
			}
		}

		private byte[] GetData(System.Drawing.Image image)
		{
			return GetData(image, null);
		}

		private byte[] GetData(System.Drawing.Image image, Color transparentMapColor)
		{
			return this.GetDataSafe(image, transparentMapColor);
		}

		/// <summary>
		/// Locks the bitmap as 32bpp ARGB, which in memory is B,G,R,A per pixel, and packs it into
		/// tightly packed R,G,B.
		/// </summary>
		[System.Security.SecurityCritical]
		private byte[] GetDataInterop(System.Drawing.Image image, Color transparentMapColor)
		{
			Bitmap bitmap = new Bitmap(image);
			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);

			BitmapData data = bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			IntPtr buff = data.Scan0;
			byte[] imageData = new byte[data.Stride * data.Height];
			Marshal.Copy(buff, imageData, 0, imageData.Length);

			byte[] result = new byte[data.Width * data.Height * 3];
			for (int i = 0; i < bitmap.Height; i++)
			{
				int n = data.Stride * i;
				for (int j = 0; j < data.Width; j++)
				{
					// Scales the 4-byte-per-pixel row offset to 3 bytes; for example stride 40
					// gives row 1 starting at byte 30, matching Width*3 only when the stride
					// equals Width*4.
					int pos = (int)((double)(n) * 0.75 + j * 3);
					int pos2 = j * 4 + n;
					byte alpha = imageData[pos2 + 3];
					if (this.AlphaChannel != null)
					{
						this.AlphaChannel[i * bitmap.Width + j] = alpha;
					}
					// Fully transparent pixels become the map color, or white when none is given;
					// partly transparent pixels keep their RGB values.
					if (alpha == 0) // transparent
					{
						if (transparentMapColor != null)
						{
							result[pos] = transparentMapColor.R;
							result[pos + 1] = transparentMapColor.G;
							result[pos + 2] = transparentMapColor.B;
						}
						else
						{
							result[pos] = 255;
							result[pos + 1] = 255;
							result[pos + 2] = 255;
						}
					}
					else
					{
						// The byte order is swapped here because the locked memory holds B,G,R
						// while the result holds R,G,B.
						result[pos + 2] = imageData[pos2 + 0];
						result[pos + 1] = imageData[pos2 + 1];
						result[pos + 0] = imageData[pos2 + 2];
					}
				}
			}
			bitmap.UnlockBits(data);
			bitmap.Dispose();

			return result;
		}

		/// <summary>
		/// Reads each pixel with GetPixel, which is slow but needs no unmanaged access. The alpha
		/// byte is recorded before the transparent substitution is applied.
		/// </summary>
		private byte[] GetDataSafe(System.Drawing.Image image, Color transparentMapColor)
		{
			Bitmap bitmap = new Bitmap(image);

			byte[] result = new byte[bitmap.Width * bitmap.Height * 3];

			for (int i = 0; i < bitmap.Height; i++)
			{
				int pos = i * bitmap.Width * 3;
				for (int j = 0; j < bitmap.Width; j++)
				{
					System.Drawing.Color color = bitmap.GetPixel(j, i);

					if (this.AlphaChannel != null)
					{
						this.AlphaChannel[i * bitmap.Width + j] = color.A;
					}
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

		/// <summary>
		/// The mask is a greyscale image built from the alpha bytes, so it needs an alpha channel;
		/// with a null AlphaChannel its data is null.
		/// </summary>
		internal virtual Image GetSoftMask()
		{
			return new Image()
			{
				_width = this.Width,
				_height = this.Height,
				_data = this.AlphaChannel,
				_preferences = new ImagePreferences(),
				Preferences = 
				{
					Embed = true,
					Converter = new GreyImageConverter(),
					Compressor = new FlateCompressor()
				}
			};
		}

		internal Bitmap ToBitmap()
		{
			// This returns null once the native image has been collected or the reference has
			// been cleared.
			if (this._nativeImage != null && this._nativeImage.IsAlive)
			{
				System.Drawing.Image result = this._nativeImage.Target as System.Drawing.Image;
				if (result != null)
				{
					return new Bitmap(result);
				}
			}

			return null;
		}

		internal System.Drawing.Image ToNative()
		{
			return this.ToNative(false);
		}

		internal System.Drawing.Image ToNative(bool original)
		{
			if (this._marker != null)
			{
				if (!original)
				{
					// While attached there is no cached native image, so a fresh one is built from
					// the stored data on every call.
					return this._preferences.Converter.ToNative(this);
				}
				else
				{
					return ImageConverters.RGB.ToNative(this);
				}
			}

			if (!original)
			{
				// Only RGB output is cached, because it matches the native picture; other
				// converters produce a new image on every call.
				if (this._preferences.Converter.Type == ConverterType.RGB)
				{
					System.Drawing.Image target = Utilities.GetWeakReferenceTarget(this._nativeImage) as System.Drawing.Image;
					
					if (target == null)
					{
						target = this._preferences.Converter.ToNative(this);
						this._nativeImage = new WeakReference(target);
					}
					
					return target;
				}
				else
				{
					return this._preferences.Converter.ToNative(this);
				}
			}
			else
			{
				System.Drawing.Image target = Utilities.GetWeakReferenceTarget(this._nativeImage) as System.Drawing.Image;

				if (target == null)
				{
					target = ImageConverters.RGB.ToNative(this);
					this._nativeImage = new WeakReference(target);
				}

				return target;
			}
		}

		/// <summary>
		/// Creates a MemoryStream containing the data of the image.
		/// </summary>
		/// <returns>A new MemoryStream described above.</returns>
		internal MemoryStream ToStream()
		{
			return ToStream(true);
		}

		/// <summary>
		/// Creates a MemoryStream containing the data of the image.
		/// </summary>
		/// <param name="original">True if the original image is to be returned.</param>
		/// <returns>A new MemoryStream described above.</returns>
		internal MemoryStream ToStream(bool original)
		{
			// Returns the source bytes when they exist; otherwise it re-encodes as JPEG, which is
			// lossy.
			if (original && this._original != null)
				return new MemoryStream(this._original);

			MemoryStream ms = new MemoryStream();

			System.Drawing.Image nativeImage = this.ToNative(original);
			nativeImage.Save(ms, ImageFormat.Jpeg);

			return ms;
		}

		/// <summary>
		/// Attaches this image to a temporary file storage.
		/// </summary>
		/// <param name="fb">The temporary file buffer.</param>
		public void Attach(FileBuffer fb)
		{
			if (fb == null)
				throw new ArgumentNullException("fb");
			
			// Attaching twice is a no-op. The length prefix written here is the format GetData
			// reads back.
			if (_marker == null)
			{
				IWriter writer = fb.GetWriter();
				writer.WriteInt(_data.Length);
				writer.WriteBlock(_data);

				_data = null;
				_original = null;
				_nativeImage = null;

				_marker = writer.Close();
			}
		}
		/// <summary>
		/// Detaches this image from a temporary file storage.
		/// </summary>
		public void Detach()
		{
			// Data must be read before the marker is cleared, because GetData looks at the marker
			// to decide where to read from.
			_data = Data;
			_marker = null;
		}

		/// <summary>
		/// Gets the value indicating the photographic level of the image.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// The returning value is in the closed real interval [0, 100] where 0 stands for plain digital stuff 
		/// (up to about 4% of false photo rate) while 100 corresponds to serious photographs (at least 87% of false photo rate).
		/// </p>
		/// <p class="body">
		/// For example, images directly output by renders (such as PNG, GIF and plots) almost always return 0, 
		/// while scanned images (that is, from fax machines) and digital photos return higher numbers.
		/// </p>
		/// <p class="body">
		/// This value was intended as a hint for selecting an image filter but it may be used also for other suggestions.
		/// </p>
		/// </remarks>
		public float GetPhotoFactor()
		{
			byte[] data = this.Data;
			
			int result = 0;
			int p = 0;
			// Compares each pixel with the next one in the flat buffer, which also compares row
			// ends with the following row starts. A pixel counts only when all three channels
			// differ.
			int edge = data.Length - 3;
			while(p < edge)
			{
				if (data[p] != data[p+3] && data[p+1] != data[p+4] && data[p+2] != data[p+5])
					result++;
				p += 3;
			}
			
			// The result is the share of changed neighbours as a percentage; for example 50 hits
			// in a 10x10 image gives 50.
			return ((float)result/(float)(this.Width * this.Height))*100;
		}

		public virtual Color GetPixel(int x, int y)
		{
			// Pixel access works only on in-memory data; call Detach first.
			if (this._marker != null)
				throw new Exception("Image is attached to a temporary file storage.");

			// Coordinates are not range-checked; an out-of-range x wraps into the next row, and
			// past the end it throws IndexOutOfRangeException.
			int pixel = x + y * Width;
			int pos = pixel * 3;

			byte alpha = this.AlphaChannel != null ? this.AlphaChannel[pixel] : (byte)255;
			byte r = this._data[pos++];
			byte g = this._data[pos++];
			byte b = this._data[pos++];


			return new Color(alpha, r, g, b);
		}

		public virtual void SetPixel(int x, int y, Color color)
		{
			SealableBase.VerifyNotSealed(this);

			if (color == null)
				throw new ArgumentNullException("color");

			if (this._marker != null)
				throw new Exception("Image is attached to a temporary file storage.");

			int pixel = x + y * Width;
			int pos = pixel * 3;

			if (this.AlphaChannel != null)
			{
				this.AlphaChannel[pixel] = color.A;
			}
			this._data[pos++] = color.R;
			this._data[pos++] = color.G;
			this._data[pos++] = color.B;
			// The cached native image no longer matches the pixels, so it is dropped and ToNative
			// rebuilds it.
			this._nativeImage = null;
		}

		
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0", Justification="we are checking if this is possibly null")]
		public static ImageCodecInfo GetEncoderInfo(string mimeType)
		{
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			int length = encoders.Length;
			for( int i=0; i<length; ++i )
			{
				ImageCodecInfo encoder = encoders[i];
				// Exact, case-sensitive match on the MIME type; returns null when no encoder
				// matches.
				if (encoder.MimeType == mimeType)
					return encoder;
			}

			return null;
		}

		public override void Seal()
		{
			base.Seal();

			// Seal all publicly exposed, sealable properties...
			if (this.Preferences != null)
				this.Preferences.Seal();
		}

		/// <summary>
		/// Keeps the debug check in IsSealed consistent with Seal, which also seals Preferences.
		/// </summary>
		internal override bool VerifyMembersSealed()
		{
			if (this.Preferences != null)
				if (!this.Preferences.IsSealed)
					return false;

			return true;
		}
	}
}
