namespace Infragistics.Reports.Instance
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Finishes the items of a page once the page numbers are known: evaluates their post-processing bindings and loads
    /// the data they keep in the report storage.
    /// </summary>
    public interface IPostProcessor
    {
        void PostProcessReportItem(ReportItem reportItem);

        IDictionary<Guid, byte[]> SerializedDataSources { get; }

        bool PostProcessingRequired { get; }
    }
}
