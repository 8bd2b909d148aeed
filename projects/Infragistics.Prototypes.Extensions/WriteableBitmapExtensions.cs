using System.Windows;
using System.Windows.Media.Imaging;

namespace Infragistics.Prototypes
{
	/// <summary>
	/// Contains various methods to make easier to work with <c>WriteableBitmap</c> objects.
	/// </summary>
	public static class WriteableBitmapExtensions
	{
		/// <summary>
		/// Blends the pixels of the given <c>WriteableBitmap</c> over white, replacing their alpha transparency.
		/// </summary>
		/// <param name="writeableBitmap">The target <c>WriteableBitmap</c></param>
		public static void SetWhiteTransparency( this WriteableBitmap writeableBitmap )
		{
			// Pixels holds premultiplied ARGB, so adding white scaled by (1 - A/255) blends each
			// channel over white.
			for (int i = 0; i < writeableBitmap.Pixels.Length; i++)
			{
				int pixel = writeableBitmap.Pixels[i];

				// Casting to byte keeps the low eight bits, so the sign of the shifted int does
				// not matter.
				byte A = (byte) (pixel >> 24);
				byte R = (byte) (pixel >> 16);
				byte G = (byte) (pixel >> 8);
				byte B = (byte) (pixel);

				if (A == 0)
				{
					writeableBitmap.Pixels[i] = 0x00FFFFFF;
				}
				else
				{
					R = AlphaBlendOverWhite( R, A );
					G = AlphaBlendOverWhite( G, A );
					B = AlphaBlendOverWhite( B, A );
					writeableBitmap.Pixels[i] = (R << 16) | (G << 8) | B;
				}
			}
		}


		private static byte AlphaBlendOverWhite( byte color, byte alpha )
		{
			// Example: A=128, R=128 gives 128 + 127 = 255.
			return (byte) (color + (255 * (1 - alpha / 255.0)));
		}
	}
}
