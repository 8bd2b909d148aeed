/*
 * Names three converter kinds, BW, Grey and RGB.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum ConverterType
	{
		BW,
		Grey,
		RGB,
	}
}
