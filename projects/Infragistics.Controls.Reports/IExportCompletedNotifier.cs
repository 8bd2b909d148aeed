using Infragistics.Reports;

// This interface is used to bypass the invalid cast exception when the MEF
// plugins for ExportCompletedEventArgs are loaded. Instead of trying to handle
// an event of this type the export manager calls the methods declared in this interface.
// The plugins implement this interface.

namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// Called directly instead of raising an event, avoiding the invalid cast when plugins load.
    /// </summary>
    internal interface IExportCompletedNotifier
    {
        /// <summary>
        /// Receives the args type from the Infragistics.Reports namespace, not a local one.
        /// </summary>
        void NotifyExportCompleted(Infragistics.Reports.ExportCompletedEventArgs exportCompletedEventArgs);
    }
}
