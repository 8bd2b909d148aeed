/*
 * Holds the creator-type setting for XPS output. It starts as CreatorType.Author and can be
 * changed through its property. XpsPreferences creates one as its Info object.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.XPS
{
    internal class XpsInfo : IXpsInfo
    {
        #region Member Variables

        CreatorType _creatorType;

        #endregion Member Variables

        #region Construction

        public XpsInfo()
        {
            _creatorType = CreatorType.Author;
        }

        #endregion Construction

        #region Methods

        #region Properties

        #region CreatorType

        public CreatorType CreatorType
        {
            get { return _creatorType; }
            set { _creatorType = value; }
        }

        #endregion CreatorType

        #endregion Properties

        #endregion Methods
    }
}
