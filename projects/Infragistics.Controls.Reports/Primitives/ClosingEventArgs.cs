namespace Infragistics.Controls.Reports.Primitives
{
    using System.ComponentModel;

    /// <summary>
    /// Provides data for the Closing event of an OverflowDialog; setting Cancel keeps the dialog open.
    /// </summary>
    public class ClosingEventArgs : CancelEventArgs
    {
    }
}
