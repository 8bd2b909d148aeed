/*
 * Adds a value to the collection stored under a key, creating and inserting an empty List or
 * HashSet the first time the key appears.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Extensions.Extension_Methods {
	public static class IDictionaryExtensions {
		public static void Append<TKey, TValue>(this IDictionary<TKey, List<TValue>> map, TKey key, TValue value) {

			List<TValue> list;
				
			if (!map.TryGetValue(key, out list)) {
				list = new List<TValue>();
				map.Add(key, list);
			}

			list.Add(value);
		}

		public static bool Append<TKey, TValue>(this IDictionary<TKey, HashSet<TValue>> map, TKey key, TValue value) {

			HashSet<TValue> list;

			if (!map.TryGetValue(key, out list)) {
				list = new HashSet<TValue>();
				map.Add(key, list);
			}

			// Returns false when the set already held the value.
			return list.Add(value);
		}
	}
}
