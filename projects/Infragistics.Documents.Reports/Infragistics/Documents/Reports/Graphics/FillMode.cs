/*
 * Two path fill rules, Alternate and Winding.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum FillMode
	{
		Alternate,
		Winding,
	}
}
