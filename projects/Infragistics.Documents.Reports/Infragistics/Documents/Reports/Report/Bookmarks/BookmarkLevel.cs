/*
 * Per-level bookmark setting holding a single Opened flag, false unless passed to the constructor
 * or set later; Bookmarks.AddLevel creates and lists these.
 */
namespace Infragistics.Documents.Reports.Report.Bookmarks
{
    internal class BookmarkLevel : IBookmarkLevel
    {
        private bool _opened;

        public BookmarkLevel()
        { 

        }

        public BookmarkLevel( bool opened )
        {

            _opened = opened;
        }

        #region IBookmarkLevel Members

        public bool Opened
        {
            get
            {

                return _opened;
            }

            set
            {

                _opened = value;
            }
        }

        #endregion
    }
}
