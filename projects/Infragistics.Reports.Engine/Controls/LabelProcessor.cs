/*
 * Turns a label definition into a positioned label instance carrying the definition's text.
 * LabelProcessorFactory creates the processor, and ProcessItem places the instance at the top-left
 * corner of the given boundaries. Each dimension comes from the definition unless that value is
 * NaN or zero, in which case the boundary size is used. The text is copied in before the host
 * resolves bindings. The height set here is the starting point that LabelMeasurer may later
 * increase.
 */
using System;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine.Controls
{
    /// <summary>
    /// Represents the processor of an <see cref="Infragistics.Reports.ReportItem"/> declared in the processing controls library.
    /// </summary>
    internal class LabelProcessor : IReportItemProcessor
    {
        #region Members

        /// <summary>
        /// Only Cancel uses this; it forwards to the control model's shared cancellation status,
        /// which ProcessItem does not check.
        /// </summary>
        private readonly IControlModelManager _controlModel;
        private readonly Label _labelDefinition;
        private readonly IReportItemProcessorHost _processorHost;

        #endregion

        #region Constructors

        public LabelProcessor(Label label, IReportItemProcessorHost processorHost, IControlModelManager controlModel)
        {
            DataContract.NotNull(processorHost, "reportItemProcessorHost");
            DataContract.NotNull(controlModel, "controlModel");
            _labelDefinition = label;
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
                // Example: a definition width of NaN or 0 with a 250 px boundary gives 250. Any
                // other defined width is converted to pixels and may be wider or narrower than the
                // boundary.
                var width = !double.IsNaN(_labelDefinition.Width.Value)
                                && _labelDefinition.Width.Value != 0
                                    ? _labelDefinition.Width.InPixels
                                    : boundaries.Width;
                // Height follows the same rule independently, so a label can take its width from
                // the definition and its height from the boundaries.
                var height = !double.IsNaN(_labelDefinition.Height.Value)
                                 && _labelDefinition.Height.Value != 0
                                     ? _labelDefinition.Height.InPixels
                                     : boundaries.Height;

                var labelInstance = new Instance.Label(_labelDefinition);
                labelInstance.PositionXInPx = boundaries.Left;
                labelInstance.PositionYInPx = boundaries.Top;
                labelInstance.WidthInPx = width;
                labelInstance.HeightInPx = height;
                labelInstance.ClipW = width;
                labelInstance.ClipH = height;

                labelInstance.Text = _labelDefinition.Text;

                // Bindings are resolved after geometry and text are assigned, so they run against
                // a fully populated instance.
                _processorHost.ResolveBindings(labelInstance);

                // If anything above throws, this line is not reached and the status keeps its
                // earlier value.
                ProcessingStatus = ProcessingStatus.Completed;

                return labelInstance;
            }
            catch (InternalEngineException)
            {
                // Engine exceptions pass through untouched, so only other failures get wrapped.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure becomes an unrecoverable error built from the definition and
                // the original exception. Its message is used for the new exception, which keeps
                // the original as its inner exception.
                var processorError = new ReportItemProcessorEngineError(ReportItemDefinition, ex, ErrorSeverity.Unrecoverable);
                throw new InternalProcessorException(processorError.Message, ex);
            }
        }

        public ReportItem ReportItemDefinition
        {
            get { return _labelDefinition; }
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
        /// Label processor factory.
        /// </summary>
        [ControlProcessorFactory(typeof(Label))]
        internal static IReportItemProcessor LabelProcessorFactory(ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
        {
            // An item of any type other than Label raises InvalidCastException at this cast.
            return new LabelProcessor((Label)item, host, controlModel);
        }
    }
}
