/*
 * Chooses opaque black or opaque white as a contrasting color for a Balsamiq ARGB color. The
 * listed colors are stored without alpha and are compared after adding 0xFF000000.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public class ContrastColorMapper
    {
        private readonly List<Int64> _blackColorList;

        public ContrastColorMapper()
        {
            _blackColorList = new List<Int64>
                               {
                                   0x999999,
                                   0xCCCCCC,
                                   0xDDDDDD,
                                   0xEEEEEE,
                                   0xFFFFFF,
                                   0xFF9900,
                                   0xFFFF00,
                                   0x00FFFF,
                                   0xEA9999,
                                   0xF9CB9C,
                                   0xFFE599,
                                   0xA2C4C9,
                                   0x9FC5F8,
                                   0x9FC5F8,
                                   0xB4A7D6,
                                   0xD5A6BD,
                                   0xF6B26B,
                                   0xFFD966,
                                   0x93C47D,
                                   0x6FA8DC,
                                   0xE69138,
                                   0xF1C232
                               };
        }

        public Int64 Map(Int64 balsamiqColor)
        {
            // Black is returned for a listed color or for any alpha of 0x7F or less, and white
            // otherwise. For example, 0xFFFFFF00 gives 0xFF000000, 0x00123456 gives 0xFF000000,
            // and 0xFF000080 gives 0xFFFFFFFF.
            return 0xFF000000 +  (_blackColorList.Any(c=> 0xFF000000 + c == balsamiqColor) || ((balsamiqColor & 0xFF000000) <= 0x7F000000) ? 0x000000 : 0xFFFFFF);
        }
    }
}
