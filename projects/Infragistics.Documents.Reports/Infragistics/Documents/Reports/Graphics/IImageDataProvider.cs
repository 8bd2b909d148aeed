
/*
 * Exposes image data as one read-only byte array.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public interface IImageDataProvider
	{
		byte[] Data { get; }
	}
}
