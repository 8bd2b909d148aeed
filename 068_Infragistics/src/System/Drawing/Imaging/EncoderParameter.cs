/*
 * Pairs an Encoder with a long value at construction time.
 */
namespace System.Drawing.Imaging
{
    internal class EncoderParameter
    {
        public EncoderParameter(Encoder encoder, long value)
        {

        }
    }
}
