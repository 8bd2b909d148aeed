using System.Linq;
using Infragistics.Reports.Client;

namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// Represents the client side export state.
    /// </summary>
    internal enum ClientExporterState
    {
        /// <summary>
        /// The exporter is idle.
        /// </summary>
        Idle,
        /// <summary>
        /// The exporter has started export but not necessarily downloaded the report.
        /// </summary>
        Started,
        /// <summary>
        /// The exporter is downloading the report from the server.
        /// </summary>
        Downloading,
        /// <summary>
        /// The exporter has downloaded the report (and potentially processed it) and is currently processing the images.
        /// </summary>
        Processing,
        /// <summary>
        /// The exporter has finished the processing of images and is currently exporting the report.
        /// </summary>
        Exporting,
        /// <summary>
        /// The export is being canceled.
        /// </summary>
        Canceling,
        /// <summary>
        /// The exporter is waiting for the resources that it is using to be cleaned.
        /// </summary>
        Disposing,
    }
}
