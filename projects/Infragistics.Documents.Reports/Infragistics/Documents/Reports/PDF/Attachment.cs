using System;
using System.IO;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Defines attachment to a <see cref="PdfDocument"/>. 
	/// </summary>
	internal class Attachment : Object
	{
		#region Private Members

		/// <summary>
		/// The index only forms the resource name; four digits, so 7 becomes "Attachment0007".
		/// </summary>
		private int _index;
		private string _name;
		private string _mimeType;
		private string _description;
		private System.IO.Stream _content;
		private FileSpecification _fs;

		#endregion Private Members

		#region Constructor

		public Attachment(int index, string name, string mimeType, string description, System.IO.Stream content)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (content == null) throw new ArgumentNullException("content");

			_index = index;
			_name = name;
			_mimeType = mimeType;
			_description = description;
			_content = content;

			// The file specification is created right away so annotations can reference it before
			// the document is written.
			_fs = new FileSpecification(this);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the description of the attachment.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// Gets the file specification object of this attachment that can be used for adding annotations.
		/// </summary>
		public FileSpecification FileSpecification
		{
			get { return _fs; }
		}

		/// <summary>
		/// Gets the name of the attachment.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the resource name of the attachment.
		/// </summary>
		public string ResourceName
		{
			get { return "Attachment" + _index.ToString("d4"); }
		}

		#endregion //Properties

		#region Methods

		#region Object overrides

		public override void AddNotify()
		{
			// Registers the file specification with the document once this attachment is added, so
			// it gets its own object number.
			_document.Add(_fs);
		}

		public override void Write(Writer writer)
		{
			// Number -- Generation
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write((byte)10);

			// Build the dictionary
			Atoms.Dictionary dictionary = new Atoms.Dictionary();
			dictionary.WrapBound = 1;
			dictionary.Add(new Atoms.Name("Type"), new Atoms.Name("EmbeddedFile"));

			if (!string.IsNullOrEmpty(_mimeType))
				dictionary.Add(new Atoms.Name("Subtype"), new Atoms.Name(_mimeType));

			// Rewinds so Size and compression cover the whole stream, whatever was read before.
			_content.Position = 0;
			Atoms.Dictionary p = new Atoms.Dictionary();
			// Size is the uncompressed length, truncated to int; Length below is the stored,
			// compressed and possibly encrypted byte count.
			p.Add(new Atoms.Name("Size"), new Atoms.Integer((int)_content.Length));

			dictionary.Add(new Atoms.Name("Params"), p);

			// content to the crypto stream
			MemoryStream compressedContent = _document.Compressor.Deflate( _content );
			Encryptor encryptor = writer.Encryptor;
			if ( encryptor != null )
			{
				CipherType securityMethod = encryptor.Document.Cipher;
				compressedContent.Position = 0;
				compressedContent = Cipher.Encrypt( compressedContent, encryptor.Key, securityMethod );
			}

			// The source stream reference is dropped, so Write can run only once per attachment; a
			// second call would fail on the null content.
			_content = null;

			// tell how many bytes we've got
			dictionary.Add(new Atoms.Name("Length"), new Atoms.Long(compressedContent.Length));

			// tell how we compressed the bytes
			dictionary.Add(new Atoms.Name("Filter"), new Atoms.Name("FlateDecode"));

			// we will write here
			// for now we actually have the encrypted, compressed data to write
			dictionary.Write(writer);

			writer.Write((byte)10);
			writer.Write("stream");
			writer.Write((byte)13);
			writer.Write((byte)10);
			writer.WriteUnchecked(compressedContent.ToArray());
			writer.Write((byte)13);
			writer.Write((byte)10);
			writer.Write("endstream");
			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}

		#endregion

		#endregion //Methods
	}

	/// <summary>
	/// Represents a strongly typed list of <see cref="Attachment"/> objects.
	/// </summary>
	internal class AttachmentCollection : List<Attachment>
	{
	}
}
