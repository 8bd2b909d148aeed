/*
 * ImageFormat holds two static slots, Jpeg and Png, both null until some code assigns them.
 * Nothing here creates an instance, so a comparison against either compares against whatever was
 * last set.
 */
namespace System.Drawing.Imaging
{
    internal class ImageFormat
    {
        private static ImageFormat _jpeg;

        public static ImageFormat Jpeg
        {
            get
            {
                return _jpeg;
            }
            set
            {
                _jpeg = value;
            }
        }

        private static ImageFormat _png;

        public static ImageFormat Png
        {
            get
            {
                return _png;
            }
            set
            {
                _png = value;
            }
        }
    }
}
