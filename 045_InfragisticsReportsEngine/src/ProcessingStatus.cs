namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Where a report item processor stands in its work.
    /// </summary>
    internal enum ProcessingStatus
    {
        NotStarted,
        Created,
        NotProcessed,
        Processed,
        ProcessedSplitted,
        ProcessedCompleted,
        Suspended,
        Completed,
        StartNewFragment,
        Finished
    }
}
