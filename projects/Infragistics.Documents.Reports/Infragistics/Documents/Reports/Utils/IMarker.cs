
/*
 * Declares a position and size within a FileBuffer, the result IWriter.Close returns.
 */
namespace Infragistics.Documents.Reports.Utils
{
	public interface IMarker
	{
		FileBuffer FileBuffer { get; }
		long Position { get; }
		long Size { get; }
	}
}
