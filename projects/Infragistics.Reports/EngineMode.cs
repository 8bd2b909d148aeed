namespace Infragistics.Reports
{
    /// <summary>
    /// Where and for what the engine processes a report.
    /// </summary>
    public enum EngineMode
    {
        /// <summary>In the viewer's own process, over the data handed to it.</summary>
        Local,

        /// <summary>For the designer's preview.</summary>
        Preview,

        /// <summary>On a report server, for a remote viewer.</summary>
        ServerProcessing
    }
}
