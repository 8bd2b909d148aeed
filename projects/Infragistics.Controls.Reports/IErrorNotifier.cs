/*
 * Declares an internal contract that takes an exception and returns a bool telling whether an
 * error occurred.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Reports.Client;
using Infragistics.Reports.Server;

namespace Infragistics.Controls.Reports
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is the type that combines exporter functionality so its coupling is high.")]
    internal interface IErrorNotifier
    {
        bool CheckIfErrorOccurred(Exception ex);
        /// <summary>
        /// Overload that adds a stopProcessing flag; what the flag changes is up to the
        /// implementer.
        /// </summary>
        bool CheckIfErrorOccurred(Exception ex, bool stopProcessing);
    }
}
