namespace Infragistics.Prototypes.Services.Export
{
    using System;
    using Infragistics.Prototypes.Extensions.Events;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Services.Events;

    /// <summary>
    /// Represents a pdf document generation progress
    /// </summary>
    public class PdfDocumentGenerationProgress
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Project _project;
        private readonly string _folder;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDocumentGenerationProgress"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="project">The project.</param>
        /// <param name="folder">The folder.</param>
        public PdfDocumentGenerationProgress(IEventAggregator eventAggregator, Project project, string folder)
        {
            this._eventAggregator = eventAggregator;
            this._project = project;
            this._folder = folder;
        }

        /// <summary>
        /// Reports the specified progress.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Report(double value)
        {
            // value is a fraction from 0 to 1, published as a whole percentage, e.g. 0.6667
            // becomes 67. Publishing goes through RunOnUi so subscribers run on the UI thread.
            UIElementExtensions.RunOnUi(() => this._eventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(this._project, (int)Math.Round(value * 100), this._folder,
                null)), false);
        }
    }
}
