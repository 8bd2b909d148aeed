/*
 * Declares the contract of a report processor: events that announce when processing starts and
 * ends, when a cancellation or a repagination ends, and when each page becomes available, plus
 * methods that start, cancel and query processing. Most queries return nothing and deliver their
 * result through an IAsyncReportProcessorAction callback typed to that result, such as a page, a
 * page count or a bool. HasEndedProcessing has both a callback form and a synchronous bool form.
 * ReportProcessorEventArgs carries the exception, if any, for the four events that use it.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Infragistics.Reports.Client;

    /// <summary>
    /// Processes a report definition into pages and hands them out: the engine as the viewer and the exporters use it.
    /// </summary>
    public interface IReportProcessor
    {
        event EventHandler<ReportProcessorEventArgs> ProcessReportStarted;

        event EventHandler<ReportProcessorEventArgs> ProcessReportCompleted;

        event EventHandler<ReportProcessorEventArgs> CancelProcessingCompleted;

        event EventHandler<ReportProcessorEventArgs> RepaginationCompleted;

        event EventHandler<PageAvailableEventArgs> PageAvailable;

        Report ReportDefinition { get; }

        Assembly ReportAssembly { get; }

        /// <summary>
        /// Same call as the overload below, minus the callback that receives an int result.
        /// </summary>
        void ProcessReport(IDictionary<string, string> parameters, PageSettingsData pageSettingsData);

        void ProcessReport(IDictionary<string, string> parameters, PageSettingsData pageSettingsData, IAsyncReportProcessorAction<int> callback);

        void CancelProcessing(bool cleanReportResources, IAsyncReportProcessorAction<bool> callback);

        /// <summary>
        /// Callback form of the bool overload below; both ask whether processing has ended.
        /// </summary>
        void HasEndedProcessing(IAsyncReportProcessorAction<bool> callback);

        bool HasEndedProcessing();

        bool HasEndedRepaginating();

        void HasEndedCancelProcessing(IAsyncReportProcessorAction<bool> callback);

        void GetPage(int pageNumber, IAsyncReportProcessorAction<Instance.Page> callback);

        void GetPageRange(string range, IAsyncReportProcessorAction<IEnumerable<Instance.Page>> callback);

        void GetFragments(IAsyncReportProcessorAction<IEnumerable<Instance.Fragment>> callback);

        void PageCount(IAsyncReportProcessorAction<int> callback);

        void Repaginate(PageSettingsData pageSettingsData, IAsyncReportProcessorAction<int> callback);

        void GetParametersValues(IDictionary<string, string> parameters, IAsyncReportProcessorAction<IEnumerable<Parameter>> callback);

        void CloseProcessor();
    }

    /// <summary>
    /// Tells that a processing step of the report processor started or ended, with the error that ended it.
    /// </summary>
    public class ReportProcessorEventArgs : EventArgs
    {
        /// <summary>
        /// Error can be set only here because its setter is private, so handlers read the value
        /// that the event was raised with.
        /// </summary>
        public ReportProcessorEventArgs(Exception error)
        {
            this.Error = error;
        }

        public Exception Error { get; private set; }
    }
}
