/*
 * Keeps the cancel flag in memory, starting false, reachable only through ICancelationProvider.
 */
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine
{
	internal class LocalCancelationProvider : ICancelationProvider
	{
		
		#region ICancelationProvider Members

		bool ICancelationProvider.Canceled { get; set; }

		#endregion
	}
}
