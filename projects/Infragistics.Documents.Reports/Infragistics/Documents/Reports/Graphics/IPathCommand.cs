
/*
 * A path step that reports its CommandType and returns a copy through Clone.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public interface IPathCommand
	{
		CommandType Type { get; }
		IPathCommand Clone();
	}
}
