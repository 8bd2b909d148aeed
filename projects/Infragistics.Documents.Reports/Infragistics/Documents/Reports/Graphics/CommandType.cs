/*
 * Names the four path steps an IPathCommand reports through Type.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum CommandType
	{
		ClosePath,
		CurveTo,
		LineTo,
		MoveTo,
	}
}
