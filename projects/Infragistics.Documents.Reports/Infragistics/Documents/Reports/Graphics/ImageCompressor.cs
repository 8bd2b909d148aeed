using System.IO;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Base of the image compressors (Flate, JPEG) that turn an image into the bytes a document embeds.
	/// </summary>
	public abstract class ImageCompressor
	{
		public abstract CompressorType Type
		{
			get;
		}

		public abstract bool Equals(ImageCompressor compressor);

		public abstract MemoryStream Compress(Image image, ImageConverter converter);

		protected ImageCompressor()
		{
		}
	}
}
