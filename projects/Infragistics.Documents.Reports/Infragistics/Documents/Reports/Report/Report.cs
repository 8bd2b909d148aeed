/*
 * Holds a report's content and publishes it: sections, attachments, a bookmark tree, an optional
 * table of contents and index, named link targets and shared resource tables all live on one
 * Report. Measure turns the content into a cached Projection: a visitor gathers headings,
 * bookmarks, TOC and index are rebuilt from them, then each section is numbered and measured into
 * pages, and Reset drops the cache. Publish copies Info and Preferences onto a PDF or XPS
 * document, measures, creates every page before drawing any, then adds bookmarks and writes the
 * output. Progress raised by those documents is forwarded through ReportPublishing as
 * PublishProgressEventArgs.
 */
namespace Infragistics.Documents.Reports.Report
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Graphics;
    using PDF;
    using XPS;
    using Infragistics.Documents.Reports.Report.Attachments;
    using Infragistics.Documents.Reports.Report.Bookmarks;
    using Infragistics.Documents.Reports.Report.Collectors;
    using Infragistics.Documents.Reports.Report.IO.XML;
    using Infragistics.Documents.Reports.Report.Index;
    using Infragistics.Documents.Reports.Report.Preferences;
    using Infragistics.Documents.Reports.Report.Preferences.PDF;
    using Infragistics.Documents.Reports.Report.Preferences.XPS;
    using Infragistics.Documents.Reports.Report.Projection;
    using Infragistics.Documents.Reports.Report.Section;
    using Infragistics.Documents.Reports.Report.TOC;
    using Infragistics.Documents.Reports.Report.Targets;
    using Infragistics.Documents.Reports.Report.Text;
    using Infragistics.Documents.Reports.TTF;
    using Infragistics.Documents.Reports.Utils;
    using Headings;
    using Graphics = Infragistics.Documents.Reports.Graphics;
    using Hyperlink = Infragistics.Documents.Reports.Report.Text.Hyperlink;
    using Stream = System.IO.Stream;
    using FontHashKey = Infragistics.Documents.Reports.TTF.FontHashKey;
    using AttachmentCollection = Infragistics.Documents.Reports.Report.Attachments.AttachmentCollection;
    using BookmarkCollection = Infragistics.Documents.Reports.Report.Bookmarks.BookmarkCollection;
    /// <summary>
    /// An object model for building, loading, saving, and publishing document reports.
    /// </summary>
    public class Report
    {
        private IInfo _info;
        private ICallback _callback;
        /// <summary>
        /// Optional buffer handed to the PDF or XPS document at publish time; while it is null,
        /// Publish leaves the document's own buffer in place.
        /// </summary>
        private FileBuffer _fb;
        private IFontMapper _fontMapper;
        private IImageLoader _imageLoader;
        private IMetafileLoader _metafileLoader;
        private IFontLoader _fontLoader;
        private IPathResolver _pathResolver;
        private IPreferences _preferences;
        /// <summary>
        /// Its Root is replaced by BuildBookmarks on every fresh Measure and set to null by Reset,
        /// so the tree only reflects the content as of the last measurement.
        /// </summary>
        private Bookmarks.Bookmarks _bookmarks;
        private AttachmentCollection _attachments;
        /// <summary>
        /// Null unless assigned through the internal TOC property; Measure builds table-of-contents
        /// items only when it is set.
        /// </summary>
        private TOC.TOC _toc;
        /// <summary>
        /// Null unless assigned through the internal Index property; when set, Measure fills it
        /// from the captions of the registered targets.
        /// </summary>
        private Infragistics.Documents.Reports.Report.Index.Index _index;
        private SectionCollection _sections;
        /// <summary>
        /// Maps a target name to every distinct ReportTarget registered under it; AddTarget fills
        /// it, GetTarget reads it, and BuildIndex walks all of it to create index entries.
        /// </summary>
        private Dictionary<string, List<ReportTarget>> _targets;
        /// <summary>
        /// Cached measurement result; null means the report has not been measured since
        /// construction or the last Reset, which is what makes Measure rebuild it.
        /// </summary>
        private Projection.Projection _projection;
        /// <summary>
        /// One TrueType font table shared by every VirtualGraphics that Measure creates, so all
        /// sections measure text against the same loaded fonts.
        /// </summary>
        private Dictionary<FontHashKey, TTF.Font> _ttFonts;
        /// <summary>
        /// Each resource type has a dictionary of indexes and a list of the same element type,
        /// exposed together through the internal properties below; this class only creates them.
        /// </summary>
        private Dictionary<Graphics.Font, Int32> _fontIndexes;
        private Dictionary<Graphics.Brush, Int32> _brushIndexes;
        private Dictionary<Graphics.Pen, Int32> _penIndexes;
        private Dictionary<Graphics.Image, Int32> _imageIndexes;
        private Dictionary<Infragistics.Documents.Reports.Report.Text.Style, Int32> _styleIndexes;
        private Dictionary<Hyperlink, Int32> _hyperlinkIndexes;
        private List<Graphics.Font> _fonts;
        private List<Graphics.Brush> _brushes;
        private List<Graphics.Pen> _pens;
        private List<Graphics.Image> _images;
        private List<Infragistics.Documents.Reports.Report.Text.Style> _styles;
        private List<Hyperlink> _hyperlinks;

		///<summary>
		///Occurs when a change on the page has taken place
        ///(e.g.called a method EndPage, DrawString, DrawLine, DrawMarkedContent, DrawRectangle, DrawEllipse, Flush).
		///</summary>
        public event EventHandler<PublishProgressEventArgs> ReportPublishing;

        /// <summary>
        /// Initializes an instance of the <b><see cref="Report.Report"/></b> class.
        /// </summary>
        public Report()
        {
            // Every collection is created here, while the TOC, index, projection, callback, file
            // buffer and the loader and mapper objects stay null until set; the capacity of 100
            // only preallocates.
            _info = new Info();
            _preferences = new Preferences.Preferences();
            _bookmarks = new Bookmarks.Bookmarks();
            _attachments = new AttachmentCollection();
            _sections = new SectionCollection();
            _targets = new Dictionary<string,List<ReportTarget>>(100);

            _ttFonts = new Dictionary<FontHashKey, TTF.Font>(100);

            _fontIndexes = new Dictionary<Graphics.Font, Int32>(100);
            _brushIndexes = new Dictionary<Graphics.Brush, Int32>(100);
            _penIndexes = new Dictionary<Graphics.Pen, Int32>(100);
            _imageIndexes = new Dictionary<Graphics.Image, Int32>(100);
            _styleIndexes = new Dictionary<Text.Style, Int32>(100);
            _hyperlinkIndexes = new Dictionary<Hyperlink,Int32>(100);

            _fonts = new List<Graphics.Font>();
            _brushes = new List<Graphics.Brush>();
            _pens = new List<Graphics.Pen>();
            _images = new List<Graphics.Image>();
            _styles = new List<Text.Style>();
            _hyperlinks = new List<Hyperlink>();
        }

        ///<summary>
        ///Gets the interface for configuring the bookmarks for the report.
        ///</summary>
        public Bookmarks.IBookmarks Bookmarks
        {
            // Returns the concrete Bookmarks object, so settings made through the interface are
            // the ones BuildBookmarks uses for its Levels.
            get
            {
                return _bookmarks;
            }
        }

        ///<summary>
        ///Gets or sets the object that is used for callback functions.
        ///</summary>
        public ICallback Callback
        {
            get
            {
                return _callback;
            }
            set
            {
                // Only stored here; nothing in this class calls it.
                _callback = value;
            }
        }

		///<summary>
		///Gets or sets the buffer for storing temporary file content.
		///If it isn't set default value will be used.
		///</summary>
		///<seealso cref="FileBuffer"/>
        public FileBuffer FileBuffer
        {
            get
            {
                return _fb;
            }
            set
            {
                // Applied only when Publish runs for PDF or XPS; changing it after publishing has
                // no effect on documents already written.
                _fb = value;
            }
        }

        ///<summary>
        ///Gets or sets the object that is used to load fonts.
        ///</summary>
        public IFontLoader FontLoader
        {
            get
            {
                return _fontLoader;
            }
            set
            {
                _fontLoader = value;
            }
        }

        ///<summary>
        ///Gets or sets the object that is used to map fonts.
        ///</summary>
        public Graphics.IFontMapper FontMapper
        {
            get
            {
                return _fontMapper;
            }
            set
            {
                _fontMapper = value;
            }
        }

        ///<summary>
        ///Gets or sets the object that is used to load images.
        ///</summary>
        public IImageLoader ImageLoader
        {
            get
            {
                return _imageLoader;
            }
            set
            {
                _imageLoader = value;
            }
        }

        ///<summary>
        ///Gets the interface for configuring the information on the report.
        ///</summary>
        public IInfo Info
        {
            get
            {
                return _info;
            }
        }

        ///<summary>
        ///Gets or sets the object that is used to load metafiles.
        ///</summary>
        public IMetafileLoader MetafileLoader
        {
            get
            {
                return _metafileLoader;
            }
            set
            {
                _metafileLoader = value;
            }
        }

        ///<summary>
        ///Gets or sets the object that is used to resolve a URIs to filesystem paths.
        ///</summary>
        public IPathResolver PathResolver
        {
            get
            {
                return _pathResolver;
            }
            set
            {
                _pathResolver = value;
            }
        }

        ///<summary>
        ///Gets the interface for configuring the report's preferences.
        ///</summary>
        public IPreferences Preferences
        {
            get
            {
                return _preferences;
            }
        }
        #region Custom Properties
        internal Attachments.AttachmentCollection Attachments
        {
            get
            {
                return _attachments;
            }
        }

        /// <summary>
        /// These internal properties return the report's own collections rather than copies, so
        /// anything added through them is seen by every other user of the report.
        /// </summary>
        internal List<Brush> Brushes
        {
            get
            {
                return _brushes;
            }
        }

        internal Dictionary<Brush, Int32> BrushIndexes
        {
            get
            {
                return _brushIndexes;
            }
        }

        internal Dictionary<Graphics.Font, Int32> FontIndexes
        {
            get
            {
                return _fontIndexes;
            }
        }

        internal List<Graphics.Font> Fonts
        {
            get
            {
                return _fonts;
            }
        }

        internal Dictionary<Hyperlink, Int32> HyperlinkIndexes
        {
            get
            {
                return _hyperlinkIndexes;
            }
        }

        internal List<Hyperlink> Hyperlinks
        {
            get
            {
                return _hyperlinks;
            }
        }

        internal Dictionary<Graphics.Image, Int32> ImageIndexes
        {
            get
            {
                return _imageIndexes;
            }
        }

        internal List<Graphics.Image> Images
        {
            get
            {
                return _images;
            }
        }

        internal Index.Index Index
        {
            get
            {
                return _index;
            }
            // Assigning an index makes the next fresh Measure build it; assigning after measuring
            // has no effect on the cached projection until Reset.
            set
            {
                _index = value;
            }
        }

        internal Dictionary<Pen, Int32> PenIndexes
        {
            get
            {
                return _penIndexes;
            }
        }

        internal List<Pen> Pens
        {
            get
            {
                return _pens;
            }
        }

        internal SectionCollection Sections
        {
            get
            {
                return _sections;
            }
        }

        internal Dictionary<Text.Style, Int32> StyleIndexes
        {
            get
            {
                return _styleIndexes;
            }
        }

        internal List<Text.Style> Styles
        {
            get
            {
                return _styles;
            }
        }

        internal TOC.TOC TOC
        {
            get
            {
                return _toc;
            }
            // Assigning a TOC makes the next fresh Measure fill it from the collected headings; an
            // existing projection is not rebuilt until Reset.
            set
            {
                _toc = value;
            }
        }

        internal Dictionary<FontHashKey, TTF.Font> TTFonts
        {
            get
            {
                return _ttFonts;
            }
        }
        #endregion

        ///<summary>
        ///Creates a <b><see cref="Section.ISection"/></b> and adds it to the collection.
        ///</summary>
        ///<returns>The <b><see cref="Section.ISection"/></b> instance that was created.</returns>
        public ISection AddSection()
        {
            // The section receives this report as its owner and joins the collection that Process
            // and Measure walk; a section added after measuring is not in the cached projection
            // until Reset is called.
            Section.Section section = new Section.Section(this);
            _sections.Add(section);
            return section;
        }

        ///<summary>
        ///Adds an attachment containing data from the specified file to the report.
        ///</summary>
        ///<param name="fileName">The string containing the name of the file to add.</param>
        ///<param name="name">The name to be assigned to the attachment.</param>
        ///<param name="mimeType">The <see cref="MIME"/> type of the attachment.</param>
        ///<param name="description">A description associated with the attachment.</param>
        public void AttachFile(String fileName, String name, String mimeType, String description)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            if (name == null) throw new ArgumentNullException("name");
            // The whole file is read into a byte array and wrapped in a MemoryStream, so the
            // attachment no longer depends on the file once this method returns; the cast to Int32
            // limits files to Int32.MaxValue bytes.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            Int32 length = (Int32)fs.Length;

            Byte[] buffer = new Byte[length];
            fs.Read(buffer, 0, length);
            fs.Close();
            // Only fileName and name are checked; mimeType and description are passed through as
            // given.
            _attachments.Add(new Attachments.Attachment(name, mimeType, description, new MemoryStream(buffer)));
        }

        ///<summary>
        ///Adds an attachment containing the specified stream to the report.
        ///</summary>
        ///<param name="stream">The <see cref="System.IO.Stream"/> to add.</param>
        ///<param name="name">The name to be assigned to the attachment.</param>
        ///<param name="mimeType">The <see cref="MIME"/> type of the attachment.</param>
        ///<param name="description">A description associated with the attachment.</param>
        public void AttachFile(Stream stream, String name, String mimeType, String description)
        {
            // Unlike the file overload, the stream itself is stored, not copied; it is read only
            // when Publish passes attachment.Content to the PDF or XPS document, so it has to stay
            // usable until then.
            if (stream == null) throw new ArgumentNullException("stream");
            if (name == null) throw new ArgumentNullException("name");
            _attachments.Add(new Attachments.Attachment(name, mimeType, description, stream));
        }

        ///<summary>
        ///Generates the report in the form of projection pages.
        ///</summary>
        ///<returns>The generated <b><see cref="Projection.IProjectionPageCollection"/></b> object.</returns>
        public IProjectionPageCollection Generate()
        {
            // Measure reuses the cached projection, so repeated calls return the same pages until
            // Reset is called.
            Measure();
            return _projection.Pages;
        }

        ///<summary>
        ///Loads the report from an XML file.
        ///</summary>
        ///<param name="fileName">The string containing the name of file to load the report from.</param>
        public void Load(String fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            // The reader is created over the file and closed once reading finishes, releasing the
            // file.
            XmlTextReader reader = new XmlTextReader(fileName);
            Load(reader);
            reader.Close();
        }

        ///<summary>
        ///Loads the report from the specified stream.
        ///</summary>
        ///<param name="stream">The <see cref="System.IO.Stream"/> to load the report from.</param>
        public void Load(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            // This reader is not closed here, so the stream stays open for the caller.
            XmlTextReader reader = new XmlTextReader(stream);
            Load(reader);
        }

        ///<summary>
        ///Loads the report from the specified reader.
        ///</summary>
        ///<param name="reader">The <see cref="System.IO.TextReader"/> to load the report from.</param>
        public void Load(TextReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            XmlTextReader xtr = new XmlTextReader(reader);
            Load(xtr);
        }

		///<summary>
		///Loads the report from the specified reader.
		///</summary>
		///<param name="reader">The <see cref="System.Xml.XmlTextReader"/> to load the report from.</param>
		public void Load( XmlTextReader reader )
		{
            if (reader == null) throw new ArgumentNullException("reader");
            // The XML Reader is bound to this report and reads the content into it.
            IO.XML.Reader r = new IO.XML.Reader(this);
            r.Read(reader);
        }

        ///<summary>
        ///Resets the report to its initial state by clearing the measured data.
        ///</summary>
        public void Reset()
        {
            // Dropping the projection is what forces the next Measure to collect headings and lay
            // out pages again.
            _projection = null;

            foreach (Section.Section section in _sections)
            {
                section.Reset();
            }

            // Publish reads Root.Content, which works after Reset because Publish calls Measure
            // first and Measure rebuilds Root.
            _bookmarks.Root = null;

            // The TOC and index are reset so that the next Measure fills them again from the
            // current headings and targets.
            if (_toc != null) _toc.Reset();
            if (_index != null) _index.Reset();
        }

        ///<summary>
        ///Publishes the report to a file.
        ///</summary>
        ///<param name="fileName">The string containing the name of file to publish the report to.</param>
        ///<param name="format">A <b><see cref="FileFormat"/></b> setting indicating the type of file format to publish to.</param>
        public void Publish(String fileName, FileFormat format)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            FileStream fs = null;
            try
            {
                // FileMode.Create overwrites an existing file, and the finally block closes the
                // stream even when publishing throws.
                fs = new FileStream(fileName, FileMode.Create);
                Publish(fs, format);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        ///<summary>
        ///Publishes the report to the specified stream.
        ///</summary>
        ///<param name="stream">The <see cref="System.IO.Stream"/> to publish the report to.</param>
        ///<param name="format">A <b><see cref="FileFormat"/></b> setting indicating the type of file format to publish to.</param>
        public void Publish(Stream stream, FileFormat format)
        {
            if (stream == null) throw new ArgumentNullException("stream");

            // A format value outside the three cases writes nothing to the stream.
            switch (format)
            {
                case FileFormat.PDF:
                    {
                        PdfDocument pdfDoc = new PdfDocument();
                        // The forwarding handler is attached only if someone is subscribed at this
                        // moment; it re-checks ReportPublishing each time it is raised.
                        if (ReportPublishing != null)
                        {
                            pdfDoc.ReportPublishing += DocumentReportPublishing;
                        }
                        pdfDoc.Info.Title = _info.Title;
                        pdfDoc.Info.Subject = _info.Subject;
                        pdfDoc.Info.Keywords = _info.Keywords;
                        // The preference picks which Info field becomes the PDF Author; for
                        // example AuthorType.Company writes Info.Company, and any value without a
                        // case leaves Author unset.
                        switch (_preferences.PDF.Info.AuthorType)
                        {
                            case AuthorType.Author:
                                pdfDoc.Info.Author = _info.Author;
                                break;
                            case AuthorType.Company:
                                pdfDoc.Info.Author = _info.Company;
                                break;
                            case AuthorType.Manager:
                                pdfDoc.Info.Author = _info.Manager;
                                break;
                        }
                        // Creator is copied only when ShowCreator is true, while the dates and
                        // custom properties are always copied.
                        if (_preferences.PDF.Info.ShowCreator) pdfDoc.Info.Creator = _info.Creator;
                        pdfDoc.Info.Created = _info.Created;
                        pdfDoc.Info.Modified = _info.Modified;
                        foreach (KeyValuePair<String, String> pair in ((Info)_info).Properties)
                        {
                            pdfDoc.Info.AddProperty(pair.Key, pair.Value);
                        }
                        // Only the Default and AES cipher values are copied; any other value
                        // leaves the document's own cipher unchanged.
                        switch (_preferences.PDF.Encryptor.Cipher)
                        {
                            case Infragistics.Documents.Reports.PDF.CipherType.Default:
                                pdfDoc.Cipher = Infragistics.Documents.Reports.PDF.CipherType.Default;
                                break;
                            case Infragistics.Documents.Reports.PDF.CipherType.AES:
                                pdfDoc.Cipher = Infragistics.Documents.Reports.PDF.CipherType.AES;
                                break;
                        }
                        pdfDoc.Owner = _preferences.PDF.Encryptor.Password.Owner;
                        pdfDoc.User = _preferences.PDF.Encryptor.Password.User;
                        pdfDoc.Permissions.Add = _preferences.PDF.Encryptor.Permissions.Add;
                        pdfDoc.Permissions.Copy = _preferences.PDF.Encryptor.Permissions.Copy;
                        pdfDoc.Permissions.Modify = _preferences.PDF.Encryptor.Permissions.Modify;
                        pdfDoc.Permissions.Print = _preferences.PDF.Encryptor.Permissions.Print;
                        pdfDoc.ViewerPreferences.HideToolbar = _preferences.PDF.Viewer.HideToolbar;
                        pdfDoc.ViewerPreferences.HideMenubar = _preferences.PDF.Viewer.HideMenubar;
                        pdfDoc.ViewerPreferences.HideWindowUI = _preferences.PDF.Viewer.HideWindowUI;
                        pdfDoc.ViewerPreferences.FitWindow = _preferences.PDF.Viewer.FitWindow;
                        pdfDoc.ViewerPreferences.CenterWindow = _preferences.PDF.Viewer.CenterWindow;
                        // Attachments switch the initial view to the attachments panel, but if
                        // bookmarks exist later this is overwritten with the bookmarks view, so
                        // bookmarks take precedence.
                        if (_attachments.Count > 0) pdfDoc.DisplayMode = Infragistics.Documents.Reports.PDF.DisplayMode.Attachments;
                        foreach (Attachments.Attachment attachment in _attachments)
                        {
                            pdfDoc.AttachFile(attachment.Content, attachment.Name, attachment.MimeType, attachment.Description);
                        }

                        if (_fb != null) pdfDoc.FileBuffer = _fb;
                        // Measuring happens after the metadata is set and before any page exists;
                        // it also rebuilds the bookmark tree read further down.
                        Measure();

                        // Every page is created and given its AbsoluteIndex before any drawing, so
                        // while drawing, the index of any page, including later ones, is already
                        // set. With three pages the indexes are 0, 1 and 2, matching the order
                        // pages were added.
                        Int32 i = 0;
                        foreach (ProjectionPage projectionPage in _projection.Pages)
                        {
                            pdfDoc.AddPage(projectionPage.Width, projectionPage.Height);
                            projectionPage.AbsoluteIndex = i;
                            i++;
                        }

                        foreach (ProjectionPage projectionPage in _projection.Pages)
                        {
                            // The AbsoluteIndex assigned above picks the matching PDF page, and
                            // each page's graphics are flushed right after it is drawn.
                            Infragistics.Documents.Reports.PDF.IPdfPage pdfPage = ((Infragistics.Documents.Reports.PDF.IPdfPageCollection)pdfDoc)[projectionPage.AbsoluteIndex];
                            projectionPage.Draw(pdfPage.Graphics);
                            pdfPage.Graphics.Flush();
                        }

                        // Root always exists here because Measure built it; only the top-level
                        // bookmarks are added directly and BuildPDFBookmarks descends into their
                        // children.
                        if (_bookmarks.Root.Content.Count > 0)
                        {
                            pdfDoc.DisplayMode = Infragistics.Documents.Reports.PDF.DisplayMode.Bookmarks;
                            foreach (Bookmarks.Bookmark bookmark in _bookmarks.Root.Content)
                            {
                                // The destination's page must already carry its AbsoluteIndex,
                                // which the page loop above guarantees; X and Y give the position
                                // on that page.
                                Projection.Destination dest = bookmark.Text.GetDestination();
                                Infragistics.Documents.Reports.PDF.IBookmark pdfBookmark =
                                    pdfDoc.AddBookmark(
                                        dest.Page.AbsoluteIndex, dest.X, dest.Y,
                                        bookmark.GetTitle(), bookmark.Level.Opened);
                                BuildPDFBookmarks(bookmark.Content, pdfBookmark);
                            }
                        }
                        // The document is signed only when a certificate is set, and this is done
                        // before Generate writes the output.
                        if (_preferences.PDF.Signature.Certificate != null)
                            pdfDoc.Sign(_preferences.PDF.Signature.Certificate, _preferences.PDF.Signature.Reason, _preferences.PDF.Signature.Location, _preferences.PDF.Signature.ContactInfo);
                        pdfDoc.Generate(stream);
                    }
                    break;
                case FileFormat.XPS:
                    {
                        XpsDocument xpsDoc = new XpsDocument();

                        if (ReportPublishing != null)
                        {
                            xpsDoc.ReportPublishing += DocumentReportPublishing;
                        }
                        // XPS also receives Category, which the PDF branch does not copy.
                        xpsDoc.Info.Category = _info.Category;
                        xpsDoc.Info.Title = _info.Title;
                        xpsDoc.Info.Subject = _info.Subject;
                        xpsDoc.Info.Keywords = _info.Keywords;
                        // Selects which Info field fills the XPS Creator; for example
                        // CreatorType.Manager writes Info.Manager, and a value without a case
                        // leaves Creator unset.
                        switch (_preferences.XPS.Info.CreatorType)
                        {
                            case CreatorType.Creator:
                                xpsDoc.Info.Creator = _info.Creator;
                                break;
                            case CreatorType.Author:
                                xpsDoc.Info.Creator = _info.Author;
                                break;
                            case CreatorType.Company:
                                xpsDoc.Info.Creator = _info.Company;
                                break;
                            case CreatorType.Manager:
                                xpsDoc.Info.Creator = _info.Manager;
                                break;
                        }
                        xpsDoc.Info.Created = _info.Created;
                        xpsDoc.Info.Modified = _info.Modified;
                        foreach (KeyValuePair<String, String> pair in ((Info)_info).Properties)
                        {
                            xpsDoc.Info.AddProperty(pair.Key, pair.Value);
                        }
                        foreach (Attachments.Attachment attachment in _attachments)
                        {
                            // XPS attachments take no description, so Attachment.Description is
                            // not used in this branch.
                            xpsDoc.AttachFile(attachment.Content, attachment.Name, attachment.MimeType);
                        }

                        if (_fb != null) xpsDoc.FileBuffer = _fb;

                        Measure();

                        // As in the PDF branch, every page is created and indexed before bookmarks
                        // and drawing use AbsoluteIndex.
                        Int32 i = 0;
                        foreach (ProjectionPage projectionPage in _projection.Pages)
                        {
                            xpsDoc.AddPage(projectionPage.Width, projectionPage.Height);
                            projectionPage.AbsoluteIndex = i;
                            i++;
                        }
                        // Here bookmarks are added before pages are drawn; this works because they
                        // only need page indexes, which are already assigned.
                        if (_bookmarks.Root.Content.Count > 0)
                        {
                            foreach (Bookmarks.Bookmark bookmark in _bookmarks.Root.Content)
                            {
                                Projection.Destination dest = bookmark.Text.GetDestination();
                                Infragistics.Documents.Reports.XPS.IBookmark xpsBookmark =
                                    xpsDoc.AddBookmark(
                                        dest.Page.AbsoluteIndex, dest.X, dest.Y,
                                        bookmark.GetTitle());
                                BuildXPSBookmarks(bookmark.Content, xpsBookmark);
                            }
                        }

                        foreach (ProjectionPage projectionPage in _projection.Pages)
                        {
                            Infragistics.Documents.Reports.XPS.IXpsPage xpsPage = ((Infragistics.Documents.Reports.XPS.IXpsPageCollection)xpsDoc)[projectionPage.AbsoluteIndex];
                            projectionPage.Draw(xpsPage.Graphics);
                            xpsPage.Graphics.Flush();
                        }

                        
                        xpsDoc.Generate(stream);
                    }
                    break;
                case FileFormat.PlainText:
                    {
                        // Plain text output bypasses the projection: the writer is given the
                        // report and writes to the stream without Measure being called here.
                        IO.PlainText.Writer writer = new IO.PlainText.Writer(this);
                        writer.Write(stream);
                    }
                    break;
            }
        }

        private void DocumentReportPublishing(object sender, PublishProgressEventArgs e)
        {
            // The sender passed on is the PDF or XPS document raising the progress, not this
            // Report; the null check avoids a failure if every subscriber has been removed.
            if (ReportPublishing != null)
            {
                ReportPublishing(sender, e);
            }
        }

        ///<summary>
        ///Saves the report to an XML file.
        ///</summary>
        ///<param name="fileName">The string containing the name of file to save the report to.</param>
        public void Save(String fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
			// A null encoding makes XmlTextWriter write UTF-8 without an encoding attribute; the
			// writer is closed after saving, which releases the file.
			XmlTextWriter writer = new XmlTextWriter(fileName, null);
            Save(writer);
            writer.Close();
        }

        ///<summary>
        ///Saves the report to the specified stream.
        ///</summary>
        ///<param name="stream">The <see cref="System.IO.Stream"/> to save the report to.</param>
        public void Save(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
			// This writer is not closed here, so the stream stays open for the caller.
			XmlTextWriter writer = new XmlTextWriter(stream, null);
            Save(writer);
        }

        ///<summary>
        ///Saves the report to the specified writer.
        ///</summary>
        ///<param name="writer">The <see cref="System.IO.TextWriter"/> to save the report to.</param>
        public void Save(TextWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");
 			XmlTextWriter xtw = new XmlTextWriter(writer);
            Save(xtw);
        }

		///<summary>
		///Saves the report to the specified writer.
		///</summary>
		///<param name="writer">The <see cref="System.Xml.XmlTextWriter"/> to save the report to.</param>
		public void Save( XmlTextWriter writer )
		{
            if (writer == null) throw new ArgumentNullException("writer");
            // The XML Writer is bound to this report and writes its content.
            IO.XML.Writer w = new IO.XML.Writer(this);
            w.Write(writer);
		}

        #region Custom Methods
        /// <summary>
        /// Registers a target under a name, creating the list on first use and ignoring a target
        /// already present for that name. For example, adding T1, then T2, then T1 again under
        /// "intro" leaves the list [T1, T2].
        /// </summary>
        internal void AddTarget(String name, ReportTarget target)
        {
            if (!_targets.ContainsKey(name))
            {
                List<ReportTarget> targets = new List<ReportTarget>();
                targets.Add(target);
                _targets.Add(name, targets);
            }
            else
            {
                List<ReportTarget> targets = _targets[name];
                if (!targets.Contains(target)) _targets[name].Add(target);
            }
        }

        internal List<ReportTarget> GetTarget(String name)
        {
            // Returns null rather than an empty list for an unknown name, so callers have to check
            // the result.
            if (_targets.ContainsKey(name)) return _targets[name];
            else return null;
        }

        internal Projection.Projection Measure()
        {
            // Everything inside runs only when there is no cached projection; otherwise the
            // existing pages are returned after the index step at the end.
            if (_projection == null)
            {
                HeadingCollector headingCollector = new HeadingCollector();
                // Headings are collected in one pass over the report and all sections, because
                // bookmarks, TOC and index are all built from this one list.
                Process(headingCollector);

                BuildBookmarks(headingCollector.Headings);

                if (_toc != null) BuildTOC(headingCollector.Headings);
                if (_index != null) BuildIndex();

                _projection = new Projection.Projection();
                // The first section starts at its own PageNumbering.First and LineNumbering.First,
                // or at 1 when that numbering is null. Each later section continues from the
                // previous section's last number plus one, unless its numbering is set with
                // Continue false, which restarts at its First. Example: section one ends on page
                // 4; a second section with null numbering starts at 5, while one with Continue
                // false and First 1 starts at 1.
                Int32 firstPageNumber = 0;
                Int32 firstLineNumber = 0;
                Boolean isFirstSection = true;
                foreach (Section.Section section in _sections)
                {
                    if (isFirstSection)
                    {
                        if (section.PageNumbering != null)
                            firstPageNumber = section.PageNumbering.First;
                        else
                            firstPageNumber = 1;
                        section.FirstPageNumber = firstPageNumber;

                        if (section.LineNumbering != null)
                            firstLineNumber = section.LineNumbering.First;
                        else
                            firstLineNumber = 1;
                        section.FirstLineNumber = firstLineNumber;
                        isFirstSection = false;
                    }
                    else
                    {
                        if (section.PageNumbering != null)
                        {
                            if (section.PageNumbering.Continue)
                                section.FirstPageNumber = firstPageNumber;
                            else
                                section.FirstPageNumber = section.PageNumbering.First;
                        }
                        else
                        {
                            section.FirstPageNumber = firstPageNumber;
                        }
                        if (section.LineNumbering != null)
                        {
                            if (section.LineNumbering.Continue)
                                section.FirstLineNumber = firstLineNumber;
                            else
                                section.FirstLineNumber = section.LineNumbering.First;
                        }
                        else
                        {
                            section.FirstLineNumber = firstLineNumber;
                        }
                    }
                    // Each section gets a fresh VirtualGraphics, but all of them share _ttFonts,
                    // and the section's last page and line numbers seed the next section.
                    section.Measure(_projection, new VirtualGraphics(_ttFonts));
                    firstPageNumber = section.LastPageNumber + 1;
                    firstLineNumber = section.LastLineNumber + 1;
                }
            }

            // This runs on every call, including calls that return the cached projection.
            if (_index != null)
                _index.RemoveDuplicateTargets();
            return _projection;
        }

        internal void Process(Visitor visitor)
        {
            // The visitor sees the report first, then each section in turn, and finally Exit for
            // the report, so it can treat everything in between as one report.
            visitor.Process(this);
            foreach (Section.Section section in _sections)
            {
                section.Process(visitor);
            }
            visitor.Exit(this);
        }

        /// <summary>
        /// Rebuilds the bookmark tree from scratch under a new Root, using currentLevel to track
        /// the depth of the last added bookmark. Headings deeper than the configured Levels are
        /// skipped. For levels 1, 2, 2, 1: the first goes under Root; the second under it; the
        /// third climbs to the first and is added beside the second; the fourth climbs back to
        /// Root.
        /// </summary>
        private void BuildBookmarks(HeadingCollection headings)
        {
            _bookmarks.Root = new Bookmarks.Bookmark();
            Bookmarks.Bookmark bookmark = _bookmarks.Root;
            Int32 currentLevel = 0;
            foreach (Headings.Heading heading in headings)
            {
                if (heading.Level > _bookmarks.Levels.Count) continue;

                // Climbs until the current node is at depth Level - 1; a heading that skips
                // levels, such as 1 then 3, does not climb and is nested one step below the
                // previous bookmark, while its style still comes from Levels[2].
                for (; currentLevel > heading.Level - 1; currentLevel--)
                {
                    bookmark = bookmark.Parent;
                }

                bookmark = bookmark.AddBookmark(_bookmarks.Levels[heading.Level - 1], heading.Text);
                currentLevel++;
            }
        }

        /// <summary>
        /// Builds index entries from every target caption, split on ':' into a hierarchy. Each
        /// prefix path becomes one entry, keyed by the path so that entries repeated across
        /// captions are shared, and only the last segment receives the target. Example:
        /// "Fruit:Apple" creates "Fruit" at level 1 and "Fruit:Apple" with caption "Apple" at level
        /// 2.
        /// </summary>
        private void BuildIndex()
        {
            Dictionary<String, Entry> entries = new Dictionary<string, Entry>(100);

            foreach (KeyValuePair<String, List<ReportTarget>> pair in _targets)
            {
                List<ReportTarget> targets = pair.Value;
                foreach (ReportTarget target in targets)
                {
                    if (!String.IsNullOrEmpty(target.Caption))
                    {
                        CharBuffer path = new CharBuffer();
                        CharBuffer buffer = new CharBuffer();
                        Int32 level = 1;
                        foreach (Char ch in target.Caption)
                        {
                            // A colon with an empty buffer is skipped and is not added to the
                            // path, so "A::B" and ":A:B" yield the same entries as "A:B".
                            if (ch == ':')
                            {
                                if (buffer.Count > 0)
                                {
                                    String key = path.ToString();
                                    if (!entries.ContainsKey(key)) entries.Add(key, new Entry(key, buffer.ToString(), level));
                                    path.Add(ch);
                                    buffer.Clear();
                                    level++;
                                }
                            }
                            else
                            {
                                path.Add(ch);
                                buffer.Add(ch);
                            }
                        }

                        // A caption ending in ':' leaves the buffer empty here, so its last
                        // segment is registered as an entry but gets no target.
                        if (buffer.Count > 0)
                        {
                            String key = path.ToString();
                            if (!entries.ContainsKey(key)) entries.Add(key, new Entry(key, buffer.ToString(), level));
                            entries[key].Targets.Add(target);
                        }
                    }
                }
            }
            List<Entry> children = new List<Entry>();
            foreach (KeyValuePair<String, Entry> pair in entries)
            {
                children.Add(pair.Value);
            }
            // Entries are put in EntryComparer order before markers are assigned, since markers
            // depend on consecutive entries.
            children.Sort(new EntryComparer());

            // s holds the letter of the previous entry; starting at a space means the first entry
            // that is kept always gets a marker.
            Char s = ' ';
            foreach (Entry entry in children)
            {
                // Entries deeper than the configured index levels are skipped before any marker is
                // considered, so they never add a marker.
                if (entry.Level > _index.Levels.Count) continue;

                // The marker is the uppercased first character of the path, and anything outside A
                // to Z groups under '#'. For example "apple" gives 'A' and "42nd" gives '#'.
                Char ch = Char.ToUpper(entry.Path[0]);
                if (ch < 'A'
                    ||
                    ch > 'Z') ch = '#';
                if (s != ch)
                {
                    s = ch;
                    _index.AddMarker(s);
                }
                _index.AddItem(_index.Levels[entry.Level - 1], entry.Caption, entry.Targets);
            }
        }

        /// <summary>
        /// Recursively mirrors the report's bookmark subtree under the given PDF bookmark in
        /// depth-first order, copying each level's Opened flag; every destination page must already
        /// have its AbsoluteIndex set.
        /// </summary>
        private void BuildPDFBookmarks(BookmarkCollection content, Infragistics.Documents.Reports.PDF.IBookmark pdfBookmark)
        {
            foreach (Bookmarks.Bookmark bookmark in content)
            {
                Projection.Destination dest = bookmark.Text.GetDestination();
                Infragistics.Documents.Reports.PDF.IBookmark pdfBookmark1 =
                    pdfBookmark.AddBookmark(
                        dest.Page.AbsoluteIndex, dest.X, dest.Y,
                        bookmark.GetTitle(), bookmark.Level.Opened);
                BuildPDFBookmarks(bookmark.Content, pdfBookmark1);
            }
        }

        /// <summary>
        /// Produces a flat list with one TOC item per heading, in heading order, styled by the
        /// level's entry in Levels; headings deeper than the TOC levels are left out.
        /// </summary>
        private void BuildTOC(HeadingCollection headings)
        {
            foreach (Heading heading in headings)
            {
                if (heading.Level > _toc.Levels.Count) continue;
                _toc.AddItem(_toc.Levels[heading.Level - 1], heading.Text);
            }
        }
        /// <summary>
        /// Same depth-first mirroring as BuildPDFBookmarks, but XPS bookmarks take no opened flag.
        /// </summary>
        private void BuildXPSBookmarks(BookmarkCollection content, Infragistics.Documents.Reports.XPS.IBookmark xpsBookmark)
        {
            foreach (Bookmarks.Bookmark bookmark in content)
            {
                Projection.Destination dest = bookmark.Text.GetDestination();
                Infragistics.Documents.Reports.XPS.IBookmark xpsBookmark1 =
                    xpsBookmark.AddBookmark(
                        dest.Page.AbsoluteIndex, dest.X, dest.Y,
                        bookmark.GetTitle());
                BuildXPSBookmarks(bookmark.Content, xpsBookmark1);
            }
        }
        #endregion
    }

    /// <summary>
    /// Event data related to progress changes
    /// </summary>
    public class PublishProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Total is a whole number while Current is a double, so progress can be reported in
        /// fractions of a step.
        /// </summary>
        private readonly int _total;
        private readonly double _current;

        /// <summary>
        /// Initializes a new <see cref="PublishProgressEventArgs"/> instance with the specified values
        /// </summary>
        /// <param name="current">Current state</param>
        /// <param name="total">The total</param>
        public PublishProgressEventArgs(double current, int total)
        {
            _current = current;
            _total = total;
        }


        /// <summary>
        /// Gets the total progress. (The state is complete when The <see cref="Current"/> is equal to <see cref="Total"/>
        /// </summary>
        public int Total
        {
            get { return _total; }
        }

        /// <summary>
        /// Gets the current state
        /// </summary>
        public double Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Gets flag whether the current state is finished
        /// </summary>
        public bool IsFinished
        {
            // The comparison allows a tolerance of 0.001 because Current is a double; for example
            // Total 10 and Current 9.9995 already count as finished.
            get { return Math.Abs(Total - Current) < 0.001; }
        }

        /// <summary>
        /// Gets the percentage done
        /// </summary>
        public double Percentage
        {
            // Returns a fraction between 0 and 1 rather than a value times 100: Current 5 of Total
            // 20 gives 0.25. With Total 0, double division yields infinity or NaN instead of
            // throwing.
            get { return ((double)Current) / Total; }
        }
    }
}
