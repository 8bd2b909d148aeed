/*
 * Holds an integer X and Y, laid out sequentially for native interop.
 */
#region Using declaratiosn
using System.Runtime.InteropServices;
using System.Windows;
#endregion

namespace Infragistics.Prototypes.Extensions
{
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int X;
		public int Y;
	}
}
