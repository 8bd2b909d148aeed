/*
 * Holds the ordered list of output pages. AddPage creates a page of the given size, appends it at
 * the end and returns it so the caller can fill it.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection
{
    internal class Projection 
    {
        private ProjectionPageCollection _pages;

        public Projection()
        {
            _pages = new ProjectionPageCollection();
        }

        public ProjectionPageCollection Pages
        {
            get { return _pages; }
        }

        public ProjectionPage AddPage(float width, float height)
        {
            var page = new ProjectionPage(width, height);
            _pages.Add(page);
            return page;
        }
    }
}
