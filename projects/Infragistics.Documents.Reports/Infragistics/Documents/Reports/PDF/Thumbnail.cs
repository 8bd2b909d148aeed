/*
 * Writes a page thumbnail image as a stream object: the image is compressed with its own
 * preferences, encrypted when the writer has an encryptor, and described by Width, Height, Length,
 * Filter, ColorSpace and BitsPerComponent.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;


namespace Infragistics.Documents.Reports.PDF
{
	internal class Thumbnail : Object
	{

		private Graphics.Image _image;

		public 	Thumbnail(Graphics.Image image)
		{
			if (image == null)
				throw new ArgumentNullException("image");

			this._image = image;
		}

		public override void	Write(Writer writer)
		{
			writer.Write(this._id);
			writer.Write(" 0 obj");
			writer.Write(Constants.LF);

			Dictionary dictionary = new Dictionary();
			dictionary.WrapBound = 1;

			dictionary.Add(new Name("Width"), new Integer(this._image.Width));
			dictionary.Add(new Name("Height"), new Integer(this._image.Height));

			System.IO.MemoryStream content = this._image.Preferences.Compressor.Compress(this._image, this._image.Preferences.Converter);
			Encryptor encryptor = writer.Encryptor;
			if (encryptor != null)
			{
                content.Position = 0;
				content = Cipher.Encrypt(content, encryptor.Key, encryptor.Document.Cipher);
			}

			// Length is measured after encryption so it matches the bytes written to the stream.
			dictionary.Add(new Name("Length"), new Long(content.Length));

			// JPEG is always declared as 8-bit DeviceRGB; Flate takes its colour space from the
			// converter, with BW as 1-bit DeviceGray. Any other compressor type adds no Filter or
			// ColorSpace.
			switch (this._image.Preferences.Compressor.Type)
			{
				case Graphics.CompressorType.JPEG:
					dictionary.Add(new Name("Filter"), new Name("DCTDecode"));
					dictionary.Add(new Name("ColorSpace"), new Name("DeviceRGB"));
					dictionary.Add(new Name("BitsPerComponent"), new Integer(8));
					break;

				case Graphics.CompressorType.Flate:
					dictionary.Add(new Name("Filter"), new Name("FlateDecode"));
					// Other converter types leave ColorSpace and BitsPerComponent out.
					switch (this._image.Preferences.Converter.Type)
					{
						case Graphics.ConverterType.RGB:
							dictionary.Add(new Name("ColorSpace"), new Name("DeviceRGB"));
							dictionary.Add(new Name("BitsPerComponent"), new Integer(8));
							break;
						case Graphics.ConverterType.Grey:
							dictionary.Add(new Name("ColorSpace"), new Name("DeviceGray"));
							dictionary.Add(new Name("BitsPerComponent"), new Integer(8));
							break;
						case Graphics.ConverterType.BW:
							dictionary.Add(new Name("ColorSpace"), new Name("DeviceGray"));
							dictionary.Add(new Name("BitsPerComponent"), new Integer(1));
							break;
					}
					break;
			}

			dictionary.Write(writer);
			writer.Write(Constants.LF);

			writer.Write("stream");
			writer.Write(Constants.CR);
			writer.Write(Constants.LF);
			// The bytes are written raw between the stream keywords, with CR LF around them.
			writer.WriteUnchecked(content.ToArray());

			writer.Write(Constants.CR);
			writer.Write(Constants.LF);
			writer.Write("endstream");
			writer.Write(Constants.LF);

			writer.Write("endobj");
			writer.Write(Constants.LF);
		}
	}
}
