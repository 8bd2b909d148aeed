/*
 * Bookmark outline settings: an ordered list of levels plus a root node. Each AddLevel call
 * appends a fresh level to the end of Levels and returns it, so a level's index equals its
 * creation order. Root is never created here and stays null until assigned.
 */
namespace Infragistics.Documents.Reports.Report.Bookmarks
{
    internal class Bookmarks : IBookmarks
    {
        private BookmarkLevelCollection _levels;
        private Bookmark _root;

        public Bookmarks()
        {
            _levels = new BookmarkLevelCollection();
        }

        public BookmarkLevelCollection Levels
        {
            get
            {

                return _levels;
            }
        }

        public Bookmark Root
        {
            get
            {

                return _root;
            }

            set
            {

                _root = value;
            }
        }

        #region IBookmarks Members

        public IBookmarkLevel AddLevel()
        {
            BookmarkLevel value = new BookmarkLevel();

            _levels.Add( value );

            return value;
        }

        public IBookmarkLevel AddLevel( bool opened )
        {

            BookmarkLevel value = new BookmarkLevel( opened );

            _levels.Add( value );

            return value;
        }

        #endregion
    }
}
