/*
 * Matrix order values: Append is 0, so an unset MatrixOrder is Append.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum MatrixOrder
	{
		Append,
		Prepend,
	}
}
