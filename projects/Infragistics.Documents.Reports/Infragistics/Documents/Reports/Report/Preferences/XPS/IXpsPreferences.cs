
/*
 * Holds the XPS preferences, reached through a read-only Info branch.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.XPS
{
	public interface IXpsPreferences
	{
		IXpsInfo Info { get; }
	}
}
