/*
 * Copies the elements of any Array into a new T[] of equal length using Array.CopyTo.
 */
using System;

namespace Infragistics.Prototypes
{
    public static class ArrayExtensions
    {
        public static T[] As<T>(this Array array)
        {
            T[] newArray = new T[array.Length];
            array.CopyTo(newArray, 0);
            return newArray;
        }
    }
}
