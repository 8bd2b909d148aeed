/*
 * Exposes one shared Encoder instance, Quality, for building EncoderParameter objects.
 */
namespace System.Drawing.Imaging
{
    internal class Encoder
    {
        public static readonly Encoder Quality = new Encoder();
    }
}
