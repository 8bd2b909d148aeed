
/*
 * Declares XPS info settings, which consist only of the creator kind.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.XPS
{
	public interface IXpsInfo
	{
		CreatorType CreatorType { get; set; }
	}
}
