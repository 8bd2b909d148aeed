using System;

using Infragistics.Imaging;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Represents an image container.
	/// </summary>
	public class ImagePreferences : SealableBase
	{
		private string			_location;
		private bool			_embed;
		private ImageConverter	_converter;
		private ImageCompressor	_compressor;
	
		/// <summary>
		/// Initializes a new <see cref="ImagePreferences"/> instance.
		/// </summary>
		public ImagePreferences()
		{
			// Defaults apply until a caller replaces them; the setters reject null, so Converter
			// and Compressor never read back as null.
			_converter  = ImageConverters.RGB;
			_compressor = ImageCompressors.JPEG;
		}

		/// <summary>
		/// Gets or sets a value that identifies a compressor.
		/// </summary>
		public ImageCompressor Compressor
		{
			get { return _compressor; }
			set
			{
				// The sealed check runs before the null check, so a sealed instance throws from
				// VerifyNotSealed even when null is passed.
				VerifyNotSealed(this);
				if (value == null)
					throw new ArgumentNullException();

				_compressor = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that identifies a converter.
		/// </summary>
		public ImageConverter Converter
		{
			get { return _converter; }
			set
			{
				VerifyNotSealed(this);
				if (value == null)
					throw new ArgumentNullException();
				
				_converter = value;
			}
		}

		/// <summary>
		/// Determines whether a image must be embedded into a document or referenced by an URL outside a document.
		/// </summary>
		public bool Embed
		{
			get { return _embed; }
			set 
			{
				VerifyNotSealed(this);
				_embed = value; 
			}
		}

		/// <summary>
		/// Specifies URL for the image if the <see cref="Embed"/> property is set to false.
		/// </summary>
		public string Location
		{
			get { return _location; }
			set 
			{
				// No check ties this to Embed; a location can be stored while Embed is true.
				VerifyNotSealed(this);
				_location = value; 
			}
		}
	}
}
