/*
 * Read-only text about version, support and bug reporting.
 */
namespace Infragistics.Prototypes.Services 
{
    public interface IEnvironmentInfoServices 
	{
		string VersionInfo { get; }
		string SupportInfo { get; }
		string BugReportInfo { get; }
		string BugReportEmail { get; }
	}
}
