/*
 * Sequential rectangle of four 32-bit edges in native order: Left, Top, Right, Bottom.
 */
using System.Runtime.InteropServices;

namespace Infragistics.Prototypes.Extensions
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    };
}
