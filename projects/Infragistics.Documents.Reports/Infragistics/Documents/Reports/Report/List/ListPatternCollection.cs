/*
 * A named list type for ListPattern items; it adds nothing to List<ListPattern> beyond an empty
 * constructor.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.List
{
    internal class ListPatternCollection : List<ListPattern>
    {

        #region ListPatternCollection()

        public ListPatternCollection()
        {
        }

        #endregion //ListPatternCollection

    }
}
