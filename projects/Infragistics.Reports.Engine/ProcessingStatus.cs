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
        StartNewFragment,
        Finished,
        Suspended,

        // The names the item processors give the same two states: done, or cut and to be continued on the next step.
        Processed = Finished,
        ProcessedCompleted = Finished,
        Completed = Finished,
        ProcessedSplitted = Suspended
    }
}
