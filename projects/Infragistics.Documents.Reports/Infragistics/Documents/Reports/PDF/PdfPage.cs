/*
 * Builds one PDF page object: drawing through its graphics adds content to its stream, and each
 * Get method fetches a shared resource from the document and records it on the page. Write then
 * emits the page dictionary with MediaBox, a Resources dictionary built from those recorded sets,
 * the content stream reference, and an optional thumbnail and annotations. The procedure-set flags
 * are raised as fonts and images are requested, so these must be requested before Write runs.
 * After Write the page drops its stream, so nothing can be drawn on it afterwards.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Infragistics.Documents.Reports.PDF.Operators;
using Array = Infragistics.Documents.Reports.PDF.Atoms.Array;


namespace Infragistics.Documents.Reports.PDF
{
	internal class PdfPage : Object, IPdfPage
	{

		/// <summary>
		/// Flags for the PDF procedure sets the page needs; each is raised by GetFont or GetImage
		/// and turned into a ProcSet name in Write.
		/// </summary>
		private struct Procset
		{
			public bool Text;
			public bool ImageB;
			public bool ImageC;
		}

		private PdfPageCollection   _parent;
		private float               _width;
		private float               _height;
		private Stream              _stream;
		private Procset             _procset;
		private Thumbnail           _thumbnail;
		private AnnotCollection     _annots;
		private PdfGraphics           _graphics;
		/// <summary>
		/// Per-page sets of the resources used on this page; the document holds the objects, and
		/// these sets only decide what the page's Resources dictionary lists, each entry once.
		/// </summary>
		private Utils.HashSet<Font>   _fonts;
		private Utils.HashSet<Image>  _images;
		private Utils.HashSet<ExtGState> _egStates;
		private Utils.HashSet<Pattern>   _patterns;
		/// <summary>
		/// Most recently created annotation, tried first for merging in AddAnnot.
		/// </summary>
		private Annot                 _annot;

		public  PdfPage(PdfPageCollection parent, float width, float height)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			this._parent = parent;
			this._width  = width;
			this._height = height;

			this._stream   = new Stream();
			this._procset  = new Procset();
			this._annots   = new AnnotCollection();
			this._fonts    = new Utils.HashSet<Font>();
			this._images   = new Utils.HashSet<Image>();
			this._egStates = new Utils.HashSet<ExtGState>();
			this._patterns = new Utils.HashSet<Pattern>();

			this._graphics  = new PdfGraphics(this);
		}

		public IPdfGraphics  Graphics
		{
			get { return this._graphics; }
		}

		public float Height
		{
			get { return this._height; }
		}

		public Stream Stream
		{
			get { return this._stream; }
		}

		public float Width
		{
			get { return this._width; }
		}

		/// <summary>
		/// Extends the last annotation when TryMerge accepts the rectangle and action; otherwise a
		/// new annotation is created, listed for the Annots array and added to the document so it
		/// becomes an object of its own.
		/// </summary>
		public void AddAnnot(Graphics.Rectangle rectangle, Action action)
		{
			if (this._annot == null || !this._annot.TryMerge(rectangle, action))
			{
				this._annot = new Annot(rectangle, action);
				this._annots.Add(this._annot);

				this._document.Add(this._annot);
			}
		}

		public void AttachThumbnail(Graphics.Image image)
		{
			this._thumbnail = new Thumbnail(image);
			this._document.Add(this._thumbnail);
		}

		public ExtGState GetExtGState(float strokeOpacity, float fillOpacity)
		{
			ExtGState extGState = this._document.GetExtGState(strokeOpacity, fillOpacity);
			
			if (!this._egStates.Contains(extGState))
				this._egStates.Add(extGState);

			return extGState;
		}

		public Font GetFont(Graphics.Font font, bool embed, bool subset)
		{
            return GetFont(font, embed, subset, false);
		}
        /// <summary>
        /// The Text procedure set is raised only when the font is first recorded on the page; later
        /// calls just return the document's shared font.
        /// </summary>
        public Font GetFont(Graphics.Font font, bool embed, bool subset, bool enableCIDFontRendering)
        {
            Font fnt = this._document.GetFont(font, embed, subset, enableCIDFontRendering );

            if (!this._fonts.Contains(fnt))
            {
                this._fonts.Add(fnt);
                this._procset.Text = true;
            }

            return fnt;
        }

		public Image GetImage(Graphics.Image image)
		{
			// The converter type picks the procedure set: RGB needs ImageC, while Grey and BW need
			// ImageB; any other type raises neither.
			switch (image.Preferences.Converter.Type)
			{
				case Reports.Graphics.ConverterType.RGB:
				{
					this._procset.ImageC = true;
					break;
				}
				case Reports.Graphics.ConverterType.Grey:
				case Reports.Graphics.ConverterType.BW:
				{
					this._procset.ImageB = true;
					break;
				}
			}
			Image img = this._document.GetImage(image);

			if (!this._images.Contains(img))
				this._images.Add(img);

			return img;
		}

		public Pattern GetPattern(Graphics.Brush brush)
		{
			Pattern pattern = this._document.GetPattern(brush, this);

			if (!this._patterns.Contains(pattern))
				this._patterns.Add(pattern);

			return pattern;
		}

		/// <summary>
		/// Registers the content stream with the document so it can be referenced as Contents.
		/// </summary>
		public override void	AddNotify()
		{
			this._document.Add(this._stream);
		}

		public override void	Write(Writer writer)
		{
			writer.Write(this._id);
			writer.Write(" 0 obj");
			writer.Write(Constants.LF);

			Dictionary dictionary = new Dictionary();
			dictionary.WrapBound = 1;

			dictionary.Add(new Name("Type"), new Name("Page"));
			dictionary.Add(new Name("Parent"), new Reference(this._parent));
			dictionary.Add(new Name("MediaBox"), new Rectangle(0, 0, this._width, this._height));

			// Resources is emitted only when the page uses a font, image, graphics state or
			// pattern; ProcSet may then be empty, for example when only an ExtGState is used.
			if (this._fonts.Count > 0 || this._images.Count > 0 || this._egStates.Count > 0 || this._patterns.Count > 0)
			{
				Dictionary resources = new Dictionary();
				resources.WrapBound = 1;

				Array procsets = new Array();

				if (this._procset.Text)
					procsets.Add(new Name("Text"));
				if (this._procset.ImageB)
					procsets.Add(new Name("ImageB"));
				if (this._procset.ImageC)
					procsets.Add(new Name("ImageC"));

				resources.Add(new Name("ProcSet"), procsets);

				if (this._fonts.Count > 0)
				{
					Dictionary fonts = new Dictionary();
					fonts.WrapBound = 16;

					int index;
					foreach (Font font in this._fonts.Items)
					{
						index = 0;

						// A font can have several references; index restarts at 0 for every font,
						// so ResourceName gets 0, 1, ... within that font.
						foreach (FontReference reference in font.References)
						{
							fonts.Add(new Name(font.ResourceName(index)), new Reference(reference));
							index++;
						}
					}

					resources.Add(new Name("Font"), fonts);
				}

				if (this._images.Count > 0)
				{
					Dictionary images = new Dictionary();
					images.WrapBound = 16;

					foreach (Image image in this._images.Items)
					{
						images.Add(new Name(image.ResourceName()), new Reference(image));
					}

					resources.Add(new Name("XObject"), images);
				}

				if (this._egStates.Count > 0)
				{
					Dictionary extGs = new Dictionary();
					extGs.WrapBound = 16;

					foreach (ExtGState extGState in this._egStates.Items)
					{
						extGs.Add(new Name(extGState.ResourceName), new Reference(extGState));
					}

					resources.Add(new Name("ExtGState"), extGs);
				}

				if (this._patterns.Count > 0)
				{
					Dictionary patterns = new Dictionary();
					patterns.WrapBound = 16;

					foreach (Pattern pattern in this._patterns.Items)
					{
						patterns.Add(new Name(pattern.ResourceName()), new Reference(pattern));
					}

					resources.Add(new Name("Pattern"), patterns);
				}

				dictionary.Add(new Name("Resources"), resources);
			}

			// Detach reloads the content into memory if Attach moved it to a file buffer, so the
			// stream can be written.
			this._stream.Detach();

			dictionary.Add(new Name("Contents"), new Reference(this._stream));
			this._stream = null; // Memory optimization

			if (this._thumbnail != null)
				dictionary.Add(new Name("Thumb"), new Reference(this._thumbnail));

			// Annotations are listed by reference in the order they were created.
			if (this._annots.Count > 0)
			{
				Array annots = new Array();

				foreach (Annot annot in this._annots)
				{
					annots.Add(new Reference(annot));
				}
				dictionary.Add(new Name("Annots"), annots);
			}

			dictionary.Write(writer);
			writer.Write(Constants.LF);

			writer.Write("endobj");
			writer.Write(Constants.LF);
		}
	}
}
