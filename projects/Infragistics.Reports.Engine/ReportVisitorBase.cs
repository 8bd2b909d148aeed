/*
 * Base for exporters that walk finished report pages into a document. Each item visit brackets the
 * item with BeginRender and EndRender on the document, and subclasses override the virtual ones to
 * add output. VisitReport asks the processor for pages 1 through TotalPages and walks them on the
 * callback. It reports progress per page and blocks the calling thread until the walk signals
 * completion.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Infragistics.Reports.Instance;
using Infragistics.Reports.Logging;

namespace Infragistics.Reports.Engine
{
	internal abstract class ReportVisitorBase : IReportItemVisitorWithTotalPages
	{
		/// <summary>
		/// Set once by the constructor and shared by all visits; the constructor does not check
		/// them for null.
		/// </summary>
		protected readonly IReportExporterEventsNotifier ExporterEventsNotifier;
		protected readonly IReportProcessor ReportProcessor;
		protected readonly IDocument Document;
		
		protected ReportVisitorBase(IReportProcessor reportProcessor, 
			IDocument document, IReportExporterEventsNotifier exporterEventsNotifier)
		{
			ReportProcessor = reportProcessor;
			Document = document;
			ExporterEventsNotifier = exporterEventsNotifier;
		}

		#region IReportItemVisitor Members

		public abstract void VisitEnter();

		public abstract void VisitLeave();

		/// <summary>
		/// Gets or sets the cancelation provider for the report visitor
		/// </summary>
		public ICancelationProvider CancelationProvider
		{
			get;
			set;
		}

		public virtual void VisitEnter(Page page)
		{
			Document.BeginRender( page );
		}

		public virtual void VisitLeave(Page page)
		{
			Document.EndRender( page );
		}

		public virtual void VisitEnter(Instance.Section section)
		{
			Document.BeginRender( section );
		}

		public virtual void VisitLeave(Instance.Section section)
		{
			Document.EndRender( section );
		}

		public virtual void VisitEnter(Instance.Label label)
		{
			Document.BeginRender( label );
		}

		public virtual void VisitLeave(Instance.Label label)
		{
			Document.EndRender( label );
		}

		public virtual void VisitEnter(Instance.Table table)
		{
			Document.BeginRender( table );
		}

		public virtual void VisitLeave(Instance.Table table)
		{
			Document.EndRender( table );
		}

		public virtual void VisitEnter(TableRecord tableRecord)
		{
			Document.BeginRender( tableRecord );
		}

		public virtual void VisitLeave(TableRecord tableRecord)
		{
			Document.EndRender( tableRecord );
		}

		public virtual void VisitEnter(TableRecordField tableRecordField)
		{
			Document.BeginRender( tableRecordField );
		}

		public virtual void VisitLeave(TableRecordField tableRecordField)
		{
			Document.EndRender( tableRecordField );
		}

		public virtual void VisitEnter(Instance.Image image)
		{
			Document.BeginRender( image );
		}

		public virtual void VisitLeave(Instance.Image image)
		{
			Document.EndRender( image );
		}

		public virtual void VisitEnter(Instance.HorizontalLine horizontalLine)
		{
			Document.BeginRender( horizontalLine );
		}

		public virtual void VisitLeave(Instance.HorizontalLine horizontalLine)
		{
			Document.EndRender( horizontalLine );
		}

		#endregion IReportItemVisitor Members

		#region IVisitor<Instance.Chart> Members

		/// <summary>
		/// The chart and fragment visits are not virtual, so subclasses cannot change how these
		/// items are bracketed.
		/// </summary>
		public void VisitEnter( Instance.Chart chart )
		{
			Document.BeginRender( chart );
		}

		public void VisitLeave( Instance.Chart chart )
		{
			Document.EndRender( chart );
		}

		#endregion

		#region IVisitor<Instance.Fragment> Members

		public void VisitEnter( Instance.Fragment fragment )
		{
			Document.BeginRender( fragment );
		}

		public void VisitLeave( Instance.Fragment fragment )
		{
			Document.EndRender( fragment );
		}

		#endregion

		/// <summary>
		/// Must be set before VisitReport, because it fixes both the requested page range and the
		/// progress total.
		/// </summary>
		public int TotalPages { get; set; }

		#region Private methods

		protected virtual void VisitReport(IVisited visited)
		{
			// Exporting only works on a report whose processing has ended; otherwise an engine
			// exception is thrown before anything is requested.
			if ( !ReportProcessor.HasEndedProcessing() )
			{
				throw new InternalEngineException( SR.ScenarioNotImplementedErrorMsg );
			}

			// With TotalPages 5 the range string is "1-5".
			string pageRange = string.Format( CultureInfo.InvariantCulture, "1-{0}", TotalPages );
			// The event lets this thread wait while the processor delivers pages through the
			// callback, possibly on another thread; disposal happens only after WaitOne returns.
			using ( var doneVisiting = new ManualResetEvent( false ) )
			{
				IAsyncReportProcessorAction<IEnumerable<Page>> callback = new AsyncReportProcessorAction<IEnumerable<Page>>()
				                                                          {
				                                                          	Result = ( pages ) => ExportPages( visited, 
				                                                          	                                   doneVisiting, 
				                                                          	                                   pages, 
				                                                          	                                   TotalPages ),
				                                                          	AsyncError = (ex) => { throw ex; }
				                                                          };
				ReportProcessor.GetPageRange( pageRange, callback );
				doneVisiting.WaitOne();
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Runs as the page callback: it visits each page in order, logs it and reports progress,
		/// and finally releases the thread blocked in VisitReport.
		/// </summary>
		private void ExportPages(IVisited visited, ManualResetEvent doneVisiting, IEnumerable<Page> pages, int pageCount )
		{
			if ( pages == null )
			{
				return;
			}

			ILogger logger = LogManager.GetLogger( "Engine", "Export" );

			int elementsProcessed = 0;

			foreach ( var item in pages )
			{
				logger.InfoFormatted( LogSR.ReportVisitorBase_ExportingPage, item );
				visited.Accept( item );

				// Cancellation is checked after the page is visited, so the canceled page is still
				// exported but its progress is not reported.
				if ( CancelationProvider != null )
				{
					if ( CancelationProvider.Canceled )
					{
						break;
					}

					// Progress counts pages, so after the third of five pages this reports (3, 5,
					// false).
					ExporterEventsNotifier.NotifyExportProgress( ++elementsProcessed, pageCount, false );
				}
				else
				{
					ExporterEventsNotifier.NotifyExportProgress( ++elementsProcessed, pageCount, false );
				}
			}

			// Set after the loop, including after a cancel, so that the waiting thread resumes.
			doneVisiting.Set();
		}

		#endregion
	}
}
