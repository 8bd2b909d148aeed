/*
 * Turns a horizontal line definition into a positioned line instance for one processing pass. The
 * engine creates the processor through LineProcessorFactory and calls ProcessItem with the
 * rectangle it has been given. The result sits at that rectangle's top-left corner. It is as wide
 * as the definition asks, or as the rectangle when the definition width is NaN, and as tall as the
 * line thickness. The host resolves bindings only after this geometry is set, and any failure
 * other than an InternalEngineException is rethrown as an InternalProcessorException.
 */
using System;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine.Controls
{
    /// <summary>
    /// Represents the processor of an <see cref="Infragistics.Reports.ReportItem"/> declared in the processing controls library.
    /// </summary>
    internal class HorizontalLineProcessor : IReportItemProcessor
    {
        #region Members

        /// <summary>
        /// Only Cancel uses this; it forwards to the control model's shared cancellation status,
        /// which ProcessItem itself does not read.
        /// </summary>
        private readonly IControlModelManager _controlModel;
        private readonly HorizontalLine _horizontalLineDefinition;
        private readonly IReportItemProcessorHost _processorHost;

        #endregion

        #region Constructors

        public HorizontalLineProcessor(HorizontalLine horizontalLineDefinition, IReportItemProcessorHost processorHost, IControlModelManager controlModel)
        {
            DataContract.NotNull(processorHost, "reportItemProcessorHost");
            DataContract.NotNull(controlModel, "controlModel");
            _horizontalLineDefinition = horizontalLineDefinition;
            _processorHost = processorHost;
            _controlModel = controlModel;
            ProcessingStatus = ProcessingStatus.NotStarted;
        }
        
        #endregion
        
        #region IReportItemProcessor implementation

        /// <summary>
        /// Gets the processing status of the control.
        /// </summary>
        public ProcessingStatus ProcessingStatus { get; private set; }

        public Instance.ReportItem ProcessItem(Rectangle boundaries)
        {
            DataContract.NotNull(boundaries, "boundaries");
            try
            {
                // Only a NaN width falls back to the boundary; a zero width is kept. For example,
                // NaN with a 300 px boundary gives 300, while any defined width is converted to
                // pixels regardless of the boundary.
                var width = double.IsNaN(_horizontalLineDefinition.Width.Value) ? boundaries.Width : _horizontalLineDefinition.Width.InPixels;

                var lineThickness = _horizontalLineDefinition.LineThickness.InPixels;
                
                var lineInstance = new Instance.HorizontalLine(_horizontalLineDefinition);
                lineInstance.PositionXInPx = boundaries.Left;
                lineInstance.PositionYInPx = boundaries.Top;
                lineInstance.WidthInPx = width;
                lineInstance.HeightInPx = lineThickness;
                lineInstance.ClipW = width;
                lineInstance.ClipH = lineThickness;

                // Binding resolution runs after position and size are assigned, and the status
                // becomes Completed only if it returns without throwing.
                _processorHost.ResolveBindings(lineInstance);

                ProcessingStatus = ProcessingStatus.Completed;

                return lineInstance;
            }
            catch (InternalEngineException)
            {
                // Engine exceptions are rethrown unchanged, so the general handler below does not
                // wrap them a second time.
                throw;
            }
            catch (Exception ex)
            {
                var processorError = new ReportItemProcessorEngineError(ReportItemDefinition, ErrorSeverity.Unrecoverable);
                throw new InternalProcessorException(processorError.Message, ex);
            }
        }

        public ReportItem ReportItemDefinition
        {
            get { return _horizontalLineDefinition; }
        }

        /// <summary>
        /// Cancels the processing.
        /// </summary>
        public void Cancel()
        {
            _controlModel.CancelationStatus.Cancel();
        }

        #endregion

        /// <summary>
        /// Line processor factory.
        /// </summary>
        [ControlProcessorFactory(typeof(HorizontalLine))]
        internal static IReportItemProcessor LineProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
        {
            // An item of any type other than HorizontalLine raises InvalidCastException at this
            // cast.
            return new HorizontalLineProcessor((HorizontalLine)item, host, controlModel);
        }
    }
}
