/*
 * Forms an outline tree in which each bookmark has a title, a target in the document and a list of
 * child bookmarks. AddBookmark creates a child that points at a position on one page of the owning
 * document.
 */
using System;


namespace Infragistics.Documents.Reports.XPS
{
    internal class Bookmark : IBookmark
    {
        #region Fields

        private XpsDocument _document;
        private string _title;
        private Target _target;
        private BookmarkCollection _content;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Creates an entry with no title or target and an empty child list.
        /// </summary>
        public Bookmark(XpsDocument document)
        {
            _document = document;
            _content = new BookmarkCollection();
        }

        public Bookmark(XpsDocument document, string title, Target target)
            : this(document)
        {
            _title = title;
            _target = target;
        }

        #endregion // Constructor

        #region Properties

        #region Public

        public BookmarkCollection Content
        {
            get { return _content; }
        }

        public Target Target
        {
            get { return _target; }
        }

        public string Title
        {
            get { return _title; }
        }

        #endregion // Public

        #endregion // Properties

        #region Methods

        #region Public

        /// <summary>
        /// Looks the page up by index in the document's Pages and asks it for the target at x and
        /// y; the new bookmark is added to this bookmark's children and returned, so further levels
        /// can be added under it.
        /// </summary>
        public IBookmark AddBookmark(int pageIndex, float x, float y, string title)
        {
            if (title == null)
                throw new ArgumentNullException("title");

            XpsPage page = _document.Pages[pageIndex];
            Bookmark bookmark = new Bookmark(_document, title, page.GetTarget(x, y));
            _content.Add(bookmark);
            return bookmark;
        }

        #endregion // Public

        #endregion // Methods
    }
}
