/*
 * Exports a processed report to a stream in a named format. The core Export picks the first
 * document surface whose metadata lists the format and initializes it with a renderer factory over
 * the same MEF container. It then builds the visitor type named in the metadata, walks the report,
 * and writes the document unless the walk was canceled. The callback overload adds completion and
 * error callbacks around this. Progress and warnings reach the callback through this object, which
 * is passed as the notifier to both the document and the visitor.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.IO;
    using System.Linq;
    using Infragistics.Reports.Controls;

    /// <summary>
    /// Exports a processed report: finds the rendering surface exported for the format, and lets its visitor lead it
    /// through the report before the surface writes itself to the stream.
    /// </summary>
    internal class ReportExporter : IReportExporter, IReportExporterEventsNotifier
    {
        private readonly IReportProcessor _reportProcessor;
        /// <summary>
        /// Built once from the catalog and shared with every renderer factory this exporter
        /// creates.
        /// </summary>
        private readonly CompositionContainer _container;
        /// <summary>
        /// Set only by the callback overload and kept afterwards, so later direct calls to Export
        /// report to the last callback.
        /// </summary>
        private IReportExporterEventsNotifier _notifier;
        private ReportVisitorBase _visitor;

        public ReportExporter(IReportProcessor reportProcessor, ComposablePartCatalog exportersCatalog)
        {
            this._reportProcessor = reportProcessor;
            this._container = new CompositionContainer(exportersCatalog);
        }

        public IReportExporter Export(IBitmapRenderingService bitmapRenderingService, Stream targetStream, string renderingFormat, ExportCallback callback, IEnumerable<EmbeddedFont> embeddedFonts, int totalPages)
        {
            // Stored before the export starts, so notifications raised during the walk reach this
            // callback.
            this._notifier = callback;
            try
            {
                this.Export(bitmapRenderingService, targetStream, renderingFormat, embeddedFonts, totalPages);
                // This call runs inside the try, so an exception thrown by the Result callback is
                // also passed to AsyncError or rethrown.
                if (callback.CompletedCallback.Result != null)
                {
                    callback.CompletedCallback.Result(targetStream);
                }
            }
            catch (Exception e)
            {
                if (callback.CompletedCallback.AsyncError == null)
                {
                    // With no AsyncError handler, the exception propagates to the caller with its
                    // stack intact.
                    throw;
                }

                callback.CompletedCallback.AsyncError(e);
            }

            // Returning this lets the caller pass the same object to CancelExport.
            return this;
        }

        public void Export(IBitmapRenderingService bitmapRenderingService, Stream targetStream, string renderingFormat, IEnumerable<EmbeddedFont> embeddedFonts, int totalPages)
        {
            // The format is matched case-insensitively against each surface's Platform list, and
            // when several surfaces match, the first export wins.
            var surface = this._container.GetExports<IDocument, IRenderingSurfaceMetadata>()
                .FirstOrDefault(e => e.Metadata.Platform.Contains(renderingFormat, StringComparer.OrdinalIgnoreCase));
            if (surface == null)
            {
                throw new ExportComponentsException(renderingFormat);
            }

            var document = surface.Value;
            document.Initialize(bitmapRenderingService, renderingFormat, new ReportItemRendererFactory(renderingFormat, this._container), this._reportProcessor.ReportDefinition, embeddedFonts, this);
            // The visitor type comes from the metadata and needs a constructor taking the
            // processor, the document and a notifier, or Activator throws. The cast fails unless
            // the type derives from ReportVisitorBase.
            this._visitor = (ReportVisitorBase)Activator.CreateInstance(surface.Metadata.ReportVisitor, this._reportProcessor, document, this);
            // Each run gets a fresh provider, so a cancel from an earlier run doesn't carry over.
            this._visitor.CancelationProvider = new LocalCancelationProvider();
            this._visitor.TotalPages = totalPages;
            this._visitor.VisitEnter();
            this._visitor.VisitLeave();
            // After a canceled walk, the document never writes to the target stream.
            if (!this._visitor.CancelationProvider.Canceled)
            {
                document.Export(targetStream);
            }
        }

        public void CancelExport(IReportExporter exporter)
        {
            var reportExporter = exporter as ReportExporter;
            // Other implementations are ignored, and so is an exporter that hasn't started an
            // export. Otherwise the flag reaches the visitor of that exporter's latest run.
            if (reportExporter != null && reportExporter._visitor != null)
            {
                reportExporter._visitor.CancelationProvider.Canceled = true;
            }
        }

        public void NotifyExportProgress(int elementsProcessed, int totalElements, bool isSaving)
        {
            // Forwarding is skipped while no callback has been stored.
            if (this._notifier != null)
            {
                this._notifier.NotifyExportProgress(elementsProcessed, totalElements, isSaving);
            }
        }

        public void NotifyExportWarning(Exception warning)
        {
            if (this._notifier != null)
            {
                this._notifier.NotifyExportWarning(warning);
            }
        }
    }
}
