/*
 * P/Invoke declarations for user32 and gdi32, each bound to its native entry point under a name
 * ending in Api.
 */
using System;
using System.Runtime.InteropServices;

namespace Infragistics.Documents.Reports.TTF
{
	/// <summary>
	/// The Windows GDI calls that read an installed font's file through a device context.
	/// </summary>
	internal static class NativeWindowMethods
	{
		/// <summary>
		/// Passing IntPtr.Zero gets the screen's device context, which must be handed back through
		/// ReleaseDCApi.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetDC")]
		public static extern IntPtr GetDCApi(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		public static extern int ReleaseDCApi(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		public static extern IntPtr SelectObjectApi(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObjectApi(IntPtr hObject);

		/// <summary>
		/// A table of 0 reads from the start of the font file, and a null buffer with zero length
		/// returns the size needed.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetFontData")]
		public static extern uint GetFontDataApi(IntPtr hDC, uint table, uint offset, byte[] buffer, uint length);
	}
}
