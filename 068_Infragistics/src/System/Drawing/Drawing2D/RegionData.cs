/*
 * Holds a region's raw bytes in one settable array, kept by reference without copying.
 */
namespace System.Drawing.Drawing2D
{
    internal class RegionData
    {
        private byte[] _data;

        public byte[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
    }
}
