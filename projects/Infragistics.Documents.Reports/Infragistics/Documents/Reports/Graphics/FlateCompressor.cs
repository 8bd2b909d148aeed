using System;
using System.Linq;
using System.IO;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Provides functionality for Flate image compression.
	/// </summary>
	/// <example>
	/// The following code reads an image from a <b>MemoryStream</b>,
	/// compresses it using Flate compression and writes them to a file.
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
	/// <see cref="JPEGCompressor"/>
	/// <see cref="Image.ToStream"/>
	public class FlateCompressor : ImageCompressor
	{
		#region Member Variables

		private Utils.FlateCompressor	_compressor;

		#endregion // Member Variables
        
		#region Constructor

		/// <summary>
		/// Creates a new instance of the <b>FlateCompressor</b> class.
		/// </summary>
		public FlateCompressor()
		{
			// Each instance owns its own deflate helper. The shared instance in ImageCompressors
			// is therefore used by every caller.
			_compressor = new Utils.FlateCompressor();
		}

		#endregion // Constructor

		#region Overrides

		/// <summary>
		/// Overrides.
		/// </summary>
		public override MemoryStream Compress(Image image, ImageConverter converter)
		{
			if (image == null)
				throw new ArgumentNullException("image");
			if (converter == null)
				throw new ArgumentNullException("converter");
			// The converter writes raw pixel bytes and leaves the stream positioned at its end.
			MemoryStream ms = converter.ToStream(image);
			// Rewinds the stream so Deflate reads it from the start; without this it would see no
			// data.
			ms.Position = 0;
			return _compressor.Deflate(ms);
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
			// A Flate compressor has no settings, so any two of them compare equal.
			if (compressor.Type == CompressorType.Flate)
				return true;

			return false;
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override int GetHashCode()
		{
			// Constant hash, to match Equals treating every Flate compressor as equal.
			return CompressorType.Flate.GetHashCode();
		}

		/// <summary>
		/// Overrides.
		/// </summary>
		public override CompressorType Type
		{
			get
			{
				return CompressorType.Flate;
			}
		}

		#endregion // Overrides

	}
}
