/*
 * Lists brush kinds: hatch, gradients, solid colour and textures, some with Direct variants.
 */
namespace Infragistics.Documents.Reports.Graphics
{
	public enum BrushType
	{
		Hatch,
		LinearGradient,
		LinearGradientDirect,
		RadialGradient,
		RadialGradientDirect,
		SolidColor,
		Texture,
		TextureDirect,
	}
}
