/*
 * Adds Prefix, which lazily yields a head item and then the tail, so {2, 3}.Prefix(1) gives 1, 2,
 * 3.
 */
namespace Infragistics.Prototypes.Updater.Extensions
{
    using System.Collections.Generic;

    public static class EnumerableExtensions
    {
        public static IEnumerable<T> Prefix<T>(this IEnumerable<T> tail, T head)
        {
            yield return head;
            foreach (var item in tail)
            {
                yield return item;
            }
        }
    }
}
