/*
 * A view model that exposes the log, the current managed memory in megabytes, and two commands
 * that forward to the dev services. Collecting garbage raises a change for TotalMemory, so bound
 * views read it again.
 */
using System;
using System.Windows.Input;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;

namespace Infragistics.Prototypes.DevTools
{
	public class ToolsViewModel : ViewModelBase
	{
		private readonly DevServices _services;
		private readonly ICommand _clearResourcesCache;
		private readonly DelegateCommand _collectGarbage;

		public ToolsViewModel( DevServices services )
		{
			_services = services;
			Log = new LogViewModel();
			_clearResourcesCache = new DelegateCommand(DoClearResourcesCache);
			_collectGarbage = new DelegateCommand( DoCollectGarbage );
		}

		public ICommand ClearResourcesCache
		{
			get { return _clearResourcesCache; }
		}

		public LogViewModel Log { get; set; }

		public double TotalMemory
		{
			// The byte count is divided by 1,000,000, so 52,400,000 bytes shows as 52.4. Passing
			// false means no collection is forced before reading.
			get { return GC.GetTotalMemory(false) / 1000000.0; }
		}

		public DelegateCommand CollectGarbage
		{
			get { return _collectGarbage; }
		}

		private void DoClearResourcesCache()
		{
			_services.ClearResourcesCache();
		}

		private void DoCollectGarbage()
		{
			_services.CollectGarbage();
			RaisePropertyChanged( "TotalMemory" );
		}
	}
}
