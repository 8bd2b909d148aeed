/*
 * A named list of Resource objects; it adds no behavior to List<Resource>.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report
{
    internal class ResourceCollection : List<Resource>
    {
        #region ResourceCollection

        public ResourceCollection()
        {
        }

        #endregion //ResourceCollection
    }
}
