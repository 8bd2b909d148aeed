/*
 * Maps three export phases onto one progress bar, each taking a third. Builder Progress events
 * cover 0 to 1/3, screenshot loading covers about 1/3 to 2/3, and report publishing covers about
 * 2/3 to 1. Every value goes through a PdfDocumentGenerationProgress, and Finish reports 1.
 * AttachToReport sets the page count that the last phase reads, so it has to run before publishing
 * starts; DetachFromReport removes the handler again.
 */
#region Using Directives
using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Extensions.Models;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;

#endregion

namespace Infragistics.Prototypes.Services.Export
{
    #region PdfProgressReporter Class

    public class PdfProgressReporter
    {
        #region Constructors

        public PdfProgressReporter(IEventAggregator eventAggregator, Project project, string folder)
        {
            _exportProgressReport = new PdfDocumentGenerationProgress(eventAggregator, project, folder);
        }

        #endregion Constructors
        
        #region Methods
        
        public void AttachToBuilder(PdfExporterModelBuilder builder)
        {
            // Builder progress fills the first third, e.g. 5 of 10 gives 0.5 / 3 ≈ 0.167.
            builder.Progress += (s, e) => _exportProgressReport.Report((e.Current / (double)e.Total) / 3);
        }

        public void ReportLoadScreenshot(int current, int count)
        {
            // Screenshots fill the second third, e.g. 2 of 4 gives 0.3333 + 0.1667 ≈ 0.5.
            _exportProgressReport.Report(0.3333 + (current / (double)count) / 3);
        }

        public void AttachToReport(Infragistics.Documents.Reports.Report.Report report, int pageCount)
        {
            _pageCount = pageCount;
            report.ReportPublishing += ReportPublishing;
        }

        public void DetachFromReport(Infragistics.Documents.Reports.Report.Report report)
        {
            report.ReportPublishing -= ReportPublishing;
        }

        public void Finish()
        {
            _exportProgressReport.Report(1);
        }

        #endregion Methods


        #region Private Methods

        private void ReportPublishing(object s, PublishProgressEventArgs e)
        {
            var remainingPages = e.Total - (int)e.Current;

            // Only the last _pageCount * 3.5 remaining units are reported; before that, nothing is
            // published. With 10 pages the window is 35: 35 remaining gives 0.666, 14 remaining
            // gives 0.666 + (21 / 35) / 3 = 0.866, and 0 remaining gives about 0.999.
            if (remainingPages <= (_pageCount * 3.5))
            {
                _exportProgressReport.Report(0.666 + (Math.Max(_pageCount * 3.5 - remainingPages, 0) / (_pageCount * 3.5)) / 3);
            }
        }

        #endregion Private Methods

        #region Fields

        private readonly PdfDocumentGenerationProgress _exportProgressReport;
        /// <summary>
        /// Set by AttachToReport and read by ReportPublishing.
        /// </summary>
        private          int                           _pageCount;

        #endregion Fields
    }

    #endregion PdfProgressReporter Class
}
