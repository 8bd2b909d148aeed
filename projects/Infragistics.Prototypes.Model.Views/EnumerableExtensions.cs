using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Sequence helpers the model uses on arrays and lists.
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        /// <summary>
        /// Every choice of count items, in the order of the sequence.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Combinations<T>(this IEnumerable<T> items, int count)
        {
            if (count == 0)
            {
                yield return Enumerable.Empty<T>();
                yield break;
            }
            int i = 0;
            foreach (T item in items)
            {
                foreach (IEnumerable<T> rest in items.Skip(++i).Combinations(count - 1))
                    yield return new[] { item }.Concat(rest);
            }
        }
    }
}
