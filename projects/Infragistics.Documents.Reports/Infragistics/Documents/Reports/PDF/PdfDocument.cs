namespace Infragistics.Documents.Reports.PDF
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using System.Security;
	using System.Security.Permissions;
	using System.Security.Cryptography.X509Certificates;
	using Infragistics.Documents.Reports.Graphics;
	using Infragistics.Documents.Reports.PDF.Atoms;
	using Infragistics.Documents.Reports.Report;
	using Infragistics.Documents.Reports.Utils;

	/// <summary>
	/// Page collection facade over the internal page list. Objects added through Add receive
	/// consecutive ids starting at 1 and are written in that same order by Generate.
	/// </summary>
	public class PdfDocument : IPdfPageCollection
	{

		#region Enumerator


		/// <summary>
		/// Enumerates pages by index over the live collection. Pages added during enumeration are
		/// picked up because Count is re-read on every MoveNext.
		/// </summary>
		private class PageEnumerator : IEnumerator<IPdfPage>
		{
			#region Private stuff

			private PdfPageCollection _pages; private int _index;

			#endregion

			#region Constructor

			public PageEnumerator(PdfPageCollection pages)
			{
				_pages = pages;
				// Starts before the first page, so Current is only valid after MoveNext has
				// returned true.
				_index = -1;
			}

			#endregion

			#region Public methods

			public void Dispose()
			{
				_pages = null;
			}

			public void Reset()
			{
				this._index = -1;
			}

			public bool MoveNext()
			{
				this._index++;
				if (this._index < _pages.Count)
					return true;
				return false;
			}

			#endregion

			#region Public properties

			IPdfPage IEnumerator<IPdfPage>.Current
			{ get { return _pages[_index]; } }

			object IEnumerator.Current
			{ get { return _pages[_index]; } }

			#endregion
		}

		#endregion


		/// <summary>
		/// Only restricted permissions trigger the check. It asserts unmanaged-code permission and
		/// then demands it through a critical helper.
		/// </summary>
		[SecuritySafeCritical]
		private void VerifyEncryptionRights()
		{
			if (this._permissions.IsRestricted)
			{
				SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				perm.Assert();
				VerifyEncryptionRightsHelper(perm);
			}
		}

		[SecurityCritical]
		private static void VerifyEncryptionRightsHelper(SecurityPermission perm)
		{
			perm.Demand();
		}

		private EventHandler<PublishProgressEventArgs> ei;

		/// <summary>
		/// Fired periodically during the publishing process with progress information.
		/// </summary>
		public event EventHandler<PublishProgressEventArgs> ReportPublishing
		{
			//this takes care of multi-threadding potential issues
			add
			{
				EventHandler<PublishProgressEventArgs> oldHandler, currentHandler = this.ei, newHandler;
				// Lock-free subscribe. The combined delegate is stored only if the field still
				// holds the delegate it was built from; otherwise the loop retries with the newer
				// value.
				do { oldHandler = currentHandler; newHandler = (EventHandler<PublishProgressEventArgs>)Delegate.Combine(oldHandler, value); currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PublishProgressEventArgs>>(ref this.ei, newHandler, oldHandler); }
				while (oldHandler != currentHandler);
			}
			remove
			{
				EventHandler<PublishProgressEventArgs> oldHandler, currentHandler = this.ei, newHandler;
				// Same compare-and-swap retry as add, so a concurrent add or remove is never lost.
				do { oldHandler = currentHandler; newHandler = (EventHandler<PublishProgressEventArgs>)Delegate.Remove(oldHandler, value); currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PublishProgressEventArgs>>(ref this.ei, newHandler, oldHandler); }
				while (oldHandler != currentHandler);
			}
		}

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfDocument"/> class.
		/// </summary>
		public PdfDocument()
		{
			this._displayMode = DisplayMode.Default;
			this._permissions = new Permissions();
			this._content = new ObjectCollection();
			// One running counter per resource kind, in this order: fonts, images, ext graphics
			// states, patterns, attachments. Each counter is pre-incremented, so resource numbers
			// start at 1.
			this._indexes = new int[5]; //fonts, images, egs, patterns, attachments
			this._fonts = new List<Font>(25);
			this._fontHash = new Dictionary<ShortFontHashKey, Font>(100);
			this._imageHash = new Dictionary<Infragistics.Documents.Reports.Graphics.Image, Image>(100);
			this._egStateHash = new Dictionary<ExtGState.HashKey, ExtGState>(100);
			this._patternHash = new Dictionary<Brush, Pattern>(100);
			this._uriHash = new Dictionary<string, URIAction>(100);
			this._cipher = CipherType.Default;
			this._info = new PdfInfo();
			this._pages = new PdfPageCollection();
			this._bookmarks = new Bookmark();
			this._attachments = new AttachmentCollection();
			this._vp = new ViewerPreferences();
			this._catalog = new Catalog(this._pages, this._bookmarks, this._vp);
			// Add assigns ids in call order, so the catalog is object 1 and info is object 2.
			// Pages and resources created later get higher ids.
			this.Add(this._catalog); this.Add(this._info); this.Add(this._pages); this.Add(this._bookmarks); this.Add(this._vp);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Creates a bookmark.
		/// </summary>
		/// <param name="pageIndex">Index of the page that is the target of the bookmark.</param>
		/// <param name="x">The X coordinate of the point in the the target pages coordinate space that is the destination of the bookmark.</param>
		/// <param name="y">The Y coordinate of the point in the the target pages coordinate space that is the destination of the bookmark.</param>
		/// <param name="title">Text that appears for the bookmark.</param>
		/// <param name="opened">Whether the outline hierarchy containing this bookmark should be initially expanded in the viewer.</param>
		public IBookmark AddBookmark(int pageIndex, float x, float y, string title, bool opened)
		{ if (title == null) throw new ArgumentNullException("title"); return this._bookmarks.AddBookmark(pageIndex, x, y, title, opened); }

		/// <summary>
		/// Creates a new page 8.5x11 inches.
		/// </summary>
		/// <returns></returns>
		public IPdfPage AddPage()
		{ return this.AddPage(612, 792); }

		/// <summary>
		/// Creates a new page.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <returns></returns>
		public IPdfPage AddPage(float width, float height)
		{
			// Both dimensions must be strictly positive. Zero is rejected as well as negatives.
			if (width <= 0) throw new ArgumentOutOfRangeException("width", "(0.0, ...]");
			if (height <= 0) throw new ArgumentOutOfRangeException("height", "(0.0, ...]");
			PdfPage page = new PdfPage(this._pages, width, height);
			this._pages.Add(page);
			// A page is both an entry in the page tree and a top-level object with its own id.
			this.Add(page);
			return page;
		}

		/// <summary>
		/// Embeds a file within this PDF document.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Note that this method is only supported for the .NET Framework (i.e. it is not supported with the Silverlight Document Library).
		/// Please see the <see cref="AttachFile(Stream,string,string,string)"/> overload which accepts a
		/// <see cref="Stream"/> instead.
		/// </para>
		/// </remarks>
		/// <param name="fileName">Name of the file to be attached.</param>
		/// <param name="name">Name of the attachment.</param>
		/// <param name="mimeType">MIME type of the file. If this value is null, it will be calculated using the default calculator.</param>
		/// <param name="description">Description of the attached file.</param>
		public void AttachFile(string fileName, string name, string mimeType, string description)
		{
			if (fileName == null) throw new ArgumentNullException("fileName");
			if (name == null) throw new ArgumentNullException("name");

			FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			// The whole file is copied into memory, so the attachment no longer depends on the
			// file after this call. The int cast limits it to lengths that fit in an int.
			int fileLength = (int)fs.Length;
			byte[] buffer = new byte[fileLength];
			fs.Read(buffer, 0, fileLength);
			fs.Close();

			this._attachments.Add(new Attachment(++this._indexes[4], name, mimeType, description, new MemoryStream(buffer)));
		}

		/// <summary>
		/// Embeds a file within this PDF document from the specified <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">The stream representing the file to be attached.</param>
		/// <param name="name">Name of the attachment.</param>
		/// <param name="mimeType">MIME type of the file. If this value is null, it will be calculated using the default calculator.</param>
		/// <param name="description">Description of the attached file.</param>
		public void AttachFile(System.IO.Stream stream, string name, string mimeType, string description)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			if (name == null) throw new ArgumentNullException("name");

			// The stream is stored as given rather than copied, so it must stay readable until
			// Generate runs.
			this._attachments.Add(new Attachment(++this._indexes[4], name, mimeType, description, stream));
		}

		/// <summary>
		/// Publishes this document and returns it as a memory stream.
		/// </summary>
		/// <returns>Published PDF document.</returns>
		public MemoryStream Generate()
		{
			MemoryStream ms = new MemoryStream();
			this.Generate(ms);
			return ms;
		}

		/// <summary>
		/// Publishes this docuement as a file.
		/// </summary>
		/// <param name="fileName">Publish path and file name.</param>
		public void Generate(string fileName)
		{
			if (fileName == null) throw new ArgumentNullException("fileName");
			
			// Checked before the file is created, so a failed check leaves no file behind.
			VerifyEncryptionRights();

			FileStream fs = new FileStream(fileName, FileMode.Create);
			this.Generate((System.IO.Stream)fs);
			fs.Close();
		}

		/// <summary>
		/// Publishes this documents to the specified stream.
		/// </summary>
		/// <param name="stream">The stream to publish to.</param>
		[SecuritySafeCritical]
		public void Generate(System.IO.Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");

			// Runs before anything is written to the stream.
			VerifyEncryptionRights();

			Writer w;
			string version = "1.4"; //the default

			#region Embed fonts

			// Font data is finalised first because the embedding flags can still change while
			// pages are being drawn.
			foreach (Font font in this._fonts)
				if (font.Embed)
					font.EmbedData();

			#endregion

			#region Verify attachments

			if (this._attachments.Count > 0)
			{
				EmbeddedFiles ef = new EmbeddedFiles(this._attachments);
				this.Add(ef); this._catalog.EmbeddedFiles = ef;
				// Embedded files raise the header version to 1.6.
				version = "1.6"; //needs at least Acrobat 7.x
			}

			#endregion

			#region Verify signature

			if (this._signature != null)
			{
				AcroForm acro = new AcroForm(this._signature);
				this.Add(acro); this._catalog.AcroForm = acro;
				//has to be generated "as is" because it can not be encrypted
				w = new Writer(new MemoryStream());
				version = "1.6"; //signatures are supported only from 1.5
			}
			else w = new Writer(stream);

			#endregion

			#region Verify encryption

			Encrypt encrypt = null;
			Encryptor encryptor = null;

			// Any password or restricted permission aborts publishing here, before the header is
			// written.
			if (this._owner != null || this._user != null || this._permissions.IsRestricted)
			{
				throw new NotSupportedException("Encryption has been requested for the document " +
					"being published but encryption is not supported in this release.");
			}

			#endregion

			#region Generate file

			List<XRef> references = new List<XRef>();
			w.Write("%PDF-" + version); w.Write((byte)0x0A);
			// A comment line of bytes above 127 right after the header marks the file as binary to
			// transfer tools.
			w.Write("%"); w.Write((byte)0xE2); w.Write((byte)0xE3); w.Write((byte)0xCF); w.Write((byte)0xD3); w.Write((byte)0x0A);

			#region Header

			Version v = null;
			AssemblyName an;

			try
			{
				// The assert covers reading the assembly name only. Any failure is swallowed and
				// the header is then written without a version number.
				new FileIOPermission(PermissionState.Unrestricted).Assert();

				an = new AssemblyName(Assembly.GetExecutingAssembly().FullName);

				v = an.Version; FileIOPermission.RevertAssert();
			}
			catch { }

			w.Write("%--------------------------------------------"); w.Write((byte)0x0A);
			w.Write("%"); w.Write(" Created with Infragistics Report Writer ");
			if (v != null)
			{
				w.Write(v.Major); w.Write("."); w.Write(v.Minor); w.Write("."); w.Write(v.Build);
			}
			w.Write((byte)0x0A);
			w.Write("%--------------------------------------------"); w.Write((byte)0x0A);

			#endregion

			// Tracks the byte offset where the next object starts. Each object's xref entry
			// records the offset taken before the object is written.
			int content = w.Counter;
			// Entry 0 is the free-list head with generation 65535. This makes entry n line up with
			// object id n, because ids start at 1.
			references.Add(new XRef(0, 0xFFFF));
			int count = 0;

			#region Publish content

			foreach (IObject o in this._content)
			{
				// Stays null in this release because encryption requests are refused above.
				if (encryptor != null) encryptor.UpdateKey(o.Id);
				references.Add(new XRef(content, 0)); o.Write(w);
				content = w.Counter; count++;
				// Reports objects written so far against the total. Handlers run synchronously on
				// the publishing thread.
				if (ei != null)
				{
					ei(this, new PublishProgressEventArgs(count, this._content.Count));
				}
			}

			#endregion

			#region Generate cross reference table

			w.Write("xref"); w.Write((byte)0x0A);
			// A single subsection starting at object 0 and covering every entry.
			w.Write("0 "); w.Write(references.Count); w.Write((byte)0x0A);
			foreach (XRef xref in references) { w.Write(xref.ResourceName()); w.Write((byte)0x0A); }

			#endregion

			#region Trailer

			w.Write("trailer"); w.Write((byte)0x0A);
			w.Write("<<"); w.Write((byte)0x0A);
			// Size equals the object count plus one, for the free entry.
			w.Write("/Size "); w.Write(references.Count); w.Write((byte)0x0A);
			w.Write("/Root "); Reference r = new Reference(this._catalog); r.Write(w); w.Write((byte)0x0A);
			w.Write("/Info "); r = new Reference(this._info); r.Write(w); w.Write((byte)0x0A);
			if (encrypt != null)
			{
				w.Write("/Encrypt "); r = new Reference(encrypt); r.Write(w); w.Write((byte)0x0A);
			}
			w.Write(">>"); w.Write((byte)0x0A);
			w.Write("startxref"); w.Write((byte)0x0A);
			// After the loop, content holds the offset at which the xref keyword was written.
			w.Write(content); w.Write((byte)0x0A);
			w.Write("%%EOF");

			#endregion

			#region Complete signed document generation

			//if signed - stream was routed to a temporary stream, stamp the signature and finish
			if (this._signature != null)
			{
				//stamps signature
				this._signature.Apply(w);
				// This cast holds only because a signed document was routed to a MemoryStream
				// above.
				byte[] data = ((MemoryStream)w.Stream).ToArray();
				//write buffer
				stream.Write(data, 0, data.Length);
			}

			#endregion

			#endregion

			// Generation consumes the document. With these fields cleared, a second Generate call
			// or any later resource request fails, so each instance can be published only once.
			this._content = null; this._fonts = null; this._fontHash = null; this._imageHash = null;
			this._egStateHash = null; this._patternHash = null; this._uriHash = null; this._catalog = null;
			this._info = null; this._pages = null; this._bookmarks = null; this._attachments = null;
			this._vp = null; this._compressor = null; this._signature = null;
		}

		/// <summary>
		/// Signs this document.
		/// </summary>
		/// <param name="certificate">Digital signatory.</param>
		/// <param name="reason">The reason for signing (client dependant).</param>
		/// <param name="location">The location of the signatory (client dependant).</param>
		/// <param name="contactInfo">The contact information (client dependant).</param>
		public void Sign(X509Certificate2 certificate, string reason, string location, string contactInfo)
		{
			if (certificate == null) throw new ArgumentNullException("certificate");
			// Only the first call takes effect. Later calls are ignored rather than replacing the
			// signature.
			if (this._signature == null) this._signature = new Signature(certificate, reason, location, contactInfo);
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Adds a new object to this collection.
		/// </summary>
		/// <param name="obj">The object.</param>
		internal void Add(IObject obj)
		{
			// Ids are 1-based and sequential, and they must match the object's position in
			// _content for the xref table to be correct.
			obj.Id = this._content.Count + 1;
			obj.Document = this;
			this._content.Add(obj);
			// Called after the object has its id and owner, so the notification can rely on both.
			obj.AddNotify();
		}

		/// <summary>
		/// Resource management method.
		/// </summary>
		internal ExtGState GetExtGState(float strokeOpacity, float fillOpacity)
		{
			ExtGState.HashKey egkey = new ExtGState.HashKey(strokeOpacity, fillOpacity);
			// One graphics state per distinct stroke and fill opacity pair.
			if (this._egStateHash.ContainsKey(egkey)) return this._egStateHash[egkey];
			ExtGState eg = new ExtGState(++this._indexes[2], strokeOpacity, fillOpacity);
			this._egStateHash.Add(egkey, eg); this.Add(eg);
			return eg;
		}

		/// <summary>
		/// Resource management method.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <param name="embed">Embed font program or not.</param>
		/// <param name="subset">Should the font be subsetted or not.</param>
		/// <param name="enableCIDFontRendering">Indicates whether CID font rendering is enabled for this font.</param>
		internal Font GetFont(Infragistics.Documents.Reports.Graphics.Font font, bool embed, bool subset, bool enableCIDFontRendering)
		{
			ShortFontHashKey fontHash = font.GetShortHashKey();
			// A cached font is shared. Embed and subset can only be switched on, never off, while
			// the CID flag follows the most recent request.
			if (this._fontHash.ContainsKey(fontHash))
			{
				Font flyweight = this._fontHash[fontHash];
				if (embed) flyweight.Embed = true;
				if (subset)
					flyweight.Subset = true;
				flyweight.EnableCIDFontRendering = enableCIDFontRendering;
				return flyweight;
			}

			// The number is consumed even if the font turns out to be a duplicate below, so font
			// numbers can have gaps.
			Font newFont = FontFactory.CreateFont((++this._indexes[0]), font);
			newFont.Document = this; string internalName = newFont.InternalName;
			// Different keys can resolve to the same internal font name. The existing font is
			// reused, and the new key is not cached, so it will go through the factory again next
			// time.
			foreach (Font existingFont in this._fonts)
			{
				if (internalName == existingFont.InternalName)
				{
					if (embed) existingFont.Embed = true;
					if (subset)
						existingFont.Subset = true;
					existingFont.EnableCIDFontRendering = enableCIDFontRendering;
					return existingFont;
				}
			}
			if (embed) newFont.Embed = true;
			if (subset)
				newFont.Subset = true;
			newFont.EnableCIDFontRendering = enableCIDFontRendering;
			// Fonts are not added as objects here. Only the list and the cache keep them.
			this._fonts.Add(newFont); this._fontHash.Add(fontHash, newFont);
			return newFont;
		}

		/// <summary>
		/// Resource management method.
		/// </summary>
		/// <param name="image">The image.</param>
		internal Image GetImage(Infragistics.Documents.Reports.Graphics.Image image)
		{
			if (this._imageHash.ContainsKey(image)) return this._imageHash[image];
			Image flyweight = new Image(++this._indexes[1], image);
			this._imageHash.Add(image, flyweight); this.Add(flyweight);
			// An image with an alpha channel gets a second image object as its soft mask. Both are
			// cached and numbered.
			if (null != image.AlphaChannel)
			{
				Infragistics.Documents.Reports.Graphics.Image mask = image.GetSoftMask();
				Image m = new Image(++this._indexes[1], mask);
				m.IsSoftMask = true;
				this._imageHash.Add(mask, m); this.Add(m);
				flyweight.SoftMaskReference = m;
			}
			return flyweight;
		}

		/// <summary>
		/// Resource management method.
		/// </summary>
		/// <param name="brush">The brush.</param>
		/// <param name="page">The page.</param>
		internal Pattern GetPattern(Brush brush, PdfPage page)
		{
			// Patterns are cached per brush. The page transform is baked in on first use, so later
			// pages reuse the matrix computed for the first page.
			if (this._patternHash.ContainsKey(brush)) return this._patternHash[brush];
			Pattern flyweight = null;

			switch (brush.Type)
			{
				case BrushType.LinearGradientDirect:
					LinearGradientDirectBrush linear = (LinearGradientDirectBrush)brush;
					// The gradient axis runs along X at y = 0. Any rotation or skew comes from the
					// brush transform.
					Infragistics.Documents.Reports.Graphics.Rectangle rect = new Infragistics.Documents.Reports.Graphics.Rectangle(linear.Rectangle.X, 0, linear.Rectangle.Width, 0);
					AxialShading axial = new AxialShading(rect, linear.Blend.Complete());
					Matrix t = new Matrix();
					// The brush transform is applied first and then the page transform.
					t.Multiply(linear.Transform, MatrixOrder.Append);
					t.Multiply(page.Graphics.Transformation, MatrixOrder.Append);
					flyweight = new ShadingPattern(++this._indexes[3], axial); flyweight.Matrix = t;
					break;

				case BrushType.RadialGradientDirect:
					RadialGradientDirectBrush radial = (RadialGradientDirectBrush)brush;
					// The elliptical gradient is built as a circle of the larger radius and then
					// squashed. For example, RadiusX 40 and RadiusY 20 give r 40, sx 1 and sy 0.5.
					float r = Math.Max(radial.RadiusX, radial.RadiusY);
					float sx = (radial.RadiusX / r);
					float sy = (radial.RadiusY / r);
					Point focus = radial.Focus.Clone();
					// The focus offset is divided by the scale so it lands in the right place
					// after squashing. With sy 0.5, a focus 5 above the centre is placed 10 above
					// it in circle space.
					focus.X = radial.Center.X + (focus.X - radial.Center.X) / sx;
					focus.Y = radial.Center.Y + (focus.Y - radial.Center.Y) / sy;
					RadialShading diag = new RadialShading(radial.Center, r, focus, radial.Blend.Complete());
					t = new Matrix();
					// Translate the centre to the origin, scale, translate back, then apply the
					// brush transform and the page transform. This order keeps the centre fixed
					// during scaling.
					t.Multiply(new Matrix(1, 0, 0, 1, -radial.Center.X, -radial.Center.Y), MatrixOrder.Append);
					t.Multiply(new Matrix(sx, 0, 0, sy, 0, 0), MatrixOrder.Append);
					t.Multiply(new Matrix(1, 0, 0, 1, radial.Center.X, radial.Center.Y), MatrixOrder.Append);
					t.Multiply(radial.Transform, MatrixOrder.Append);
					t.Multiply(page.Graphics.Transformation, MatrixOrder.Append);
					flyweight = new ShadingPattern(++this._indexes[3], diag); flyweight.Matrix = t;
					break;

				case BrushType.TextureDirect:
					TextureDirectBrush neo = (TextureDirectBrush)brush;
					t = new Matrix();
					t.Multiply(neo.Transform, MatrixOrder.Append);
					t.Multiply(page.Graphics.Transformation, MatrixOrder.Append);
					flyweight = new TilingPattern((++this._indexes[3]), neo.Image);
					flyweight.Matrix = t;
					break;

				case BrushType.Hatch:
					HatchBrush hatch = (HatchBrush)brush;
					Color background = hatch.BackColor, foreground = hatch.ForeColor;
					byte[] pattern = hatch.GetStylePattern();
					int count = pattern.Length;

					// The hatch tile is 8 pixels wide, with one row per pattern byte.
					Infragistics.Documents.Reports.Graphics.Image tile = new Infragistics.Documents.Reports.Graphics.Image(8, count);
					tile.Preferences.Compressor = ImageCompressors.Flate;

					for (int i = 0; i < count; i++)
					{
						byte mask = pattern[i];
						for (int j = 0; j < 8; j++)
						{
							// The high bit is the leftmost pixel. For example, 0x81 paints the
							// foreground at columns 0 and 7 and the background elsewhere.
							if ((mask & 0x80) == 0) tile.SetPixel(j, i, background);
							else tile.SetPixel(j, i, foreground);
							mask <<= 1;
						}
					}

					flyweight = new TilingPattern(++this._indexes[3], tile);
					break;
			}

			this._patternHash.Add(brush, flyweight); this.Add(flyweight);
			return flyweight;
		}

		/// <summary>
		/// Resource management method.
		/// </summary>
		internal URIAction GetURI(string reference)
		{
			// One URI action per distinct string, shared by every link that targets it.
			if (this._uriHash.ContainsKey(reference)) return this._uriHash[reference];
			URIAction action = new URIAction(reference);
			this._uriHash.Add(reference, action); this.Add(action);
			return action;
		}

		#endregion



		#region Public properties

		/// <summary>
		/// Gets/sets cipher type that will be used with this document.
		/// </summary>
		public CipherType Cipher
		{ get { return this._cipher; } set { this._cipher = value; } }

		/// <summary>
		/// Gets/sets the initial document view state.
		/// </summary>
		public DisplayMode DisplayMode
		{ get { return this._displayMode; } set { this._displayMode = value; } }

		/// <summary>
		/// Gets/sets the buffer for massive text imports and exports.
		/// </summary>
		public FileBuffer FileBuffer
		{ get { return this._fb; } set { this._fb = value; } }

		/// <summary>
		/// Gets document properties container.
		/// </summary>
		public IPdfInfo Info
		{ get { return this._info; } }

		/// <summary>
		/// Gets/sets the owner's password.
		/// </summary>
		public string Owner
		{ get { return this._owner; } set { this._owner = value; } }

		/// <summary>
		/// Retrieves the permissions structure.
		/// </summary>
		public IPermissions Permissions
		{ get { return this._permissions; } }

		/// <summary>
		/// Gets/sets the user's password password.
		/// </summary>
		public string User
		{ get { return this._user; } set { this._user = value; } }

		/// <summary>
		/// Gets collection of default viewer preferences container.
		/// </summary>
		public IViewerPreferences ViewerPreferences
		{ get { return this._vp; } }

		#endregion

		#region Internal properties

		/// <summary>
		/// Created lazily on first use and shared by everything that compresses.
		/// </summary>
		internal Utils.FlateCompressor Compressor
		{ get { if (this._compressor == null) this._compressor = new Utils.FlateCompressor(); return this._compressor; } }

		internal PdfPageCollection Pages
		{ get { return this._pages; } }

		#endregion

		#region Private stuff

		private DisplayMode _displayMode;
		private Permissions _permissions;
		private string _owner, _user;

		private ObjectCollection _content;
		private int[] _indexes; //fonts, images, eg states, patterns, attachments
		private List<Font> _fonts; private Dictionary<ShortFontHashKey, Font> _fontHash;
		private Dictionary<Infragistics.Documents.Reports.Graphics.Image, Image> _imageHash; private Dictionary<ExtGState.HashKey, ExtGState> _egStateHash;
		private Dictionary<Brush, Pattern> _patternHash; private Dictionary<string, URIAction> _uriHash;
		private PdfInfo _info; private PdfPageCollection _pages; private Bookmark _bookmarks;
		private AttachmentCollection _attachments; private ViewerPreferences _vp; private Catalog _catalog;
		private Signature _signature;

		private Utils.FlateCompressor _compressor;
		private FileBuffer _fb;
		private CipherType _cipher = CipherType.Default;

		#endregion

		#region IPdfPageCollection Members

		int IPdfPageCollection.Count
		{
			get { return this._pages.Count; }
		}

		IPdfPage IPdfPageCollection.this[int index]
		{
			get { return this._pages[index]; }
		}

		IEnumerator<IPdfPage> IEnumerable<IPdfPage>.GetEnumerator()
		{
			return new PageEnumerator(this._pages);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new PageEnumerator(this._pages);
		}

		#endregion
	}

}
