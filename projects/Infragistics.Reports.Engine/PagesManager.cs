/*
 * Stores the session's pages in the report storage under the PAGES module, one PAGE entry per page
 * number, and keeps the highest number added in a COUNT entry. AddNewPage writes a page and raises
 * the count. GetPage and GetPageRange read pages back by number. ClearAll empties slots 1 through
 * the count and then sets it to zero.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Keeps the pages of the session in the report storage, by number.
    /// </summary>
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IPagesManager))]
    internal class PagesManager : ServiceModelFacade<IPagesManager>, IPagesManager
    {
        private const string ModuleName = "PAGES";
        private const string PageEntry = "PAGE";
        private const string CountEntry = "COUNT";

        [ImportingConstructor]
        public PagesManager(IServiceModelManager serviceModel)
            : base(serviceModel)
        {
        }

        /// <summary>
        /// Read from and written to the storage on every access, so everything using the same
        /// storage sees one value.
        /// </summary>
        public int TotalPages
        {
            get { return this.ReportStorage.Restore<int>(ModuleName, CountEntry); }
            set { this.ReportStorage.Save(ModuleName, CountEntry, value); }
        }

        public void AddNewPage(Page page)
        {
            this.ReportStorage.Save(ModuleName, PageEntry, page.PageNumber, page);
            // The count only ever rises here: adding page 3 and then page 1 leaves TotalPages at
            // 3.
            if (page.PageNumber > this.TotalPages)
            {
                this.TotalPages = page.PageNumber;
            }
        }

        public Page GetPage(int pageNumber)
        {
            return this.ReportStorage.Restore<Page>(ModuleName, PageEntry, pageNumber);
        }

        public IEnumerable<Page> GetPageRange(int from, int to)
        {
            // From 2 to 4 gives Range(2, 3), which is pages 2, 3 and 4, and each page is restored
            // only as the result is enumerated. A to below from - 1 makes the count negative, and
            // Range throws ArgumentOutOfRangeException.
            return Enumerable.Range(from, to - from + 1).Select(this.GetPage);
        }

        public void ClearAll()
        {
            // The count is read once, before the loop, and the loop clears the numbers 1 through
            // that value.
            var total = this.TotalPages;
            for (var i = 1; i <= total; i++)
            {
                // Writing null into a numbered slot is how a page is removed.
                this.ReportStorage.Save<Page>(ModuleName, PageEntry, i, null);
            }

            this.TotalPages = 0;
        }
    }
}
