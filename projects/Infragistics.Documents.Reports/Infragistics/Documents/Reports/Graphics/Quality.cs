/*
 * Quality values numbered in the order listed: High 0 (the default), Low 1, Medium 2.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum Quality
	{
		High,
		Low,
		Medium,
	}
}
