using System;

namespace System.Runtime.InteropServices
{
	/// <summary>
	/// This class is never instanced directly within the product. It is only used internally for printing.
	///</summary>
	internal class MarshalExtensions
	{
		/// <summary>
		/// Allocates memory. Always throws.
		///</summary>
		/// <param name="cb"></param>
		/// <returns></returns>
		internal static IntPtr AllocHGlobal(int cb)
		{
			// Every member throws, so shared code that touches unmanaged memory cannot run here;
			// there is no partial support.
			throw new System.Exception("Silverlight incompatible");
		}

		/// <summary>
		/// Always throws.
		///</summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <param name="startIndex"></param>
		/// <param name="length"></param>
		internal static void Copy(IntPtr source, byte[] destination, int startIndex, int length)
		{
			throw new System.Exception("Silverlight incompatible");
		}

		/// <summary>
		/// Always throws.
		///</summary>
		/// <param name="source"></param>
		/// <param name="startIndex"></param>
		/// <param name="destination"></param>
		/// <param name="length"></param>
		internal static void Copy(byte[] source, int startIndex, IntPtr destination, int length)
		{
			throw new System.Exception("Silverlight incompatible");
		}

		/// <summary>
		/// Always throws.
		///</summary>
		/// <param name="hglobal"></param>
		internal static void FreeHGlobal( IntPtr hglobal )
		{
			// Throws as well, so a cleanup path that reaches FreeHGlobal fails too, not only the
			// allocation.
			throw new System.Exception("Silverlight incompatible");
		}

		/// <summary>
		/// Always throws.
		///</summary>
		/// <param name="t"></param>
		/// <returns></returns>
		internal static int SizeOf(Type t)
		{
			throw new System.Exception("Silverlight incompatible");
		}
	}
}
