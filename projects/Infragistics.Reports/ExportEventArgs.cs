namespace Infragistics.Reports
{
    using System;
    using System.IO;

    /// <summary>
    /// Data of the event raised when a report export has written its stream.
    /// </summary>
    public class ExportCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the stream the report was exported to.
        /// </summary>
        public Stream Stream { get; set; }
    }

    /// <summary>
    /// Data of the event raised when a report export stops before its end.
    /// </summary>
    public class ExportCanceledEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the error that stopped the export; null when it was canceled.
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// Gets or sets the stream the export was writing to.
        /// </summary>
        public Stream Stream { get; set; }
    }
}
