/*
 * Base class for output documents that sends each renderable element to a renderer taken from the
 * item factory. Initialize has to run before rendering, because it stores the factory, fonts and
 * event notifier that the other members read. BeginRender takes a successful result that is
 * flagged for adding and hands it to the subclass's AddToRenderedItems and then to
 * PlaceRenderedElement. EndRender only calls the renderer. Any exception raised during rendering
 * is wrapped in an InternalEngineException and rethrown, and subclasses write the finished output
 * in Export.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    using Infragistics.Reports.Controls;
    using Infragistics.Reports.Logging;
    using Infragistics.Reports.Instance;

    internal abstract class Document : IDocument
    {
        #region Fields

            #region Private

                /// <summary>
                /// Starts as an empty dictionary, and the setter replaces null with an empty one,
                /// so this property never returns null.
                /// </summary>
                private IDictionary<string, string> _exportPreferences = new Dictionary<string, string>();

            #endregion // Private

        #endregion // Fields

        #region Constructors

            protected Document()
            { }

        #endregion // Constructors

        #region Properties

            public IDictionary<string, string> ExportPreferences
            {
                get
                {
                    return this._exportPreferences;
                }

                set
                {
                    this._exportPreferences = value ?? new Dictionary<string, string>(0);
                }
            }

            internal ILogger Log { get; set; }

            protected IReportExporterEventsNotifier ExporterEventsNotifier { get; set; }

            internal IEnumerable<EmbeddedFont> EmbeddedFonts { get; private set; }

            internal IReportItemRendererFactory ItemFactory { get; set; }

        #endregion // Properties

        #region Methods

            #region Public

        /// <summary>
        /// Handles the rendering of an instance element
        /// </summary>
        /// <param name="element">A report instance element to be rendered</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Export must be able to continue despite individual render failures")]
        public virtual RenderResult BeginRender(IRenderableElement element)
        {
            try
            {
                // If the factory has no renderer for the element, the result is RenderFailed
                // rather than an exception.
                IReportItemRenderer renderer = this.ItemFactory.GetRenderer(element);
                RenderResult result = renderer != null
                                          ? renderer.BeginRender(this, element)
                                          : RenderResult.RenderFailed;

                if (result.IsSuccessful &&
                    result.AddToRendered)
                {
                    // The as cast gives null for an element that is not a ReportItem, and that
                    // null is passed to both subclass calls; the item is added before it is
                    // placed.
                    ReportItem reportItem = element as ReportItem;
                    this.AddToRenderedItems(reportItem, result.ObjectToAdd);
                    this.PlaceRenderedElement(reportItem, result.ObjectToAdd);
                }

                return result;
            }
            catch (Exception e)
            {
                // Every exception is wrapped, including one thrown by the subclass calls above, so
                // callers receive an InternalEngineException with the original exception as its
                // inner one.
                throw GetExporterError(e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Export must be able to continue despite individual render failures")]
        public virtual RenderResult EndRender(IRenderableElement element)
        {
            try
            {
                // Unlike BeginRender, the end result is never added or placed.
                IReportItemRenderer renderer = this.ItemFactory.GetRenderer(element);
                RenderResult result = renderer != null
                                          ? renderer.EndRender(this, element)
                                          : RenderResult.RenderFailed;

                return result;
            }
            catch (Exception e)
            {
                throw GetExporterError(e);
            }
        }

        public virtual void Initialize(IBitmapRenderingService bitmapRenderingService, string platform, IReportItemRendererFactory itemRendererFactory, Report report, IEnumerable<EmbeddedFont> embeddedFonts, IReportExporterEventsNotifier exporterEventsNotifier)
        {
            // This base does not keep the bitmap service, platform or report; an override that
            // needs them must store them itself.
            this.ItemFactory = itemRendererFactory;
            this.EmbeddedFonts = embeddedFonts;
            this.ExporterEventsNotifier = exporterEventsNotifier;
        }

        public abstract void Export(Stream targetStream);

        #endregion // Public

        #region Internal

        internal abstract void PlaceRenderedElement(ReportItem item, object element);

        internal abstract void AddToRenderedItems(ReportItem item, object rendered);

        #endregion // Internal

        #region Private

        /// <summary>
        /// Builds the exception from the shared exporter message and attaches the cause as an
        /// Error-severity ExporterEngineError.
        /// </summary>
        private static InternalEngineException GetExporterError(Exception ex)
        {
            InternalEngineException exporterException = new InternalEngineException(SR.ExporterErrorMsg, ex);
            exporterException.AddError(new ExporterEngineError(ex, ErrorSeverity.Error));
            return exporterException;
        }

            #endregion // Private

        #endregion // Methods
    }
}
