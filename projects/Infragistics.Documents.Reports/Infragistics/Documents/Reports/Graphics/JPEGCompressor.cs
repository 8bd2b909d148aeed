using System;
using System.IO;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Provides functionality for JPEG image compression.
	/// </summary>
	/// <remarks>
	/// JPEG compression is mainly suitable for <b>bitmap images</b> such as scans or photographs.
	/// </remarks>
	/// <example>
	/// The following code reads an image from a <b>MemoryStream</b>,
	/// compresses it using JPEG compression and writes them to a file.
	/// <code lang="C#">
	/// using System;
	/// using System.IO;
	/// using Infragistics.Documents.Report.Graphics;
	/// 
	/// public class CompressionSample
	/// {
	///     public static byte[] GetByteArray(Stream stream)
	///     {
	///          BinaryReader reader = new BinaryReader(stream);
	///          byte[] bytes = reader.ReadBytes((int)stream.Length);
	///          reader.Close();
	///          return bytes;
	///     }
	///     
	///     public static void Run(MemoryStream stream)
	///     {
	///         // load an image from a memory stream using the RGB converter. 
	///         Image img = new Image(stream, ImageType.JPEG, JPEGConverter.RGB);
	///         // compress the image using JPEG compression with a 75% quality.
	///         Image compressedImage = ImageCompressors.JPEG.
	///             Compress(img, ImageConverters.RGB);
	///         // write the compressed image to a .ifd file using the Flate 
	///         // image compression for the actual file writing.
	///         byte[] bytes = GetByteArray(compressedImage.ToStream(
	///             ImageCompressors.Flate));
	///         System.IO.Stream writer = Page1.Application.CreateFile("CompressedImage.ifd");
	///         writer.Write(bytes, 0, bytes.Length);
	///         writer.Flush();
	///         writer.Close();
	///     }
	/// }
	/// </code>
	/// </example>
	/// <see cref="ImageCompressorType"/>
	/// <see cref="FlateCompressor"/>
	/// <see cref="Image.ToStream"/>
	public class JPEGCompressor : ImageCompressor
	{
		#region Member variables

		/// <summary>
		/// Stored as given with no range check. Equals and GetHashCode both use it, so two
		/// compressors with different quality values are never equal.
		/// </summary>
		private int _quality;

		#endregion // Member variables

		#region Construction

		/// <summary>
		/// Creates a new instance of the <b>JPEGCompressor</b> class with 75% quality.
		/// </summary>
		public JPEGCompressor()
			: this(75)
		{
		}

		/// <summary>
		/// Creates a new instance of the <b>JPEGCompressor</b> class with the quality passed in.
		/// </summary>
		/// <remarks>
		/// The value of quality is the percentage of the original quality to use if the JPEG 
		/// image is smaller in size than the original size of the image. 
		/// If the image takes up less space once compressed, then it will retains it's original quality.
		/// The quality (in the range of 0 - 100) specified assumes that the image is in RGB format, thus
		/// each pixels is represented by 3 bytes. For grayscale and black/white images, this ratio is affected accordingly.
		/// </remarks>
		public JPEGCompressor(int quality)
		{
			_quality = quality;
		}

		#endregion // Construction

		#region Overrides

		/// <summary>
		/// Overrides.
		/// </summary>
		public override System.IO.MemoryStream Compress(Image image, ImageConverter converter)
		{
			// Both arguments are required; a null throws before any stream is created.
			if (image == null)
				throw new ArgumentNullException("image");
			if (converter == null)
				throw new ArgumentNullException("converter");
			System.Drawing.Imaging.ImageCodecInfo codec = Image.GetEncoderInfo("image/jpeg");
			// The returned stream's position is left wherever Save leaves it, so a reader may need
			// to rewind it first.
			MemoryStream ms = new MemoryStream();
			// The converter decides the pixel layout that the encoder sees, so the same image
			// compresses differently under the BW, Grey or RGB converter.
			System.Drawing.Bitmap bitmap = converter.ToNative(image);
			System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters(1);
			encoderParams.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)_quality);
			bitmap.Save(ms, codec, encoderParams);
			return ms;	
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override bool Equals(ImageCompressor compressor)
		{ 
			if (compressor == null)
				return false;
			if ((object)compressor == (object)this)
				return true;
			// The cast relies on only JPEGCompressor reporting CompressorType.JPEG.
			if (compressor.Type == CompressorType.JPEG)
			{
				JPEGCompressor c = (JPEGCompressor)compressor;
				if (_quality == c.Quality)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override int GetHashCode()
		{
			// Combines the type with the quality, to match Equals, which compares both.
			return CompressorType.JPEG.GetHashCode() ^ _quality.GetHashCode();
		}

		#endregion // Overrides

		#region Properties

		/// <summary>
		/// Returns the quality of the image compression.
		/// </summary>
		public int Quality
		{ get
			{
				return _quality;
			}
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override CompressorType Type
		{
			get
			{
				return CompressorType.JPEG;
			}
		}

		#endregion // Properties
	}
}
