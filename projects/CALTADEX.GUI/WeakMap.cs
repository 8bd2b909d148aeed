/*
 * Maps keys to values without keeping keys alive: each entry holds its key through a WeakReference
 * and its value strongly, in a list scanned linearly. Both indexer accessors first call Compact to
 * drop entries whose key has been collected, then match keys by reference equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALTADEX.GUI
{
    public class WeakMap<TKey, TValue> where TKey : class where TValue : class
    {
        class KeyValuePair 
        { 
            public WeakReference Key;
            public object Value;
        }
        List<KeyValuePair> Pairs = new List<KeyValuePair>();

        public TValue this[TKey Index]
        {
            get
            {
                Compact();

                foreach (var Pair in Pairs)
                {
                    TKey Key = (TKey)Pair.Key.Target;
                    if (Key == null) continue;
                    // Keys collected since Compact read as null and are skipped; a key with no
                    // entry yields null.
                    if (Key == Index) return (TValue)Pair.Value;
                }
                return null;
            }
            set
            {
                Compact();

                foreach (var Pair in Pairs)
                {
                    TKey Key = (TKey)Pair.Key.Target;
                    if (Key == null) continue;
                    if (Key == Index) { Pair.Value = value; return; }
                }
                // No live entry matched, so a new one is appended.
                Pairs.Add(new KeyValuePair { Key = new WeakReference(Index), Value = value });
            }
        }
        /// <summary>
        /// Scans from the end so each removal shifts only entries already visited.
        /// </summary>
        void Compact()
        {
            int Index = Pairs.Count-1;
            while (Index >= 0)
            {
                if (Pairs[Index].Key.IsAlive) Index--;
                else 
                {
                    Pairs.RemoveAt(Index);
                    if (Index == Pairs.Count) return;
                }
            }
        }
    }

}
