/*
 * Two action kinds, Goto and URI; Goto is the zero default.
 */
namespace Infragistics.Documents.Reports.XPS
{
	public enum ActionType
	{
		Goto,
		URI,
	}
}
