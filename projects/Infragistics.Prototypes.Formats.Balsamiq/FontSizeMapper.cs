/*
 * Looks up two integer tables by size. Sizes from 0 to 72 without an entry, such as 15 or anything
 * below 8, return 0. Sizes above 72 or below 0 throw IndexOutOfRangeException.
 */
namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public class FontSizeMapper
    {
        private static readonly int[] _FontSizeMap;
        private static readonly int[] _TextSizeMap;

        static FontSizeMapper()
        {
            _FontSizeMap = new int[73];
            _FontSizeMap[8] = 8;
            _FontSizeMap[9] = 8;
            _FontSizeMap[10] = 8;
            _FontSizeMap[11] = 8;
            _FontSizeMap[12] = 8;
            _FontSizeMap[13] = 8;
            _FontSizeMap[14] = 9;
            _FontSizeMap[16] = 11;
            _FontSizeMap[18] = 11;
            _FontSizeMap[20] = 12;
            _FontSizeMap[24] = 14;
            _FontSizeMap[28] = 16;
            _FontSizeMap[32] = 18;
            _FontSizeMap[40] = 24;
            _FontSizeMap[60] = 36;
            _FontSizeMap[72] = 44;

            _TextSizeMap = new int[73];
            _TextSizeMap[8] = 16;
            _TextSizeMap[9] = 17;
            _TextSizeMap[10] = 18;
            _TextSizeMap[11] = 19;
            _TextSizeMap[12] = 21;
            _TextSizeMap[13] = 22;
            _TextSizeMap[14] = 23;
            _TextSizeMap[16] = 25;
            _TextSizeMap[18] = 27;
            _TextSizeMap[20] = 29;
            _TextSizeMap[24] = 34;
            _TextSizeMap[28] = 38;
            _TextSizeMap[32] = 42;
            _TextSizeMap[40] = 51;
            _TextSizeMap[60] = 73;
            _TextSizeMap[72] = 86;
        }

        /// <summary>
        /// Example: MapFontSize(16) returns 11.
        /// </summary>
        public int MapFontSize(int size)
        {
            return _FontSizeMap[size];
        }

        /// <summary>
        /// Example: MapTextHeight(16) returns 25.
        /// </summary>
        public int MapTextHeight(int size)
        {
            return _TextSizeMap[size];
        }
    }
}
