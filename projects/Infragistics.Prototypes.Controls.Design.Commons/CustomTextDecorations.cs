/*
 * Bit flags for text decorations that can be combined, such as Underline | Strike.
 */
using System;

namespace Infragistics.Prototypes.Controls.Design.Commons
{
    [Flags]
    public enum CustomTextDecorations
    {
        None = 0x00,
        Underline = 0x01,
        Strike = 0x02
    }
}
