using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Sequence helpers the services use on sets, lists and query results.
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        /// <summary>
        /// The only item of the sequence, or the default when it holds none or more than one.
        /// </summary>
        public static T FirstIfSingle<T>(this IEnumerable<T> items)
        {
            var two = items.Take(2).ToList();
            return two.Count == 1 ? two[0] : default(T);
        }

        /// <summary>
        /// Pairs the items of two sequences up to the end of the longer one; the shorter side gives the default.
        /// </summary>
        public static IEnumerable<Tuple<T1, T2>> Zip<T1, T2>(this IEnumerable<T1> first, IEnumerable<T2> second)
        {
            using (var a = first.GetEnumerator())
            using (var b = second.GetEnumerator())
            {
                bool hasA = a.MoveNext(), hasB = b.MoveNext();
                while (hasA || hasB)
                {
                    yield return Tuple.Create(hasA ? a.Current : default(T1), hasB ? b.Current : default(T2));
                    hasA = hasA && a.MoveNext();
                    hasB = hasB && b.MoveNext();
                }
            }
        }

        public static IEnumerable<T> Concat<T>(this IEnumerable<T> items, T item)
        {
            return items.Concat(new[] { item });
        }
    }
}
