using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Conversions between the pixel arrays of a bitmap (one int per pixel) and their bytes.
    /// </summary>
    public static class ImageUtilities
    {
        /// <summary>
        /// The bytes of the pixels in memory order (four per pixel), ready for a Buffer.BlockCopy
        /// into a bitmap's pixels.
        /// </summary>
        public static byte[] IntToByte(int[] pixels)
        {
            DataContract.NotNull(pixels, "pixels");

            byte[] bytes = new byte[pixels.Length * sizeof(int)];
            Buffer.BlockCopy(pixels, 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
