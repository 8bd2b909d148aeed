/*
 * Represents a PDF stream object: content accumulates in a memory buffer and may be moved to a
 * file buffer with Attach and brought back with Detach. Writing merges the stream's own dictionary
 * into the caller's, deflates and optionally encrypts the content, then emits the dictionary and
 * the raw bytes. Write consumes the content, so it can run once and only while the content is in
 * memory.
 */
using System;
using System.IO;
using Infragistics.Documents.Reports.PDF.Atoms;
using Infragistics.Documents.Reports.PDF.Operators;


namespace Infragistics.Documents.Reports.PDF
{
	internal class Stream : Object
	{

		private MemoryStream                _content;
		private Dictionary                  _dictionary;
		private Utils.IMarker                _marker;

		public  Stream()
		{
			this._content    = new MemoryStream();
			this._dictionary = new Dictionary();
		}

		public MemoryStream Content
		{
			get { return this._content; }
		}

		public Dictionary Dictionary
		{
			get { return this._dictionary; }
		}

		/// <summary>
		/// Stores a length prefix and then the bytes, and keeps the returned marker; a second
		/// Attach or a null buffer does nothing.
		/// </summary>
		public void		Attach(Utils.FileBuffer fb)
		{
			if (fb != null && this._marker == null)
			{
				Utils.IWriter	writer = fb.GetWriter();

				byte[]  buffer;
				buffer   = this._content.ToArray();

				writer.WriteInt(buffer.Length);
				writer.WriteBlock(buffer);

				this._content = null;
				this._marker = writer.Close();
			}
		}

		public void		Detach()
		{
			if (this._marker != null)
			{
				Utils.IReader	reader = this._marker.FileBuffer.GetReader(this._marker);

				int		length = reader.ReadInt();
				byte[]	buffer = reader.ReadBlock(length);

				this._content = new MemoryStream(buffer);

				this._marker  = null;
			}
		}

		public void Write(Writer writer, Dictionary dictionary)
		{
			foreach (Dictionary.Entry entry in this._dictionary)
			{
				dictionary.Add(entry);
			}

            // Rewind so the compressor sees the content from the start.
            this._content.Position = 0;
            
			this._content = this._document.Compressor.Deflate(this._content);
			Encryptor encryptor = writer.Encryptor;
			if (encryptor != null)
			{
                this._content.Position = 0;
				this._content = Cipher.Encrypt(this._content, encryptor.Key, encryptor.Document.Cipher);
			}

			// Length is taken after compression and encryption, since it must match the bytes
			// written below.
			dictionary.Add(new Name("Length"), new Long(this._content.Length));
			dictionary.Add(new Name("Filter"), new Name("FlateDecode"));

			dictionary.Write(writer);
			writer.Write(Constants.LF);

			writer.Write("stream");
			writer.Write(Constants.CR);
			writer.Write(Constants.LF);

			writer.WriteUnchecked(this._content.ToArray());

			writer.Write(Constants.CR);
			writer.Write(Constants.LF);

			writer.Write("endstream");

			this._content = null; // Memory optimization
		}

		public override void	Write(Writer writer)
		{
			writer.Write(this._id);
			writer.Write(" 0 obj");
			writer.Write(Constants.LF);

			Dictionary dictionary = new Dictionary();
			dictionary.WrapBound = 1;

			Write(writer, dictionary);
			writer.Write(Constants.LF);

			writer.Write("endobj");
			writer.Write(Constants.LF);
		}
	}
}
