/*
 * Maps three export stages onto one progress value from 0 to 1 and passes it to
 * PdfDocumentGenerationProgress, which publishes it as a rounded percentage on the UI thread.
 * Model building fills the first third, screenshot loading the second and report publishing the
 * last, and Finish reports 1. AttachToReport must run before publishing so the page count used by
 * the estimate is set, and DetachFromReport removes the same handler.
 */
namespace Infragistics.Prototypes.Services.Export
{
    using System;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Prototypes.Extensions.Events;
    using Infragistics.Prototypes.Model;

    public class PdfProgressReporter
    {
        private readonly PdfDocumentGenerationProgress _exportProgressReport;
        private int _pageCount;

        public PdfProgressReporter(IEventAggregator eventAggregator, Project project, string folder)
        {
            this._exportProgressReport = new PdfDocumentGenerationProgress(eventAggregator, project, folder);
        }

        public void AttachToBuilder(PdfExporterModelBuilder builder)
        {
            // Example: Current 5 of Total 10 gives 0.5 / 3 ≈ 0.167, published as 17.
            builder.Progress += (s, e) => this._exportProgressReport.Report(((double)e.Current / e.Total) / 3);
        }

        public void ReportLoadScreenshot(int current, int count)
        {
            // Example: current 2 of count 4 gives 0.3333 + 0.1667 = 0.5, published as 50.
            this._exportProgressReport.Report(0.3333 + (((double)current / count) / 3));
        }

        public void AttachToReport(Report report, int pageCount)
        {
            this._pageCount = pageCount;
            report.ReportPublishing += this.ReportPublishing;
        }

        public void DetachFromReport(Report report)
        {
            report.ReportPublishing -= this.ReportPublishing;
        }

        /// <summary>
        /// reports progress as 100%
        /// </summary>
        public void Finish()
        {
            this._exportProgressReport.Report(1);
        }

        private void ReportPublishing(object s, PublishProgressEventArgs e)
        {
            int leftToProcess = e.Total - (int)e.Current;

            // NOTE: this is an estimaton from a couple of experiments. We should better instrument andcollect more experimental results
            // to get a better formula, also we shouldn't guess a number of recursive containers in a page (3.5)

            double innerEstimationCountdown = this._pageCount * 3.5;
            // Nothing is reported until the remaining count falls inside pageCount * 3.5. Example:
            // 4 pages give a window of 14, and 7 left gives progress 0.5 and 0.666 + 0.1667 ≈
            // 0.833, published as 83.
            if (leftToProcess <= innerEstimationCountdown)
            {
                double progress = (double)(innerEstimationCountdown - leftToProcess) / innerEstimationCountdown;
                this._exportProgressReport.Report(0.666 + (progress / 3));
            }
        }
    }
}
