namespace Infragistics.Prototypes
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines extension methods on <see cref="System.Collections.Generic.IList&lt;T&gt;"/>.
    /// </summary>
    public static class IListTExtensions
    {
        /// <summary>
        /// Gets an array of the items from the current list starting from the specified index up to the specified number of items.
        /// </summary>
        /// <param name="items">The list of items.</param>
        /// <param name="startIndex">The start index to collect items.</param>
        /// <param name="count">The number of items to return</param>
        public static T[] ToArray<T>(this List<T> items, int startIndex, int count)
        {
            // A negative count throws OverflowException. If startIndex plus count passes the end
            // of the list, CopyTo throws ArgumentException.
            var result = new T[count];
            items.CopyTo(startIndex, result, 0, count);
            return result;
        }

        /// <summary>
        /// Locates the first instance that causes the selector method to return <c>true</c>.
        /// </summary>
        /// <typeparam name="T">The type of the list.</typeparam>
        /// <param name="items">The list of items.</param>
        /// <param name="selector">The selector method.</param>
        /// <returns>The index of the found item; otherwise <c>-1</c>.</returns>
        public static int FindIndex<T>(this IList<T> items, Func<T, bool> selector)
        {
            // The selector runs in list order and stops at the first match; an empty list returns
            // -1.
            for (var i = 0; i < items.Count; i++)
            {
                if ( selector.Invoke(items[i]))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Scans from the end, so the highest matching index is returned, or -1 when nothing
        /// matches.
        /// </summary>
        public static int FindLastIndex<T>(this IList<T> items, Func<T, bool> selector)
        {
            for (var i = items.Count - 1; i >= 0; i--)
            {
                if (selector.Invoke(items[i]))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Randomly reorders the elements of the current <see cref="IList&lt;T&gt;"/>.
        /// </summary>
        /// <typeparam name="T">The type of items in the list.</typeparam>
        /// <param name="items">The list of items.</param>
        public static void Shuffle<T>(this IList<T> items) where T : class
        {
            // For a given seed and list length, the resulting order repeats.
            var random = new Random(GlobalSeed.Seed);
            int n = items.Count;
            while (n > 0)
            {
                // k is drawn from 0 to n-1 before n is decremented, so an element may swap with
                // itself. With three items, index 2 swaps with k in 0..2, then index 1 with k in
                // 0..1, then index 0 with itself.
                var k = random.Next(n);
                n--;
                var value = items[n];
                items[n] = items[k];
                items[k] = value;
            }
        }

        /// <summary>
        /// Returns the item in the list after the specified item.
        /// </summary>
        /// <typeparam name="T">The type of items in the list.</typeparam>
        /// <param name="items">The list of items.</param>
        /// <param name="item">The current item.</param>
        /// <returns>The next item in the list or default if it is not found or the last item.</returns>
        public static T Next<T>(this IList<T> items, T item)
        {
            // IndexOf finds the first occurrence, so with duplicates the neighbor of the first
            // copy is returned. A default result cannot be told apart from a null element.
            var currentIndex = items.IndexOf(item);
            return -1 == currentIndex || currentIndex == items.Count - 1
                ? default(T)
                : items[currentIndex + 1];
        }

        /// <summary>
        /// Returns the item in the list before the specified item.
        /// </summary>
        /// <typeparam name="T">The type of items in the list.</typeparam>
        /// <param name="items">The list of items.</param>
        /// <param name="item">The current item.</param>
        /// <returns>The previous item in the list or default if it is not found or the first item.</returns>
        public static T Previous<T>(this IList<T> items, T item)
        {
            var currentIndex = items.IndexOf(item);
            // Both the first item and a missing item give default(T).
            return -1 == currentIndex || 0 == currentIndex
                ? default(T)
                : items[currentIndex - 1];
        }
    }
}
