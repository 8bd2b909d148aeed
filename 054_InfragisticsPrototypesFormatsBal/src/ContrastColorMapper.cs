/*
 * Chooses opaque black or opaque white text to contrast with a Balsamiq fill color, using a list
 * of light colors plus the alpha byte.
 */
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public class ContrastColorMapper
    {
        private readonly List<long> _blackColorList
            = new List<long>()
                {
                    0x00999999,
                    0x00CCCCCC,
                    0x00DDDDDD,
                    0x00EEEEEE,
                    0x00FFFFFF,
                    0x00FF9900,
                    0x00FFFF00,
                    0x0000FFFF,
                    0x00EA9999,
                    0x00F9CB9C,
                    0x00FFE599,
                    0x00A2C4C9,
                    0x009FC5F8,
                    0x009FC5F8,
                    0x00B4A7D6,
                    0x00D5A6BD,
                    0x00F6B26B,
                    0x00FFD966,
                    0x0093C47D,
                    0x006FA8DC,
                    0x00E69138,
                    0x00F1C232,
                };

        public long Map(long balsamiqColor)
        {
            // Black is returned when the color, with alpha set to FF, is in the list, or when its
            // alpha byte is 0x7F or lower. For example, 0xFFFFFFFF gives 0xFF000000, and
            // 0xFF000000 gives 0xFFFFFFFF.
            return 0xFF000000 + ( _blackColorList.Any(c => 0xFF000000 + c == balsamiqColor) || (balsamiqColor & 0xff000000) <= 0x7f000000 ? 0x000000 : 0xffffff );
        }
    }
}
