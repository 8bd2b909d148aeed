/*
 * Turns an image definition into a positioned image instance for one layout pass. ProcessItem
 * sizes the instance from the definition's own width and height, falls back to the offered
 * boundaries for a dimension that is NaN or zero, places it at the boundaries' top-left corner,
 * lets the host resolve bindings and then marks the processor Processed. The attributed static
 * factory builds the processor for Image items.
 */
using System;

namespace Infragistics.Reports.Engine.Controls
{
	internal class ImageProcessor : IReportItemProcessor
	{
		#region Members

		private readonly IControlModelManager _controlModel;
		private readonly IReportItemProcessorHost _processorHost;
		private readonly Infragistics.Reports.Image _imageDefinition;

		#endregion

		#region Ctor.

		public ImageProcessor(Infragistics.Reports.Image imageDefinition, IReportItemProcessorHost processorHost, IControlModelManager controlModel)
		{
			_controlModel = controlModel;
			_processorHost = processorHost;
			_imageDefinition = imageDefinition;

			// The status stays NotProcessed until ProcessItem completes, and a call that throws
			// leaves it unchanged.
			ProcessingStatus = ProcessingStatus.NotProcessed;
		}

		#endregion

		#region IReportItemProcessor Members

		public void Cancel()
		{
			// Cancelling acts on the shared control model's cancelation status, so it reaches
			// beyond this processor.
			_controlModel.CancelationStatus.Cancel();
		}

		public ProcessingStatus ProcessingStatus
		{
			get;
			private set;
		}

		public Infragistics.Reports.ReportItem ReportItemDefinition
		{
			get { return _imageDefinition; }
		}

		public Infragistics.Reports.Instance.ReportItem ProcessItem(Rectangle boundaries)
		{
			DataContract.NotNull(boundaries, "boundaries");

			try
			{
				// A NaN or zero width defers to the boundaries: with Width.Value 0 and boundaries
				// 200px wide, the image gets 200px; otherwise the definition's pixel width is used
				// whatever the boundaries allow.
				double width = !double.IsNaN(_imageDefinition.Width.Value) &&
					_imageDefinition.Width.Value != 0 ?
					_imageDefinition.Width.InPixels : boundaries.Width;
				double height = !double.IsNaN(_imageDefinition.Height.Value) &&
				_imageDefinition.Height.Value != 0 ?
				_imageDefinition.Height.InPixels : boundaries.Height;
				var imageInstance = new Infragistics.Reports.Instance.Image(_imageDefinition);
				imageInstance.PositionXInPx = boundaries.Left;
				imageInstance.PositionYInPx = boundaries.Top;
				imageInstance.WidthInPx = width;
				imageInstance.HeightInPx = height;
				// The clip box equals the chosen size, so drawing is clipped to the image's own
				// box.
				imageInstance.ClipW = width;
				imageInstance.ClipH = height;

				var newImageInstance = imageInstance;
				// Bindings are resolved only after all geometry is set on the instance.
				_processorHost.ResolveBindings(newImageInstance);
				ProcessingStatus = ProcessingStatus.Processed;

				return newImageInstance;
			}
			catch (InternalEngineException)
			{
				// Engine exceptions pass through unchanged so they are not wrapped a second time.
				throw;
			}
			catch (Exception exception)
			{
				// Any other failure is wrapped with this item's error message, keeping the
				// original as the inner exception.
				var engineError = new ReportItemProcessorEngineError(this.ReportItemDefinition);
				throw new InternalProcessorException(engineError.Message, exception);
			}
		}

		#endregion

		#region Controls Factory

		[ControlProcessorFactoryAttribute(typeof(Infragistics.Reports.Image))]
		internal static IReportItemProcessor ImageProcessorFactory(Infragistics.Reports.ReportItem item, IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			return new ImageProcessor((Infragistics.Reports.Image)item, host, controlModel);
		}
		#endregion
	}
}
