/*
 * Collects the pages, fonts, images, link targets, bookmarks, attachments and metadata of an XPS
 * document and writes them as named parts through a Packager into a stream. Pages are drawn first,
 * and while drawing they call GetFont, GetImage and GetTarget, which hand out shared, numbered
 * resource objects that the document keeps. Generate then emits the package parts in a fixed
 * order: relations and properties, shared resources, the content-type and fixed-document parts,
 * optional structure, and finally each page with its relations. Progress is raised through
 * ReportPublishing as items are saved. After Generate the document's collections are released, so
 * a document is generated only once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Reflection;
using System.Security;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.XPS
{
    /// <summary>
    /// Represents an xps document.
    /// </summary>
	public class XpsDocument : IXpsPageCollection, IEnumerable<IXpsPage>
	{
        #region Private Members

		/// <summary>
		/// Three running counters: slot 0 counts fonts, slot 1 counts images and slot 2 counts link
		/// targets; the sum of slots 0 and 1 also serves as a combined resource number.
		/// </summary>
		private int[]								_indexes;
		/// <summary>
		/// Fonts in the order they were first requested; Generate writes one package part per
		/// entry.
		/// </summary>
		private List<Font>							_fonts;
		/// <summary>
		/// Images in the order they were first requested; Generate writes one package part per
		/// entry.
		/// </summary>
		private List<Image>							_images;
		/// <summary>
		/// Maps a graphics font's short hash key to the XPS font already made for it, so repeated
		/// requests reuse one resource.
		/// </summary>
		private Dictionary<Reports.Graphics.ShortFontHashKey, Font>	_fontHash;
		/// <summary>
		/// Maps an image plus transparent color to the XPS image already made for it, so the same
		/// picture is stored once.
		/// </summary>
		private Dictionary<Image.HashKey, Image>	_imageHash;
		/// <summary>
		/// Maps a page and position to the link target made for it, so the same spot yields the
		/// same target name.
		/// </summary>
		private Dictionary<Target.HashKey, Target>	_targetHash;
		private XpsInfo								_info;
		private XpsPageCollection					_pages;
		private Bookmark							_bookmarks;
		private AttachmentCollection				_attachments;
		private Reports.Graphics.Image						_thumbnail;
        /// <summary>
        /// Only stored and returned by the FileBuffer property in this class.
        /// </summary>
        private FileBuffer                          _fb;

        /// <summary>
        /// Walks the live page collection by index; Count is read on each MoveNext, so it reflects
        /// the collection at that moment.
        /// </summary>
        class PageEnumerator : IEnumerator<IXpsPage>
        {
            XpsPageCollection   _pages;
            int                 _index;

            public PageEnumerator(XpsPageCollection pages)
            {
                _pages = pages;
                // Starts before the first page, so Current is only valid after the first MoveNext
                // returns true.
                _index = -1;
            }

            IXpsPage IEnumerator<IXpsPage>.Current
            {
                get
                {
                    return _pages[_index];
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return _pages[_index];
                }
            }

            void System.IDisposable.Dispose()
            {
                // Drops the collection reference; the enumerator is not meant to be used after
                // disposal.
                _pages = null;
            }

            public bool MoveNext()
            {
                // Advances first and then tests, so an empty collection makes the first call
                // return false.
                _index++;

                if (_index < _pages.Count)
                    return true;
                return false;
            }

            public void Reset()
            {
                _index = -1;
            }
        }

        /// <summary>
        /// Turns a save counter into PublishProgressEventArgs, choosing the scale by whether the
        /// package is being built in a MemoryStream and copied afterwards.
        /// </summary>
        class XpsSavingProgressReporter
        {
            private readonly bool _saveFileAtTheEnd;
            private readonly int _itemsToSave;
            /// <summary>
            /// itemsToSave is the number of fonts, images, attachments and pages; the flag is true
            /// when the output stream had to be buffered.
            /// </summary>
            public XpsSavingProgressReporter(bool saveFileAtTheEnd, int itemsToSave)
            {
                this._saveFileAtTheEnd = saveFileAtTheEnd;
                this._itemsToSave = itemsToSave;
            }

            public Infragistics.Documents.Reports.Report.PublishProgressEventArgs GetPublishProgressEventArgs(bool isSaving, int current)
            {
                // With buffering, the build phase covers 0 to 2 on a 10-step scale and the copy
                // phase covers 2 to 10; without it, progress is simply current out of itemsToSave.
                if (_saveFileAtTheEnd)
                {
                    // The stream is saved at the end: the first 2 of 10 steps cover building the package,
                    // the remaining steps cover copying the MemoryStream into the stream
                    if (isSaving)
                    {
                        // During copying, current is a chunk counter capped at 8 by the caller, so
                        // values run from 2 up to 10.
                        return new Infragistics.Documents.Reports.Report.PublishProgressEventArgs(2 + current, 10);
                    }
                    else
                    {
                        // For example, with 20 items and current 10, this reports 1.0 of 10;
                        // division by zero cannot happen because no item loop runs when
                        // itemsToSave is 0.
                        return new Infragistics.Documents.Reports.Report.PublishProgressEventArgs(2.0 * current / _itemsToSave, 10);
                    }
                }
                else
                {
                    // Without buffering, the first report is 0 of itemsToSave because the caller
                    // passes current before incrementing it.
                    return new Infragistics.Documents.Reports.Report.PublishProgressEventArgs(
                        current,
                        _itemsToSave
                    );
                }
            }
        }

        #endregion

        /// <summary>
        /// Occurs while the document is generated, to report the progress.
        /// </summary>
        public event EventHandler<Infragistics.Documents.Reports.Report.PublishProgressEventArgs> ReportPublishing;

        /// <summary>
        /// Sets up empty collections and zeroed counters; pages, fonts and images are added later
        /// through AddPage and the internal Get methods.
        /// </summary>
        public XpsDocument()
		{
			_indexes = new int[3];
			_fonts = new List<Font>(25);
			_images = new List<Image>(25);
			_fontHash = new Dictionary<Reports.Graphics.ShortFontHashKey,Font>(100);
			_imageHash = new Dictionary<Image.HashKey, Image>(100);
			_targetHash = new Dictionary<Target.HashKey, Target>(100);
			_info = new XpsInfo();
			_pages = new XpsPageCollection();
			// The bookmark root receives the document so bookmarks can resolve targets on its
			// pages.
			_bookmarks = new Bookmark(this);
			_attachments = new AttachmentCollection();
		}

        #region Public Members

        #region IXpsPageCollection Members

        int IXpsPageCollection.Count
        {
            get 
            {
                return _pages.Count;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the value of Infragistics.Documents.Reports.Utils.FileBuffer
        /// </summary>
        public FileBuffer FileBuffer
        {
            get
            {
                return this._fb;
            }
            set
            {
                this._fb = value;
            }
        }

		/// <summary>
		/// Gets the XPS document info container.
		/// </summary>
		public IXpsInfo Info
		{
			get
			{
				return _info;
			}
		}

		internal XpsPageCollection Pages
		{
			get {return _pages;}
		}

		#region IXpsPageCollection Members

		IXpsPage IXpsPageCollection.this[int index]
		{
			get {return _pages[index];}
		}
        #endregion

        /// <summary>
        /// Adds a bookmark to the document.
        /// </summary>
        /// <param name="pageIndex">Zero based, the index of the page for which a bookmark should be added.</param>
        /// <param name="x">The horizontal position of the bookmark.</param>
        /// <param name="y">The vertical position of the bookmark.</param>
        /// <param name="title">The title of the bookmark.</param>
        /// <returns>The newly added bookmark.</returns>
        public IBookmark AddBookmark(int pageIndex, float x, float y, string title)
		{
			// Only the title is checked here; pageIndex is passed on to the bookmark root
			// unchecked.
			if (title == null)
				throw new ArgumentNullException("title");

			return _bookmarks.AddBookmark(pageIndex, x, y, title);
		}

		/// <summary>
		/// Adds a page to the document.
		/// </summary>
		/// <returns>The newly added page.</returns>
		public IXpsPage AddPage()
		{
			// Delegates to the sized overload, so the same range checks apply to these default
			// dimensions.
			return AddPage(612, 792);
		}

		/// <summary>
		/// Adds a page to the document.
		/// </summary>
		/// <param name="width">The width of the new page.</param>
		/// <param name="height">The height of the new page.</param>
		/// <returns>The newly added page.</returns>
		public IXpsPage AddPage(float width, float height)
		{
			// Zero and negative sizes are rejected; the message gives the accepted open-closed
			// range.
			if (width <= 0)
				throw new ArgumentOutOfRangeException("width", "(0.0, ...]");

			if (height <= 0)
				throw new ArgumentOutOfRangeException("height", "(0.0, ...]");

			// The page keeps a reference to this document so its drawing can call GetFont,
			// GetImage and GetTarget.
			XpsPage page = new XpsPage(this, width, height);
			_pages.Add(page);
			return page;
		}

		/// <summary>
		/// Attaches a file to the package file.
		/// </summary>
		/// <param name="fileName">The path of the file that should be attached.</param>
		/// <param name="name">The name with which the file should be attached.</param>
		/// <param name="mimeType">The mime type code of the file.</param>
		public void AttachFile(string fileName, string name, string mimeType)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");

			if (name == null)
				throw new ArgumentNullException("name");

			// The file is opened read-only with shared reading, so other readers may keep it open
			// at the same time.
			FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			int fileSize = (int)file.Length;
			byte[] content = new byte[fileSize];
			file.Read(content, 0, fileSize);
			file.Close();
			// The attachment is later written as the part Documents/1/Attachments/ followed by
			// name, and the content-type list gets an Override entry with mimeType for that part
			// name.
			_attachments.Add(new Attachment(name, mimeType, new MemoryStream(content)));
		}

		/// <summary>
		/// Attaches a file to the package file.
		/// </summary>
		/// <param name="name">The name with which the file should be attached.</param>
		/// <param name="stream">A stream with which the file should be attached.</param>
		/// <param name="mimeType">The mime type code of the file.</param>
		public void AttachFile(Stream stream, string name, string mimeType)
		{
			// Only the stream and name are validated; mimeType is passed through as given.
			if (stream == null)
				throw new ArgumentNullException("stream");

			if (name == null)
				throw new ArgumentNullException("name");

			_attachments.Add(new Attachment(name, mimeType, stream));
		}

		/// <summary>
		/// Attaches a thumbnail image to the document
		/// </summary>
		/// <param name="image">The image that should be attached to the document.</param>
		public void AttachThumbnail(Reports.Graphics.Image image)
		{
			// Only stored here; Generate converts it to an image part and GetPackageRelations adds
			// its relationship when it is not null.
			_thumbnail = image;
		}

        /// <summary>
        /// Generates the xps package file into a MemoryStream and returns if from the function.
        /// </summary>
        /// <returns></returns>
        public MemoryStream Generate()
		{
			// Generation writes straight into this seekable stream, so no intermediate buffer is
			// used on this path.
			MemoryStream ms = new MemoryStream();
			Generate(ms);
			return ms;
		}

        /// <summary>
        /// Generates the xps package file to the specified path.
        /// </summary>
        /// <param name="fileName">The path to the file.</param>
        public void Generate(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");

			// FileMode.Create overwrites an existing file at this path.
			FileStream fs = new FileStream(fileName, FileMode.Create);
			Generate(fs);
			fs.Close();
		}

        /// <summary>
        /// Generates the xps package file into the specified stream.
        /// </summary>
        /// <param name="stream">The stream into which the package file should be generated.</param>
        public void Generate(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			Packager packager;
			MemoryStream memStream = null;
			// #10773. When the position of the stream can't be read, everything is generated into a MemoryStream
			// which is then flushed into the outlying stream
			try
			{
				// Reading Position throws on streams that do not support seeking; the value is
				// discarded and only the exception matters.
				long position = stream.Position;
				packager = new Packager(stream);
			}
			catch
			{
				// The fallback builds the whole package in memory so it can be copied to the
				// target stream in one pass at the end.
				memStream = new MemoryStream();
				packager = new Packager(memStream);
			}

            // Counts only the items that raise progress during the build; the fixed parts and
            // thumbnails are not counted.
            int itemsToSave = _fonts.Count + _images.Count + _attachments.Count + _pages.Count;
            int current = 0;
            XpsSavingProgressReporter progressReporter = new XpsSavingProgressReporter(memStream != null, itemsToSave);
			// The root relations point at the fixed document sequence, core properties and, when
			// set, the thumbnail, so these parts must be written under the names used there.
			packager.AddItem("_rels/.rels", GetPackageRelations());
			packager.AddItem("docProps/core.xml", GetCoreProperties());
			packager.AddItem("docProps/CustomProperties.xml", GetCustomProperties());
			if (_thumbnail != null)
			{
				// Index and combined number 0 are passed because the thumbnail is not one of the
				// counted images; its extension comes from the created image.
				Image thumbnail = ImageFactory.Create(0, 0, _thumbnail, null);
				packager.AddItem("docProps/thumbnail" + thumbnail.GetExtension(), thumbnail.GetData());
			}

			// Fonts and images are emitted before the pages, relying on the pages having already
			// requested them through GetFont and GetImage.
			foreach (Font font in _fonts)
            {
                packager.AddItem(font.ResourceName(false), font.GetData());
                ReportProgress(progressReporter.GetPublishProgressEventArgs(false, current++));
            }

			foreach (Image image in _images)
            {
                packager.AddItem(image.ResourceName(false), image.GetData());
                ReportProgress(progressReporter.GetPublishProgressEventArgs(false, current++));
            }

			foreach (Attachment attachment in _attachments)
            {
                packager.AddItem("Documents/1/Attachments/" + attachment.Name, attachment.Content);
                ReportProgress(progressReporter.GetPublishProgressEventArgs(false, current++));
            }

			// Written after attachments are known, since GetContentTypes lists one Override per
			// attachment.
			packager.AddItem("[Content_Types].xml", GetContentTypes());
			packager.AddItem("FixedDocumentSequence.fdseq", GetFixedDocumentSequence());
			packager.AddItem("Documents/1/_rels/FixedDocument.fdoc.rels", GetDocumentRelations());
			packager.AddItem("Documents/1/FixedDocument.fdoc", GetFixedDocument());

			// This condition matches the one in GetDocumentRelations, so the structure part and
			// its relationship are present together or not at all.
			if (_bookmarks.Content.Count > 0)
				packager.AddItem("Documents/1/Structure/DocumentStructure.struct",
					GetDocumentStructure());

			// Page numbers start at 1 and must follow the same order as GetFixedDocument, which
			// names each page part by the same counter.
			int pageNo = 1;
			foreach (XpsPage page in _pages)
			{
				if (page.Thumbnail != null)
				{
					Image image = ImageFactory.Create(0, 0, page.Thumbnail, null);
					packager.AddItem("Documents/1/Resources/Thumbnails/thumbnail" +
						pageNo.ToString() + image.GetExtension(), image.GetData());
				}

				// Relations are built before Detach and FixContent, from the fonts, images and
				// thumbnail the page has collected.
				packager.AddItem("Documents/1/Pages/_rels/" +
					pageNo.ToString() + ".fpage.rels", GetPageRelations(page, pageNo));

				page.Detach();
				page.FixContent();

				packager.AddItem("Documents/1/Pages/" +
					pageNo.ToString() + ".fpage", page.Stream);

				// Called after the page stream was handed to the packager, so per-page data is
				// released one page at a time.
				page.Cleanup();

				pageNo++;
                ReportProgress(progressReporter.GetPublishProgressEventArgs(false, current++));
            }

			// Sealing finishes the package before any buffered bytes are copied out.
			packager.Seal();

			// Flush result to underlying stream (#10773)
			if (memStream != null)
			{
				// Copy the content of the memory stream and write it directly into the underlying stream
				try
				{
					byte[] buffer = memStream.ToArray();

					// If we have an assigned event - we should copy by steps and report the current copying progress
					if (this.ReportPublishing != null)
                    {
                        // For example, a 100-byte buffer gives steps of 12, so writes start at
                        // offsets 0, 12, up to 96, nine chunks in all, with the last one 4 bytes
                        // long.
                        int stepLength = (int)(memStream.Length / 8); // 8-10 parts
						for (int offset = 0, step = 0; offset < memStream.Length; offset += stepLength)
						{
                            stream.Write(buffer, offset, (int)Math.Min(stepLength, memStream.Length - offset)); // Check for count overflow
                            // The step counter is capped at 8 so the reported value never goes
                            // past 10 of 10 when the length leaves a remainder chunk.
                            ReportProgress(progressReporter.GetPublishProgressEventArgs(true, Math.Min(step++, 8)));
                        }
					}
					else
					{
						// Without a listener the whole buffer is written in one call.
						stream.Write(buffer, 0, (int)memStream.Length);
					}
				}
				finally
				{
					memStream.Dispose();
				}
			}

			// Releases all collections; after this AddPage, Generate and the enumerators cannot be
			// used on this document.
			_fonts = null;
			_images = null;
			_fontHash = null;
			_imageHash = null;
			_targetHash = null;
			_info = null;
			_thumbnail = null;
			_pages = null;
			_bookmarks = null;
			_attachments = null;
		}

        #region IEnumerable<IXpsPage> Members

        IEnumerator<IXpsPage> IEnumerable<IXpsPage>.GetEnumerator()
        {
            return new PageEnumerator(_pages);
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new PageEnumerator(_pages);
        }

        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the content-type list: Default entries map each file extension the package uses
        /// to its MIME type, and Override entries cover core properties and every attachment by
        /// full part name.
        /// </summary>
        private MemoryStream GetContentTypes()
		{

			Writer writer = WriterFactory.CreateWriter(new MemoryStream());

			writer.StartDocument();

			writer.StartElementWithNamespace(
				"Types",
				"http://schemas.openxmlformats.org/package/2006/content-types"
				);

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "xml");
			writer.SetAttribute("ContentType", "application/xml");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "rels");
			writer.SetAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "fdseq");
			writer.SetAttribute("ContentType", "application/vnd.ms-package.xps-fixeddocumentsequence+xml");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "fdoc");
			writer.SetAttribute("ContentType", "application/vnd.ms-package.xps-fixeddocument+xml");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "fpage");
			writer.SetAttribute("ContentType", "application/vnd.ms-package.xps-fixedpage+xml");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "png");
			writer.SetAttribute("ContentType", "image/png");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "jpg");
			writer.SetAttribute("ContentType", "image/jpeg");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "ttf");
			writer.SetAttribute("ContentType", "application/vnd.ms-opentype");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "odttf");
			writer.SetAttribute("ContentType", "application/vnd.ms-package.obfuscated-opentype");
			writer.EndElement();

			writer.StartElement("Default");
			writer.SetAttribute("Extension", "struct");
			writer.SetAttribute("ContentType", "application/vnd.ms-package.xps-documentstructure+xml");
			writer.EndElement();

			writer.StartElement("Override");
			writer.SetAttribute("PartName", "/docProps/core.xml");
			writer.SetAttribute("ContentType", "application/vnd.openxmlformats-package.core-properties+xml");
			writer.EndElement();

			// Each attachment gets its own Override because its name may carry any extension, and
			// the given mimeType must apply to exactly that part.
			foreach (Attachment attachment in _attachments)
			{
				writer.StartElement("Override");
				writer.SetAttribute("PartName", "/Documents/1/Attachments/" + attachment.Name);
				writer.SetAttribute("ContentType", attachment.MimeType);
				writer.EndElement();
			}

			writer.EndElement();

			writer.EndDocument();

			writer.Flush();
			return (writer.Stream);
		}

		/// <summary>
		/// Writes the core metadata part, emitting an element only for each info value that is
		/// neither null nor empty; the created date is always written.
		/// </summary>
		private MemoryStream GetCoreProperties()
		{
			Writer writer = WriterFactory.CreateWriter(new MemoryStream());

			writer.StartDocument();

			writer.StartElementWithNamespace(
				"cp:coreProperties",
				"http://schemas.openxmlformats.org/package/2006/metadata/core-properties"
			);

			// Declares all prefixes used below on the root element so each optional child element
			// resolves its namespace.
			writer.SetAttribute("xmlns:cp",
				"http://schemas.openxmlformats.org/package/2006/metadata/core-properties");
			writer.SetAttribute("xmlns:dc",
				"http://purl.org/dc/elements/1.1/");
			writer.SetAttribute("xmlns:dcterms",
				"http://purl.org/dc/terms/");
			writer.SetAttribute("xmlns:dcmitype",
				"http://purl.org/dc/dcmitype/");
			writer.SetAttribute("xmlns:xsi",
				"http://www.w3.org/2001/XMLSchema-instance");

			if (!string.IsNullOrEmpty(_info.Category))
			{
				writer.StartElement("cp:category");
				writer.WriteContent(_info.Category);
				writer.EndElement();
			}

			if (!string.IsNullOrEmpty(_info.Creator))
			{
				writer.StartElement("dc:creator");
				writer.WriteContent(_info.Creator);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Title))
			{
				writer.StartElement("dc:title");
				writer.WriteContent(_info.Title);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Subject))
			{
				writer.StartElement("dc:subject");
				writer.WriteContent(_info.Subject);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Description))
			{
				writer.StartElement("dc:description");
				writer.WriteContent(_info.Description);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Keywords))
			{
				writer.StartElement("cp:keywords");
				writer.WriteContent(_info.Keywords);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Language))
			{
				writer.StartElement("dc:language");
				writer.WriteContent(_info.Language);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Status))
			{
				writer.StartElement("cp:contentStatus");
				writer.WriteContent(_info.Status);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Content))
			{
				writer.StartElement("cp:contentType");
				writer.WriteContent(_info.Content);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Version))
			{
				writer.StartElement("cp:version");
				writer.WriteContent(_info.Version);
				writer.EndElement();
			}
			if (!string.IsNullOrEmpty(_info.Identifier))
			{
				writer.StartElement("dc:identifier");
				writer.WriteContent(_info.Identifier);
				writer.EndElement();
			}

			writer.StartElement("dcterms:created");
			writer.SetAttribute("xsi:type", "dcterms:W3CDTF");
			writer.WriteContent(_info.Created);
			writer.EndElement();

			// If _info.Modified did not change, the document inherits the creation date
			if (_info.Modified.CompareTo(_info.Created) > 0)
			{
				writer.StartElement("dcterms:modified");
				writer.SetAttribute("xsi:type", "dcterms:W3CDTF");
				writer.WriteContent(_info.Modified);
				writer.EndElement();
			}

			writer.EndElement();

			writer.EndDocument();

			writer.Flush();
			return (writer.Stream);
		}

        /// <summary>
        /// Writes the custom properties part: a leading comment naming the writer, with the
        /// executing assembly's version when it can be read, then one Property element per
        /// name-value pair.
        /// </summary>
        [SecuritySafeCritical]
        private MemoryStream GetCustomProperties()
		{
			Writer writer = WriterFactory.CreateWriter(new MemoryStream());

			System.Version version = null;
			try
			{
                // The assert lets reading the assembly identity succeed under restricted
                // permissions; any failure leaves version null and falls back to the comment
                // without a number.
                new FileIOPermission(PermissionState.Unrestricted).Assert();
				AssemblyName an = new AssemblyName(Assembly.GetExecutingAssembly().FullName);
				version = an.Version;
				FileIOPermission.RevertAssert();
			}
			catch { }
			if (version != null)
				writer.WriteComment(" Created with Infragistics Report Writer " +
					version.Major.ToString() + "." +
					version.Minor.ToString() + "." +
					version.Build.ToString() + " ");
			else
				writer.WriteComment(" Created with Infragistics Report Writer ");

			writer.StartElement("CustomProperties");

			foreach (KeyValuePair<string, string> pair in _info.Properties)
			{
				writer.StartElement("Property");
				writer.SetAttribute("Name", pair.Key);
				writer.SetAttribute("Value", pair.Value);
				writer.EndElement();
			}

			writer.EndElement();

			writer.Flush();
			return (writer.Stream);
		}

        /// <summary>
        /// Lists each page as a PageContent whose Source follows the page counter used by Generate,
        /// plus the names of the link targets placed on that page.
        /// </summary>
        private MemoryStream GetFixedDocument()
		{
			Writer writer = WriterFactory.CreateWriter(new MemoryStream());

			writer.StartElementWithNamespace(
				"FixedDocument",
				"http://schemas.microsoft.com/xps/2005/06"
				);

			int pageNo = 1;
			foreach (XpsPage page in _pages)
			{
				writer.StartElement("PageContent");
				writer.SetAttribute("Source", "Pages/" + pageNo.ToString() + ".fpage");

				// LinkTarget names are listed here so outline entries of the form
				// FixedDocument.fdoc#name can find their page.
				if (page.Targets.Count > 0)
				{
					writer.StartElement("PageContent.LinkTargets");

					foreach (Target target in page.Targets)
					{
						writer.StartElement("LinkTarget");
						writer.SetAttribute("Name", target.ResourceName());
						writer.EndElement();
					}

					writer.EndElement();
				}

				writer.EndElement();

				pageNo++;
			}

			writer.EndElement();

			writer.Flush();
			return (writer.Stream);
		}

        /// <summary>
        /// Static because the sequence always refers to the single fixed document at
        /// /Documents/1/FixedDocument.fdoc.
        /// </summary>
        private static MemoryStream GetFixedDocumentSequence()
		{
			Writer writer = WriterFactory.CreateWriter(new MemoryStream());

			writer.StartElementWithNamespace(
				"FixedDocumentSequence",
				"http://schemas.microsoft.com/xps/2005/06"
				);

			writer.StartElement("DocumentReference");
			writer.SetAttribute("Source", "/Documents/1/FixedDocument.fdoc");
			writer.EndElement();

			writer.EndElement();

			writer.Flush();
			return (writer.Stream);
		}

        /// <summary>
        /// With no bookmarks this produces an empty Relationships element, still written so the
        /// relations part exists in both cases.
        /// </summary>
        private MemoryStream GetDocumentRelations()
		{
			Writer relations = WriterFactory.CreateWriter(new MemoryStream());

			relations.StartDocument();

			relations.StartElementWithNamespace(
				"Relationships",
				"http://schemas.openxmlformats.org/package/2006/relationships"
				);

			if (_bookmarks.Content.Count > 0)
			{
				relations.StartElement("Relationship");
				relations.SetAttribute("Id", "rId1");
				relations.SetAttribute("Type",
					"http://schemas.microsoft.com/xps/2005/06/documentstructure");
				relations.SetAttribute("Target", "Structure/DocumentStructure.struct");
				relations.EndElement();
			}

			relations.EndElement();

			relations.EndDocument();

			relations.Flush();
			return (relations.Stream);
		}

        /// <summary>
        /// Wraps the outline in DocumentStructure.Outline and DocumentOutline, then writes every
        /// bookmark starting at level 1.
        /// </summary>
        private MemoryStream GetDocumentStructure()
		{
			Writer structure = WriterFactory.CreateWriter(new MemoryStream());

			structure.StartDocument();

			structure.StartElementWithNamespace(
				"DocumentStructure",
				"http://schemas.microsoft.com/xps/2005/06/documentstructure"
				);

			structure.StartElement("DocumentStructure.Outline");
			structure.StartElement("DocumentOutline");
			structure.SetAttribute("xml:lang", "en-US");

			WriteBookmarks(structure, _bookmarks.Content, 1);

			structure.EndElement();
			structure.EndElement();

			structure.EndElement();

			structure.EndDocument();

			structure.Flush();
			return (structure.Stream);
		}

		/// <summary>
		/// rId1 and rId2 are always present; rId3 appears only with a thumbnail, matching the
		/// thumbnail part written in Generate.
		/// </summary>
		private MemoryStream GetPackageRelations()
		{
			Writer relations = WriterFactory.CreateWriter(new MemoryStream());

			relations.StartDocument();

			relations.StartElementWithNamespace(
				"Relationships",
				"http://schemas.openxmlformats.org/package/2006/relationships"
				);

			relations.StartElement("Relationship");
			relations.SetAttribute("Id", "rId1");
			relations.SetAttribute("Type",
				"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation");
			relations.SetAttribute("Target", "FixedDocumentSequence.fdseq");
			relations.EndElement();

			relations.StartElement("Relationship");
			relations.SetAttribute("Id", "rId2");
			relations.SetAttribute("Type",
				"http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties");
			relations.SetAttribute("Target", "docProps/core.xml");
			relations.EndElement();

			if (_thumbnail != null)
			{
				relations.StartElement("Relationship");
				relations.SetAttribute("Id", "rId3");
				relations.SetAttribute("Type",
					"http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail");

				relations.SetAttribute("Target", "docProps/thumbnail.png");
				relations.EndElement();
			}

			relations.EndElement();

			relations.EndDocument();

			relations.Flush();
			return (relations.Stream);
		}

		/// <summary>
		/// Each font and image the page uses becomes a required-resource relationship whose Id is
		/// the resource's own relation id and whose Target is its relative resource name.
		/// </summary>
		private MemoryStream GetPageRelations(XpsPage page, int pageNo)
		{
			Writer relations = WriterFactory.CreateWriter(new MemoryStream());

			relations.StartDocument();

			relations.StartElementWithNamespace(
				"Relationships",
				"http://schemas.openxmlformats.org/package/2006/relationships"
				);

			foreach (Font font in page.Fonts)
			{
				relations.StartElement("Relationship");
				relations.SetAttribute("Id", font.RelationId());
				relations.SetAttribute("Type",
					"http://schemas.microsoft.com/xps/2005/06/required-resource");
				relations.SetAttribute("Target", font.ResourceName(true));
				relations.EndElement();
			}

			foreach (Image image in page.Images)
			{
				relations.StartElement("Relationship");
				relations.SetAttribute("Id", image.RelationId());
				relations.SetAttribute("Type",
					"http://schemas.microsoft.com/xps/2005/06/required-resource");
				relations.SetAttribute("Target", image.ResourceName(true));
				relations.EndElement();
			}

			if (page.Thumbnail != null)
			{
				relations.StartElement("Relationship");
				// Uses a number past both font and image counters; for example with 3 fonts, 2
				// images and page 4 the Id is rId9.
				relations.SetAttribute("Id",
					"rId" + (_indexes[0] + _indexes[1] + pageNo).ToString());
				relations.SetAttribute("Type",
					"http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail");
				// The path is relative to the Pages/_rels folder and uses the same page number as
				// the thumbnail part written in Generate.
				relations.SetAttribute("Target", "../Resources/Thumbnails/thumbnail" + pageNo.ToString() + ".png");
				relations.EndElement();
			}

			relations.EndElement();

			relations.EndDocument();

			relations.Flush();
			return (relations.Stream);
		}

		/// <summary>
		/// Walks the bookmark tree depth first and writes it as a flat list of OutlineEntry
		/// elements, for example a parent A with child B gives A at level 1 followed by B at level
		/// 2.
		/// </summary>
		private void WriteBookmarks(Writer writer, BookmarkCollection bookmarks, int level)
		{
			foreach (Bookmark bm in bookmarks)
			{
				writer.StartElement("OutlineEntry");
				writer.SetAttribute("OutlineLevel", level);
				writer.SetAttribute("Description", bm.Title);
				writer.SetAttribute("OutlineTarget",
					"../FixedDocument.fdoc#" + bm.Target.ResourceName());
				writer.EndElement();

				if (bm.Content.Count > 0)
					WriteBookmarks(writer, bm.Content, level + 1);
			}
		}

		/// <summary>
		/// Raises ReportPublishing only when a handler is attached; without one, progress arguments
		/// are built but discarded.
		/// </summary>
		private void ReportProgress(Infragistics.Documents.Reports.Report.PublishProgressEventArgs eventArgs)
		{
			if (this.ReportPublishing != null)
			{
				this.ReportPublishing(this, eventArgs);
			}
		}

        #endregion

        #region Internal

        /// <summary>
        /// Returns one shared XPS font per graphics font, first by short hash key and then by
        /// internal name, so two keys that map to the same internal font share one resource.
        /// </summary>
        internal Font GetFont(Reports.Graphics.Font font)
		{
			Reports.Graphics.ShortFontHashKey hashKey = font.GetShortHashKey();

			if (_fontHash.ContainsKey(hashKey))
			{
				return _fontHash[hashKey];
			}
			else
			{
				// The font counter is incremented before creation so the new font gets the next
				// number, and the combined font-plus-image count is passed along with it.
				Font newFont = FontFactory.CreateFont(++_indexes[0], _indexes[0] + _indexes[1], font);

				// Validate that this font isn't already in the fonts list
				string internalName = newFont.InternalName;
				foreach (Font listFont in _fonts)
				{
					if (internalName == listFont.InternalName)
					{
						// Reset _indexes[0]
                        _indexes[0]--;

						return (listFont);
					}
				}

				_fonts.Add(newFont);
				_fontHash.Add(hashKey, newFont);

				return (newFont);
			}
		}

		/// <summary>
		/// Returns one shared XPS image per image and transparent color pair, creating and
		/// numbering it on first request.
		/// </summary>
		internal Image GetImage(Reports.Graphics.Image image, Reports.Graphics.Color transparentColor)
		{
			Image.HashKey key = new Image.HashKey(image, transparentColor);

			if (_imageHash.ContainsKey(key))
				return _imageHash[key];
			else
			{
				// The image counter is incremented before use, so the first image gets number 1,
				// and the combined number reflects fonts made so far.
				Image x = ImageFactory.Create(
					++_indexes[1],
					_indexes[0] + _indexes[1],
					image,
					transparentColor
					);

				_images.Add(x);
				_imageHash.Add(key, x);

				return (x);
			}
		}

		/// <summary>
		/// Returns one link target per page and position; targets are numbered from 1 in order of
		/// first request across the whole document.
		/// </summary>
		internal Target GetTarget(XpsPage page, float x, float y)
		{
			Target.HashKey key = new Target.HashKey(page, x, y);

			if (_targetHash.ContainsKey(key))
				return _targetHash[key];
			else
			{
				Target target = new Target(++_indexes[2], x, y);
				_targetHash.Add(key, target);
				return (target);
			}
		}

		#endregion
	}
}
