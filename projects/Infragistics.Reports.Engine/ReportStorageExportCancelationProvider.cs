/*
 * Keeps the export-cancel flag in report storage under one key rather than in memory, so every
 * provider built over the same storage sees one shared state; true turns the key on, false turns
 * it off.
 */
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine
{
	internal class ReportStorageExportCancelationProvider : ICancelationProvider
	{
		internal const string ExportCanceledKey		= "EXPORTCANCELED";
		private readonly IReportStorage _reportStorage;

		internal ReportStorageExportCancelationProvider(IReportStorage reportStorage)
		{
			this._reportStorage = reportStorage;
		}

		#region ICancelationProvider Members

		bool ICancelationProvider.Canceled
		{
			get { return this._reportStorage.IsTurnedOn(ExportCanceledKey); }
			set
			{
				if(value)
				{
					this._reportStorage.TurnOn(ExportCanceledKey);
				}
				else
				{
					this._reportStorage.Turnoff(ExportCanceledKey);
				}
			}
		}

		#endregion
	}
}
