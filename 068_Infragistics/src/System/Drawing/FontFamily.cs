/*
 * FontFamily is a sealed family type with three metric queries: cell ascent, cell descent and em
 * height. Each takes a FontStyle and returns an int.
 */
namespace System.Drawing
{
    public sealed class FontFamily
    {
        internal int GetCellAscent(FontStyle fontStyle)
        {
            throw new NotImplementedException();
        }

        internal int GetCellDescent(FontStyle fontStyle)
        {
            throw new NotImplementedException();
        }
        
        internal int GetEmHeight(FontStyle fontStyle)
        {
            throw new NotImplementedException();
        }
    }
}
