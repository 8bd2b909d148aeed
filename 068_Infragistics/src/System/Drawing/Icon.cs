/*
 * Icon's one member, ToBitmap, throws an Exception rather than converting.
 */
namespace System.Drawing
{
    internal class Icon
    {
        public Bitmap ToBitmap() {
            throw new Exception("Silverlight Incompatible"); 
        }
    }
}
