namespace Infragistics.Reports.Logging
{
    /// <summary>
    /// The levels of the log events, from the least detailed up.
    /// </summary>
    public enum LogLevel
    {
        Off,
        Fatal,
        Error,
        Warn,
        Info,
        Debug,
        Trace
    }
}
