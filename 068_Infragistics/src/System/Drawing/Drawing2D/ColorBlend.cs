/*
 * ColorBlend pairs a Colors array with a Positions array. Both stay null until assigned, and the
 * setters store them as given, with no copy and no length check.
 */
namespace System.Drawing.Drawing2D
{
    public class ColorBlend
    {
        private Color[] _colors;
        private float[] _positions;

        internal Color[] Colors
        {
            get
            {
                return _colors;
            }
            set
            {
                _colors = value;
            }
        }

        internal float[] Positions
        {
            get
            {
                return _positions;
            }
            set
            {
                _positions = value;
            }
        }

        internal ColorBlend(int count)
        {

        }
    }
}
