namespace GPS
{
    /// <summary>
    /// The state of a request; a new request starts Opened.
    /// </summary>
    public enum Status
    {
        Opened,
        OnHold,
        InProgress,
        AwaitingApproval
    }
}
