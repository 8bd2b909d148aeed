/*
 * Names the kinds of creator an XPS document can record.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.XPS
{
	public enum CreatorType
	{
		Author,
		Company,
		Creator,
		Manager,
	}
}
