/*
 * List of IObject items; adds only a parameterless constructor.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.PDF
{
    internal class ObjectCollection : List<IObject>
    {
        public ObjectCollection()
        {
        }
    }
}
