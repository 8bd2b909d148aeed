/*
 * Walks a ProjectionPageCollection by index for both generic and non-generic enumeration. The
 * index starts at -1, so the first MoveNext lands on page 0 and returns false at once for an empty
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Documents.Reports.Report.Projection
{
    internal class PageEnumerator : IEnumerator<IProjectionPage>
    {
        private ProjectionPageCollection _pages;
        private int _index;

        public PageEnumerator(ProjectionPageCollection pages)
        {
            _pages = pages;
            _index = -1;
        }

        IProjectionPage IEnumerator<IProjectionPage>.Current
        {
            // Reading Current before the first MoveNext, or after MoveNext returned false, indexes
            // outside the list.
            get { return _pages[_index]; }
        }

        public object Current
        {
            get { return _pages[_index]; }
        }

        public void Dispose()
        {
            // Clearing the collection reference means the enumerator must not be used after
            // Dispose.
            _pages = null;
        }

        public bool MoveNext()
        {
            _index++;
            if (_index < _pages.Count)
                return true;
            return false;
        }

        public void Reset()
        {
            _index = -1;
        }
    }
}
