namespace Infragistics.Controls.Reports
{
    using System;

    /// <summary>
    /// Provides data for the viewer's error events: the error, whether it stops the viewer and whether a handler dealt with it.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception error)
        {
            this.Error = error;
        }

        public Exception Error { get; private set; }

        public bool IsFatal { get; set; }

        public bool Handled { get; set; }
    }
}
