/*
 * Overlays an int and its four bytes at the same memory, with b0 at the lowest address: on a
 * little-endian machine, 0x01020304 gives b0 = 0x04 and b3 = 0x01.
 */
using System.Runtime.InteropServices;

namespace Infragistics.Documents.Reports.Utils
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct IntToBytes
    {
        [FieldOffset(0)]
        public int i32;

        [FieldOffset(0)]
        public byte b0;

        [FieldOffset(1)]
        public byte b1;

        [FieldOffset(2)]
        public byte b2;

        [FieldOffset(3)]
        public byte b3;

        public IntToBytes(int _value)
        {
            // The bytes are assigned first to satisfy struct definite assignment. The int written
            // next overwrites all four.
            b0 = b1 = b2 = b3 = 0;
            this.i32 = _value;
        }

        public IntToBytes(byte _b0, byte _b1, byte _b2, byte _b3)
        {
            i32 = 0;
            this.b0 = _b0;
            this.b1 = _b1;
            this.b2 = _b2;
            this.b3 = _b3;
        }
    }
}
