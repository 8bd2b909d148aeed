/*
 * Lets lists and dictionaries of WeakReference be used as if they held the objects themselves.
 * Each lookup compares targets by reference while walking the entries and removes entries whose
 * target has been collected as it goes. Dictionary keys are matched by scanning their targets,
 * because a new WeakReference never equals an existing key.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Olap
{
    internal static class WeakReferenceExtensions
    {
        #region List

        public static void Add(this IList<WeakReference> list, object item)
        {
            list.Add(new WeakReference(item));
        }

        public static bool Contains(this IList<WeakReference> list, object item)
        {
            // Walks from the end so RemoveAt does not shift entries not yet visited; it returns at
            // the first match, so only entries after the match are pruned.
            for (int i = list.Count - 1; i > -1; i--)
            {
                if (!list[i].IsAlive)
                    list.RemoveAt(i);
                else if (list[i].Target == item)
                    return true;
            }

            return false;
        }

        public static bool Remove(this IList<WeakReference> list, object item)
        {
            // Unlike Contains, this scans the whole list, removing every entry that targets item,
            // and reports whether any did.
            bool hasItem = false;

            for (int i = list.Count - 1; i > -1; i--)
            {
                if (!hasItem)
                    hasItem = list[i].Target == item;

                if (!list[i].IsAlive || list[i].Target == item)
                    list.RemoveAt(i);
            }

            return hasItem;
        }

        public static IEnumerable<T> GetItems<T>(this IList<WeakReference> list)
        {            
            IList<T> result = new List<T>();

            // Results come out in reverse list order, so entries a, b give b, a; each live target
            // is cast to T.
            for (int i = list.Count - 1; i > -1; i--)
            {
                if (list[i].Target == null)
                    list.RemoveAt(i);
                else
                    result.Add((T)list[i].Target);
            }
            
            return result;
        }

        #endregion       

        #region Dictionary

        /// <summary>
        /// Each call adds a new key, so adding the same element twice gives two entries.
        /// </summary>
        public static void Add(this Dictionary<WeakReference, IList<WeakReference>> list, UIElement key, IList<UIElement> value)
        {
            List<WeakReference> v = new List<WeakReference>();

            foreach (UIElement item in value)
            {
                v.Add(new WeakReference(item));
            }

            list.Add(new WeakReference(key), v);
        }

        public static void Remove(this Dictionary<WeakReference, IList<WeakReference>> list, UIElement key)
        {
            // Keys are copied first so entries can be removed from the dictionary during the scan.
            IList<WeakReference> keys = list.Keys.ToList();            

            for (int i = keys.Count - 1; i > -1; i--)
            {
                if (keys[i].Target == null || keys[i].Target == key)
                {
                    list.Remove(keys[i]);
                }
            }
        }

        public static bool ContainsKey(this Dictionary<WeakReference, IList<WeakReference>> list, UIElement key)
        {
            IList<WeakReference> keys = list.Keys.ToList();            

            for (int i = keys.Count - 1; i > -1; i--)
            {
                if (keys[i].Target == null)
                    list.Remove(keys[i]);
                else if (keys[i].Target == key)
                    return true;
            }

            return false;
        }

        public static bool TryGetValue(this Dictionary<WeakReference, IList<WeakReference>> list, UIElement key, out IList<WeakReference> items)
        {
            items = null;            
            IList<WeakReference> keys = list.Keys.ToList();

            for (int i = keys.Count - 1; i > -1; i--)
            {
                if (keys[i].Target == null)
                    list.Remove(keys[i]);
                else if (keys[i].Target == key)
                {
                    items = list[keys[i]];
                    // A matching key with a null list does not count; the scan goes on and can end
                    // with false.
                    if (items != null)
                        return true;
                }
            }

            return false;
        }        

        #endregion
    }
}
