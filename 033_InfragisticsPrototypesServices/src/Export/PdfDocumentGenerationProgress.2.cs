/*
 * Turns a fractional export progress value into a whole percentage and publishes it as an
 * ExportProgressChangedEvent through UIElementExtensions.RunOnUi, tagged with the project and
 * folder given at construction.
 */
using System;
using Infragistics.Extensions.Models;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Services.Export
{
    public class PdfDocumentGenerationProgress
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Project          _project;
        private readonly string           _folder;

        public PdfDocumentGenerationProgress(IEventAggregator eventAggregator, Project project, string folder)
        {
            _eventAggregator = eventAggregator;
            _project         = project;
            _folder          = folder;
        }

        public void Report(double value)
        {
            UIElementExtensions.RunOnUi(() =>
                {
                    // The value is a fraction in which 1 means done; it is scaled by 100 and
                    // rounded, so 0.3333 becomes 33 and 1 becomes 100.
                    _eventAggregator.GetEvent<ExportProgressChangedEvent>()
                                    .Publish(new ExportProgressEventArgs(_project, (int)Math.Round(value * 100.0), _folder, null));
                }, false);
        }
    }
}
