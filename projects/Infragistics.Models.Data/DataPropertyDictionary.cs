/*
 * Keeps a DataObject's explicitly set property values in a caller-owned array of DataPropertyValue
 * entries, with a linear search on every operation. Each method locks on the DataObject while it
 * reads or changes the array. Removed or reset entries are cleared in place rather than compacted,
 * and SetValue reuses such holes before it grows the array. When a value is itself a DataObject,
 * SetValue and Remove link the child to its parent or unlink it, but only for properties that are
 * not the parent property and are marked IsSetParent.
 */
using System;

namespace Infragistics.Models.Data 
{    
    internal static class DataPropertyDictionary 
    {
        #region Methods

        /// <summary>
        /// A null array means nothing has been stored yet, so the result is false.
        /// </summary>
        public static bool Contains(DataObject obj, DataProperty property, DataPropertyValue[] entries)
        {
            lock (obj)
            {
                if (entries != null)
                {
                    for (int i = 0; i < entries.Length; i++)
                    {
                        if (entries[i].Property == property)
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The slot is cleared instead of shifting later entries, which leaves a hole that SetValue
        /// can fill. The old value's parent link is removed only after it has left the array.
        /// </summary>
        public static bool Remove(DataObject obj, DataProperty property, ref DataPropertyValue[] entries, out object oldValue)
        {
            lock (obj)
            {
                if (entries != null)
                {
                    for (int i = 0; i < entries.Length; i++)
                    {
                        if (entries[i].Property == property)
                        {
                            oldValue = entries[i].Value;
                            entries[i] = DataPropertyValue.Empty;
                            InvokeUnsetParent<object>(property, oldValue, obj);
                            return true;
                        }
                    }
                }

                oldValue = null;
                return false;
            }
        }

        public static bool SetValue(DataObject obj, DataProperty property, object value, 
            ref DataPropertyValue[] entries, out object oldValue)
        {
            // The default value and the comparison with it are computed before the lock is taken.
            object defaultValue = property.GetDefaultValue(obj);

            bool isDefaultValue = DataObject.EqualValues(value, defaultValue);

            lock (obj)
            {
                // Records the first hole found during the scan, so a new entry can fill it without
                // growing the array.
                int emptySpaceIndex = -1;

                // scan for an existing property:value entry
                if (entries != null)
                {
                    for (int i = 0; i < entries.Length; i++)
                    {
                        if (entries[i].Property == property)
                        {
                            oldValue = entries[i].Value;

                            // Setting an equal value changes nothing and returns false, but
                            // oldValue still reports the stored value.
                            if (DataObject.EqualValues(oldValue, value))
                                return false;

                            // The new child is linked to its parent before the previous child is
                            // unlinked.
                            InvokeSetParent<object>(property, value, obj);
                            InvokeUnsetParent<object>(property, oldValue, obj);

                            // Setting a property back to its default clears the slot instead of
                            // storing the value, so the array holds only values that differ from
                            // the default.
                            if (isDefaultValue)
                            {
                                // the default value doesn't need to be stored
                                entries[i] = DataPropertyValue.Empty;
                            }
                            else
                            {
                                // overwrite the old value
                                entries[i] = new DataPropertyValue(property, value);
                            }
                            return true;
                        }
                        else if (emptySpaceIndex == -1 && entries[i].Property == null)
                        {
                            emptySpaceIndex = i;
                        }
                    }
                }

                // the default is returned if the value is not set
                oldValue = defaultValue;

                // No entry exists and the value equals the default, so nothing is stored and
                // oldValue is the default.
                if (isDefaultValue)
                    return false;

                InvokeSetParent<object>(property, value, obj);

                // allocate a new entry
                if (emptySpaceIndex == -1)
                {
                    // grow the array to make room for another entry
                    if (entries != null)
                    {
                        // double the current capacity
                        emptySpaceIndex = entries.Length;
                        // Doubling gives capacities of 6, 12, 24 and so on. Because entries is
                        // passed by ref, the caller's field receives the larger array.
                        DataPropertyValue[] newValues = new DataPropertyValue[emptySpaceIndex * 2];
                        Array.Copy(entries, newValues, emptySpaceIndex);
                        entries = newValues;
                    }
                    else
                    {
                        // allocate initial capacity
                        emptySpaceIndex = 0;
                        entries = new DataPropertyValue[6];
                    }
                }
                entries[emptySpaceIndex] = new DataPropertyValue(property, value);
                return true;
            }
        }

        public static bool TryGetValue(DataObject obj, DataProperty property, DataPropertyValue[] entries, out object value)
        {
            lock (obj)
            {
                if (entries != null)
                {
                    for (int i = 0; i < entries.Length; i++)
                    {
                        if (entries[i].Property == property)
                        {
                            value = entries[i].Value;
                            return true;
                        }
                    }
                }

                value = null;
                return false;
            }
        }

        /// <summary>
        /// Applies only when the property is not the parent property itself, IsSetParent is true
        /// and the value is a DataObject; anything else, including null, is ignored.
        /// </summary>
        private static void InvokeSetParent<T>(DataProperty property, T value, DataObject parent)
        {
            if (property.IsParent == false && property.IsSetParent)
            {
                DataObject childObj = value as DataObject;

                if (childObj != null)
                {
                    childObj.InvokeSetParent(parent, property);
                }
            }
        }

        /// <summary>
        /// Uses the same conditions as InvokeSetParent, so a child is unlinked only in the cases
        /// where it would have been linked.
        /// </summary>
        private static void InvokeUnsetParent<T>(DataProperty property, T value, DataObject parent)
        {
            if (property.IsParent == false && property.IsSetParent)
            {
                DataObject childObj = value as DataObject;

                if (childObj != null)
                {
                    childObj.InvokeUnsetParent(parent);
                }
            }
        }

        #endregion // Methods
    }
}
