namespace Infragistics.Models.Data
{
    using System.Windows;
    using System.Windows.Serialization;
    using System.ComponentModel;
    using Serialization;

    /// <summary>
    /// Implements a dictionary in order to represent the object's values.
    /// </summary>
    internal static class DataPropertyDictionary
    {
        /// <summary>
        /// Marks a removed entry; it is non-null so probes keep walking past it instead of stopping
        /// as they would at a null slot, and only reference equality with this instance identifies
        /// it.
        /// </summary>
        private static readonly DataProperty _EmptySlot = new DataProperty();

        /// <summary>
        /// True only for a real property, so both a never-used slot (null) and a removed one
        /// (_EmptySlot) count as holding no value.
        /// </summary>
        public static bool HasValue(DataProperty property)
        {
            return property != null && (property != _EmptySlot);
        }

        // THIS METHOD HAS TO BE THREAD SAFE
        public static bool Contains<T>(
            DataObject obj,
            DataProperty property,
            DataPropertyValue<T>[] entries)
        {
            // Locks the owning object, so every table operation for one object is serialized, and
            // the private helpers below rely on running inside this lock.
            lock (obj)
            {
                if (entries != null)
                {
                    // Home slot of the linear probe; with GlobalIndex 10 and 4 entries the probe
                    // starts at slot 2 and moves right, wrapping to 0. A negative GlobalIndex
                    // would give a negative position.
                    int pos = property.GlobalIndex % entries.Length;
                    if (entries[pos].Property == property)
                    {
                        return true;
                    }

                    // The wrap to 0 is allowed once, so when the table has no null slot the search
                    // ends after two passes instead of looping forever.
                    bool alreadyCycled = false;
                    do
                    {
                        DataPropertyValue<T> entry = entries[pos];
                        // A null slot ends the probe chain, because insertion never places a key
                        // past a never-used slot; _EmptySlot does not end it.
                        if (entry.Property == null)
                            return false;

                        if (entry.Property == property)
                        {
                            return true;
                        }

                        // The scan wraps because the home slot may sit near the end while the
                        // matching entry was placed at the start.
                        pos++;
                        if (pos == entries.Length)
                        {
                            // we cannot simply return false, secause the dictionary may not be full
                            if (alreadyCycled)
                                return false;

                            pos = 0;
                            alreadyCycled = true;
                        }
                    }
                    while (true);
                }
            }

            return false;
        }

        public static bool Remove<T>(DataObject obj, DataProperty property, ref DataPropertyValue<T>[] entries, out T oldValue)
        {
            lock (obj)
            {
                if (entries != null)
                {
                    // Same probe order as Contains and SetValue; all of them must agree or stored
                    // entries become unreachable.
                    int pos = property.GlobalIndex % entries.Length;
                    if (entries[pos].Property == property)
                    {
                        oldValue = entries[pos].Value;
                        // The slot becomes a tombstone rather than null, so keys that collided
                        // here and were stored further along stay reachable.
                        entries[pos].Property = _EmptySlot;
                        // The value is cleared so the table no longer holds a reference to it.
                        entries[pos].Value = default(T);
                        // The old value is told it lost its parent only after it has been taken
                        // out of the table.
                        InvokeUnsetParent(property, oldValue, obj); 
                        return true;
                    }

                    bool alreadyCycled = false;
                    do
                    {
                        // Tombstones are skipped here, since only null stops the search.
                        DataProperty prop = entries[pos].Property;
                        if (prop == null)
                        {
                            oldValue = default(T);
                            return false;
                        }

                        if (prop == property)
                        {
                            oldValue = entries[pos].Value;
                            entries[pos].Property = _EmptySlot;
                            entries[pos].Value = default(T);
                            InvokeUnsetParent(property, oldValue, obj); 
                            return true;
                        }

                        pos++;
                        if (pos == entries.Length)
                        {
                            // we cannot simply return false, secause the dictionary may not be full
                            if (alreadyCycled)
                                break;

                            pos = 0;
                            alreadyCycled = true;
                        }
                    }
                    while (true);
                }
            }

            oldValue = default(T);
            return false;
        }

        public static bool SetValue<T>(DataObject obj, 
                                     DataProperty property, 
                                     T value,
                                     ref DataPropertyValue<T>[] entries,
                                     out T oldValue)
        {
            lock (obj)
            {
                // A null table means the object has never stored a value, so the old value is the
                // property's default.
                if (null == entries)    // we know for sure that there are no values
                {
                    oldValue = (T)property.GetDefaultValue(obj);
                    // Setting a value equal to the default stores nothing and allocates no table;
                    // false means no change.
                    if (DataObject.EqualValues(value, oldValue))
                    {
                        return false;
                    }

                    // not noly set the value but also left that the parent properly
                    InvokeSetParent(property, value, obj);

                    // The first table always has four slots, and it grows by doubling after that.
                    entries = new DataPropertyValue<T>[4];
                    int pos = property.GlobalIndex % 4;
                    entries[pos] = new DataPropertyValue<T>(property, value);
                    return true;
                }

                // lets find the raw value
                int k = property.GlobalIndex % entries.Length;
                // A stored entry for the property is updated in place wherever it sits in the chain.
                int found = FindIndex(property, entries, k);
                if (found >= 0)
                {
                    k = found;
                }
                // SetValue probes at most four slots from the home slot, unlike the lookups, which
                // scan the whole table.
                int cycleCount = 0;
                DataProperty en = entries[k].Property;

                // iterating the colliding keys
                while (true)
                {
                    // The first null or tombstone slot is reused. A matching entry anywhere in
                    // the chain was located before this loop.
                    if ((en == null) || (en == _EmptySlot))
                    {
                        // found an empty/unused slot
                        oldValue = (T)property.GetDefaultValue(obj);
                        // Writing the default into an empty slot is a no-op, so defaults are never
                        // stored explicitly.
                        if (DataObject.EqualValues(value, oldValue))
                        {
                            return false;
                        }

                        // not noly set the value but also left that the parent properly
                        InvokeSetParent(property, value, obj);

                        entries[k].Set(property, value);
                        return true;
                    }

                    if (en == property)
                    {
                        // The parent hooks fire only on a real change. The new child is attached
                        // before the old one is detached, and both happen before the slot is
                        // overwritten.
                        if (!DataObject.EqualValues(entries[k].Value, value))
                        {
                            oldValue = (T)entries[k].Value;
                            InvokeSetParent(property, value, obj); 
                            InvokeUnsetParent(property, oldValue, obj); 
                            entries[k].Set(property, value);
                            return true;
                        }
                        // When the value is unchanged, oldValue is default(T), not the stored
                        // value, and false is returned.
                        oldValue = default(T);
                        return false;
                    }    

                    cycleCount++;

                    // if we know for sure that there are no cycles left-to-right
                    if (cycleCount >= 4)
                        break;

                    k++;
                    if (k == entries.Length)
                    {
                        k = 0;
                    }
                    en = entries[k].Property;
                }

                // if we are here, we know that there are no empty slots.
                // we add a new one and find the raw value
                oldValue = (T)property.GetDefaultValue(obj);
                if (DataObject.EqualValues(value, oldValue))
                {
                    return false;
                }

                // not noly set the value but also left that the parent properly
                InvokeSetParent(property, value, obj);

                ExpandPropertyValuesArray<T>(obj, property, value, ref entries, out oldValue);
                return true;
            }
        }

        /// <summary>
        /// The lookup runs under the same per-object lock as writes, so it never sees a table
        /// midway through growth.
        /// </summary>
        public static bool TryGetValue<T>(DataObject obj, DataProperty property, DataPropertyValue<T>[] entries, out T value)
        {
            lock (obj)
            {
                if (entries != null)
                {
                    int pos = property.GlobalIndex % entries.Length;
                    if (entries[pos].Property == property)
                    {
                        // The stored value is returned even if it equals the default; a missing
                        // key gives default(T) and false, never the property default.
                        value = entries[pos].Value;
                        return true;
                    }

                    bool alreadyCycled = false;
                    do
                    {
                        DataProperty prop = entries[pos].Property;
                        if (prop == null)
                        {
                            value = default(T);
                            return false;
                        }

                        if (prop == property)
                        {
                            value = entries[pos].Value;
                            return true;
                        }

                        pos++;
                        if (pos == entries.Length)
                        {
                            // we cannot simply return false, secause the dictionary may not be full
                            if (alreadyCycled)
                                break;

                            pos = 0;
                            alreadyCycled = true;
                        }
                    }
                    while (true);
                }
            }

            value = default(T);
            return false;
        }

        // THIS METHOD IS NOT THREAD SAFE, IT HAS TO BE CALLED ONLY IN A THREAD-SAFE CONTEXT
        private static void ExpandPropertyValuesArray<T>(DataObject obj, 
                                                       DataProperty newProperty, 
                                                       T newValue,
                                                       ref DataPropertyValue<T>[] entries, 
                                                       out T oldValue)
        {
            // Stays true unless the old table already held newProperty; in that case its stored
            // value is the old value rather than the property default.
            bool getDefaultValue = true;
            oldValue = default(T);

            // The table doubles (4, 8, 16, ...), so every home slot is recalculated with the new
            // length.
            DataPropertyValue<T>[] arr = new DataPropertyValue<T>[entries.Length * 2];
            int k = newProperty.GlobalIndex % arr.Length;
            // The new entry takes its home slot first, and existing entries are reinserted around
            // it.
            arr[k].Set(newProperty, newValue);
            for (int i = 0; i < entries.Length; i++)
            {
                DataProperty prop = entries[i].Property;
                // Tombstones are not null, so this copies them into the new table as well.
                if (prop != null)
                {
                    // The stale entry for newProperty is dropped so the key is not stored twice;
                    // only its value is kept as oldValue.
                    if (prop == newProperty)
                    {
                        getDefaultValue = false;
                        oldValue = (T)entries[i].Value;
                    }
                    else
                    {
                        k = prop.GlobalIndex % arr.Length;
                        while (true)
                        {
                            DataProperty en = arr[k].Property;
                            // Only null counts as free here. The new table starts all null, and
                            // the doubled size guarantees a free slot, so this loop ends.
                            if (en == null)
                            {
                                arr[k].Set(prop, entries[i].Value);
                                break;
                            }
                            k++;
                            if (k == arr.Length)
                            {
                                k = 0;
                            }
                        }
                    }
                }
            }

            // The caller's table reference is replaced only after the new table is fully filled.
            entries = arr;
            if (getDefaultValue)
            {
                oldValue = (T)newProperty.GetDefaultValue(obj);
            }
        }

        // THIS METHOD IS NOT THREAD SAFE, IT HAS TO BE CALLED ONLY IN A THREAD-SAFE CONTEXT
        private static int FindIndex<T>(DataProperty property, DataPropertyValue<T>[] entries, int start)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                int pos = (start + i) % entries.Length;
                DataProperty prop = entries[pos].Property;
                if (prop == null)
                    return -1;
                if (prop == property)
                    return pos;
            }
            return -1;
        }

        // THIS METHOD IS NOT THREAD SAFE, IT HAS TO BE CALLED ONLY IN A THREAD-SAFE CONTEXT
        private static void InvokeSetParent<T>(DataProperty property, T value, DataObject parent)
        {
            DataObject dobj = value as DataObject;
            // Only DataObject values on properties marked IsSetParent, and not IsParent
            // themselves, are told about the owner.
            if (dobj != null && !property.IsParent && property.IsSetParent)
            {
                dobj.InvokeSetParent(parent, property);
            }
        }

        // THIS METHOD IS NOT THREAD SAFE, IT HAS TO BE CALLED ONLY IN A THREAD-SAFE CONTEXT
        private static void InvokeUnsetParent<T>(DataProperty property, T value, DataObject parent)
        {
            DataObject dobj = value as DataObject;
            if (dobj != null && !property.IsParent && property.IsSetParent)
            {
                dobj.InvokeUnsetParent(parent);
            }
        }
    }
}
