/*
 * Writes an image tile as a PDF tiling pattern. AddNotify must run first: it turns the source
 * image into the document's image object, which Write both draws and lists as a resource. Write
 * builds a fresh content stream that draws the image once at the origin at its full size, between
 * a graphics-state save and restore, and writes it inline as this pattern's body along with the
 * pattern dictionary.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Infragistics.Documents.Reports.PDF.Operators;
using Array = Infragistics.Documents.Reports.PDF.Atoms.Array;


namespace Infragistics.Documents.Reports.PDF
{
	internal class TilingPattern : Pattern
	{

		private Graphics.Image  _internalImage;
		private Image           _image;

		public  TilingPattern(int index, Graphics.Image image) : base(index)
		{
			if (image == null)
				throw new ArgumentNullException("image");

			this._internalImage = image;
		}

		public override void AddNotify()
		{
			this._image = this._document.GetImage(this._internalImage);
		}

		public override void	Write(Writer writer)
		{
			Stream  stream = new Stream();
			// The document is needed because Stream.Write deflates through the document's
			// compressor.
			stream.Document = this._document;

			StateOperator   state   = new StateOperator();

			ImageOperator   operator_  = new ImageOperator();
			Semaphore       semaphore = new Semaphore(stream);
			semaphore.Select(state);
			state.Save();

			semaphore.Select(operator_);
			operator_.SetPosition(0, 0);
			operator_.SetSize(this._internalImage.Width, this._internalImage.Height);
			operator_.OutImage(this._image);

			semaphore.Select(state);
			state.Restore();

			semaphore.Select(null);

			writer.Write(this._id);
			writer.Write(" 0 obj");
			writer.Write(Constants.LF);

			Dictionary dictionary = new Dictionary();
			dictionary.WrapBound = 1;
			dictionary.Add(new Name("Type"), new Name("Pattern"));
			// PatternType 1 is tiling, PaintType 1 means the tile carries its own colours, and
			// TilingType 1 asks for constant spacing.
			dictionary.Add(new Name("PatternType"), new Integer(1));
			dictionary.Add(new Name("PaintType"), new Integer(1));
			dictionary.Add(new Name("TilingType"), new Integer(1));
			// BBox and steps equal the image size so tiles abut with no gap or overlap; a 20 by 10
			// image repeats every 20 units across and every 10 up.
			dictionary.Add(new Name("BBox"), new Rectangle(0, 0, this._internalImage.Width, this._internalImage.Height));
			dictionary.Add(new Name("XStep"), new Real(this._internalImage.Width));
			dictionary.Add(new Name("YStep"), new Real(this._internalImage.Height));

			Array matrix = new Array();
			matrix.Add(new Real(this._matrix.M11));
			matrix.Add(new Real(this._matrix.M12));
			matrix.Add(new Real(this._matrix.M21));
			matrix.Add(new Real(this._matrix.M22));
			matrix.Add(new Real(this._matrix.OffsetX));
			matrix.Add(new Real(this._matrix.OffsetY));
			dictionary.Add(new Name("Matrix"), matrix);
			
			Dictionary resources = new Dictionary();
			resources.WrapBound = 1;
			Array procsets = new Array();
			procsets.Add(new Name("PDF"));
			procsets.Add(new Name("ImageC"));
			resources.Add(new Name("ProcSet"), procsets);

			Dictionary images = new Dictionary();
			images.Add(new Name(this._image.ResourceName()), new Reference(this._image));
			resources.Add(new Name("XObject"), images);
			dictionary.Add(new Name("Resources"), resources);
			stream.Write(writer, dictionary);
			writer.Write(Constants.LF);
			writer.Write("endobj");
			writer.Write(Constants.LF);
		}
	}
}
