/*
 * Adds no members to LogEntryViewModel and differs from it only by type.
 */
namespace Infragistics.Prototypes.DevTools
{
	using Infragistics.UX.Logging;

	public class LogErrorEntryViewModel : LogEntryViewModel
	{
		public LogErrorEntryViewModel()
		{
		}
	}
}
