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
    }
}
