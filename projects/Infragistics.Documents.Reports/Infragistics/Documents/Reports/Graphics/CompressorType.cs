/*
 * Names the two compressor kinds, Flate and JPEG.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum CompressorType
	{
		Flate,
		JPEG,
	}
}
