/*
 * Sequential pair of 32-bit coordinates matching the native POINT layout.
 */
using System.Runtime.InteropServices;

namespace Infragistics.Prototypes.Extensions
{
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    } ;
}
