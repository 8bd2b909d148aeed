/*
 * Pairs an export progress notifier with the callback to run when the export finishes. Progress
 * and warning events are forwarded to the wrapped notifier, which may be null. The completion
 * callback is only stored and exposed here.
 */
#region using
using System;
using System.IO;
#endregion using

namespace Infragistics.Reports.Engine
{
    internal class ExportCallback : IReportExporterEventsNotifier
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ExportCallback class
        /// </summary>
        /// <param name="notifier">The notifier</param>
        /// <param name="callback">The completion callback</param>
        internal ExportCallback(IReportExporterEventsNotifier notifier,
            IAsyncReportProcessorAction<Stream> callback)
        {
            // The callback is required; a null notifier is allowed and simply silences forwarding.
            DataContract.NotNull(callback, "callback");
            Notifier = notifier;
            CompletedCallback = callback;
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Gets the callback upon completion
        /// </summary>
        internal IAsyncReportProcessorAction<Stream> CompletedCallback
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the export notifier
        /// </summary>
        internal IReportExporterEventsNotifier Notifier
        {
            get;
            private set;
        }
    
        #endregion Properties

        #region IReportExporterEventsNotifier Members

        /// <summary>
        /// Passes the counts through unchanged, e.g. (3, 10, false); with no notifier the event is
        /// dropped.
        /// </summary>
        public void NotifyExportProgress(int elementsProcessed, int totalElements, bool isSaving)
        {
            if (Notifier != null)
            {
                Notifier.NotifyExportProgress(elementsProcessed, totalElements, isSaving);
            }
        }

        /// <summary>
        /// Warnings are forwarded the same way and are never thrown here.
        /// </summary>
        public void NotifyExportWarning(Exception warning)
        {
            if (Notifier != null)
            {
                Notifier.NotifyExportWarning(warning);
            }
        }

        #endregion IReportExporterEventsNotifier Members
    }
}
