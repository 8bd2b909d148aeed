using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes
{
    /// <summary>
    /// Extension methods for sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>
        /// Yields head, then the items of tail. Lazy: tail is enumerated only after head.
        /// </summary>
        public static IEnumerable<T> Prefix<T>(this IEnumerable<T> tail, T head)
        {
            yield return head;
            foreach (var item in tail)
                yield return item;
        }

        /// <summary>
        /// The items whose key is shared with another item, in their order.
        /// </summary>
        public static IEnumerable<T> WhereRepeated<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var items = source.ToList();
            var repeated = new HashSet<TKey>(items.GroupBy(keySelector).Where(g => g.Count() > 1).Select(g => g.Key));
            return items.Where(item => repeated.Contains(keySelector(item)));
        }

        /// <summary>
        /// Sorts the items by a comparison; items that compare equal keep their order.
        /// </summary>
        public static IEnumerable<T> OrderBy<T>(this IEnumerable<T> source, Func<T, T, int> comparison)
        {
            return source.OrderBy(item => item, Comparer<T>.Create((a, b) => comparison(a, b)));
        }

        /// <summary>
        /// The only item, or the default when there is none or more than one.
        /// </summary>
        public static T FirstIfSingle<T>(this IEnumerable<T> source)
        {
            T first = default(T);
            int count = 0;
            foreach (var item in source)
            {
                if (++count > 1)
                    return default(T);
                first = item;
            }
            return first;
        }
    }
}
