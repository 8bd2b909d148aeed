/*
 * Supplies Debug, Marshal and Encoding entry points with fixed behaviour: Fail does nothing, every
 * MarshalProxy member throws NotSupportedException, and EncodingProxy answers with UTF-8 and code
 * page 0 whatever is asked.
 */
#region Using directives

using System;
using System.Text;

#endregion

namespace Infragistics.Documents.Reports.Utils
{
    #region DebugProxy

    internal class DebugProxy
    {
        internal static void Fail(string message)
        {

        }
    }

    #endregion
    
    #region MarshalProxy

    internal class MarshalProxy
    {
        internal static IntPtr AllocHGlobal(int cb)
        {
            throw new NotSupportedException("Silverlight incompatible");
        }

        internal static void Copy(IntPtr source, byte[] destination, int startIndex, int length)
        {
            throw new NotSupportedException("Silverlight incompatible");
        }

        internal static void Copy(byte[] source, int startIndex, IntPtr destination, int length)
        {
            throw new NotSupportedException("Silverlight incompatible");
        }

        internal static void FreeHGlobal(IntPtr hglobal)
        {
            throw new NotSupportedException("Silverlight incompatible");
        }

        internal static int SizeOf(Type t)
        {
            throw new NotSupportedException("Silverlight incompatible");
        }
    }

    #endregion

    #region EncodingProxy

    internal static class EncodingProxy
    {
        internal static int CodePage(Encoding en)
        {
            return 0;
        }

        internal static Encoding ASCII
        {
            get
            {
                // UTF-8 matches ASCII for characters 0–127, but other characters encode as several
                // bytes: 'é' becomes two bytes rather than one.
                return Encoding.UTF8;
            }
        }

        internal static Encoding GetEncoding(int codePage)
        {
            // Every code page, including unknown ones, maps to UTF-8 without throwing.
            return Encoding.UTF8;
        }
    }

    #endregion

}
