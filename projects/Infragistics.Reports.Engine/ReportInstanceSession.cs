/*
 * Exposes the current report session: its id, a processing-finished state kept as the "FINISHED"
 * flag in report storage, cancellation, and teardown. Cleanup releases storage only after
 * processing has finished. Dispose releases storage and any disposable external data sources
 * unconditionally, and only once.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System;

namespace Infragistics.Reports.Engine
{
	public class SessionExpiredException : InternalEngineException
	{
		public SessionExpiredException() { }
		public SessionExpiredException(string message) : base(message) { }
		public SessionExpiredException(string message, Exception exception) : base(message, exception) { }
	}

	[Export(typeof(IEngineService))]
	[ExportMetadata("ServiceType", typeof(IReportInstanceSession))]
	internal class ReportInstanceSession : ServiceModelFacade<IReportInstanceSession>, IReportInstanceSession, IDisposable
	{
		[ImportingConstructor]
		public ReportInstanceSession(IServiceModelManager serviceModel) : base(serviceModel) { }

		public string SessionId { get { return (Configuration.SessionId); } }

		public bool ProcessingFinished
		{
			get { return ReportStorage.IsTurnedOn("FINISHED"); }
			// Setting false does nothing, so once the flag is on it stays on until the storage
			// clears its flags.
			set
			{
				if (value)
				{
					ReportStorage.TurnOn("FINISHED");
				}
			}
		}

		public void Cancel()
		{
			CancelationStatus.Cancel();
		}

		public bool Cleanup()
		{
			// Cleanup runs only after processing has finished; the return value tells the caller
			// whether it ran.
			var cleanup = ProcessingFinished && ReportStorage != null;
			if (cleanup)
			{
				// The "CANCELED" flag is turned on before the storage is disposed.
				ReportStorage.TurnOn("CANCELED");
				ReportStorage.Dispose();
			}
			return cleanup;
		}

		#region Disposable support
		private bool _disposed;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The flag turns repeated Dispose calls into no-ops.
			if (_disposed) return;

			if (disposing)
			{
				if (ReportStorage != null)
				{
					ReportStorage.Dispose();
				}
				if (Configuration.ExternalDataSources != null)
				{
					foreach (var disposable in Configuration.ExternalDataSources.OfType<IDisposable>())
					{
						disposable.Dispose();
					}
				}
			}
			_disposed = true;
		}
		#endregion
	}
}
