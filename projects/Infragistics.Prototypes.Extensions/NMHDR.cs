using System.Runtime.InteropServices;
using System.Windows;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    ///   Contains information about a notification message (WM_NOTIFY)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NMHDR
    {
        public int HwndFrom;
        public int IdFrom;
        public int Code;
    }
}
