using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Sequence helpers the designers use on selections and lists.
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }
    }
}
