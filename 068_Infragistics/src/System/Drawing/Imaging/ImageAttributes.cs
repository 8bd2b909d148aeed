/*
 * Takes a ColorMatrix, a flag and an adjust type through SetColorMatrix.
 */
namespace System.Drawing.Imaging
{
    internal class ImageAttributes
    {
        internal void SetColorMatrix(ColorMatrix cm, ColorMatrixFlag colorMatrixFlag, ColorAdjustType colorAdjustType)
        {
            throw new NotImplementedException();
        }
    }
}
