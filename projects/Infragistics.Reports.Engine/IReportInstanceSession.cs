namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// The report session: whether processing has finished, and its cancellation and cleanup.
    /// </summary>
    internal interface IReportInstanceSession : IEngineService
    {
        string SessionId { get; }

        bool ProcessingFinished { get; set; }

        void Cancel();

        bool Cleanup();
    }
}
