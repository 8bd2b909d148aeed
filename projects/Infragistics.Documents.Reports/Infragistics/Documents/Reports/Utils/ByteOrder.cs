/*
 * Four byte-order choices; HighFirst is listed first and so is the zero default.
 */
namespace Infragistics.Documents.Reports.Utils
{
	public enum ByteOrder
	{
		HighFirst,
		HighOnly,
		LowFirst,
		LowOnly,
	}
}
