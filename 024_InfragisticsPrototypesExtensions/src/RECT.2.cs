/*
 * Holds an integer rectangle as four edges, kept in declared order in memory for native interop.
 */
#region Using declarations
using System.Runtime.InteropServices;
using System.Windows;
#endregion

namespace Infragistics.Prototypes.Extensions
{
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}
}
