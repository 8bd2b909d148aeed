namespace Infragistics.Reports.Engine
{
    using System;
    using System.Reflection;

    using Infragistics.Reports.Controls;

    /// <summary>
    ///   The loader abstraction interface.
    ///   This interface defines the different 
    ///   functionalities that different report models 
    ///   should implement for loading report within the engine.
    /// </summary>
    internal interface IReportLoader
    {
        /// <summary>
        /// Handles the download to the RSD container completion notification when Load Asynchronously is called.
        /// </summary>
        event EventHandler<ReportDownloadCompletedEventArgs> DownloadCompleted;

        /// <summary>
        /// Asynchronously Loads the report using the Report URI. After the Report is completely loaded into the client DownloadCompleted event will be fired. 
        /// </summary>
        void LoadReportAsync();

        /// <summary>
        ///  Synchronously Loads the report using the Report URI. 
        /// </summary>
        Report LoadReport();

        /// <summary>
        ///  Synchronously Loads the Assembly from the Resource URI. 
        /// </summary>
        Assembly LoadAssemblyFromUri();
    }
}
