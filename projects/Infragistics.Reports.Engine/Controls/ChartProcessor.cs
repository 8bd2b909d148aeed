/*
 * Turns a chart definition into a positioned chart instance for the report engine. ProcessItem
 * places the instance at the given bounds and lets the host resolve bindings. It then copies each
 * definition series together with the host's data source id. The attribute ties the type to the
 * requirements and loader that later fill those series with data, and the static factory is how
 * the engine builds the processor for chart definitions.
 */
using System;
using System.Linq;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine.Controls
{
	[RequireDataStore( typeof( ChartDataStoreRequirements ), typeof( ChartDataStoreLoader ) )]
	internal class ChartProcessor : IReportItemProcessor
	{
		private readonly IControlModelManager _controlModel;
		private readonly Infragistics.Reports.Chart _chartDefinition;
		private readonly IReportItemProcessorHost _processorHost;

		public ChartProcessor( Infragistics.Reports.Chart chartDefinition,
		                       IReportItemProcessorHost processorHost,
		                       IControlModelManager controlModel )
		{
			DataContract.NotNull( chartDefinition, "chartDefinition" );
			DataContract.NotNull( processorHost, "reportItemProcessorHost" );
			DataContract.NotNull( controlModel, "controlModel" );

			_controlModel = controlModel;
			_chartDefinition = chartDefinition;
			_processorHost = processorHost;

			ProcessingStatus = ProcessingStatus.Created;
		}

		public Infragistics.Reports.ReportItem ReportItemDefinition
		{
			get
			{
				return _chartDefinition;
			}
		}

		public ProcessingStatus ProcessingStatus
		{
			get;
			private set;
		}

		[ControlProcessorFactory( typeof( Infragistics.Reports.Chart ) )]
		internal static IReportItemProcessor ChartProcessorFactory(Infragistics.Reports.ReportItem item,
			IReportItemProcessorHost host, IControlModelManager controlModel)
		{
			// The cast throws InvalidCastException if the item is not a chart definition.
			return new ChartProcessor((Infragistics.Reports.Chart)item, host, controlModel);
		}

		public Infragistics.Reports.Instance.ReportItem ProcessItem( Rectangle boundaries )
		{
			DataContract.NotNull( boundaries, "boundaries" );

			try
			{
				Instance.Chart resultChart = new Instance.Chart(_chartDefinition);
				resultChart.PositionXInPx = boundaries.Left;
				resultChart.PositionYInPx = boundaries.Top;
				resultChart.WidthInPx = _chartDefinition.Width.InPixels;
				resultChart.HeightInPx = _chartDefinition.Height.InPixels;
				// The clip size is set to the full defined size rather than to the size of the
				// bounds.
				resultChart.ClipW = _chartDefinition.Width.InPixels;
				resultChart.ClipH = _chartDefinition.Height.InPixels;

				var chart = resultChart;
				_processorHost.ResolveBindings( chart );

				// Select is lazy, so the host is asked for each series' data source id only as the
				// loop below adds that series; DataMapping starts empty.
				var supportedSeries = _chartDefinition.ChartSeries
				                                      .Select( series => new ChartSeries( series )
				                                                         {
				                                                         	DataMapping = string.Empty,
				                                                         	ReportDataSourceId = _processorHost.GetReportDataSourceId( series )
				                                                         } );
				foreach ( var item in supportedSeries )
				{
					chart.ChartSeries.Add( item );
				}


				ProcessingStatus = ProcessingStatus.Processed;

				return chart;
			}
			catch ( InternalEngineException )
			{
				throw;
			}
			catch ( Exception e )
			{
				throw new InternalProcessorException( SR.ChartProcessingErrorMsg, e );
			}
		}

		/// <summary>
		/// Cancels through the shared control model status, not through processor state.
		/// </summary>
		public void Cancel()
		{
			_controlModel.CancelationStatus.Cancel();
		}
	}
}
