namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Keeps the pages that the paginator cuts out of the fragments.
    /// </summary>
    internal interface IPagesManager : IEngineService
    {
        int TotalPages { get; set; }

        void AddNewPage(Page page);

        Page GetPage(int pageNumber);

        IEnumerable<Page> GetPageRange(int from, int to);

        void ClearAll();
    }
}
