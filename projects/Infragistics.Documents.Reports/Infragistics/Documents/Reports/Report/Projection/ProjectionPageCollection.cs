/*
 * A list of pages that is also exposed through IProjectionPageCollection. The interface indexer
 * returns the same pages, and both GetEnumerator methods return a PageEnumerator over this list.
 */
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Projection
{
    internal class ProjectionPageCollection : List<ProjectionPage>, IProjectionPageCollection
    {
        IProjectionPage IProjectionPageCollection.this[int index]
        {
            get { return this[index]; }
        }

        IEnumerator<IProjectionPage> IEnumerable<IProjectionPage>.GetEnumerator()
        {
            return new PageEnumerator(this);
        }

        public IEnumerator GetEnumerator()
        {
            return new PageEnumerator(this);
        }
    }
}
