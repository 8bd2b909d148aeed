using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.QuickList
{
    #region QuickListItemCollection

    /// <summary>
    /// Plain list of the items in a quick list, in layout order. The index of an item here is the
    /// index it is given on each measure pass.
    /// </summary>
    internal class QuickListItemCollection : List<QuickListItem>
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickListItemCollection"/> class.
        /// </summary>
        public QuickListItemCollection() 
        {
        }
        #endregion Constructors
    }
    #endregion QuickListItemCollection
}
