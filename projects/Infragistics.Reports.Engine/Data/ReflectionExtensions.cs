/*
 * Reads and writes an object's member by name through reflection, trying a property first and
 * falling back to a field of the same name only when no property matches.
 */
using System;
using System.Reflection;

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Provides extension methods for reflections API. 
    /// </summary>
    internal static class ReflectionExtensions
    {
        /// <summary>
        /// Matching ignores case and covers public and non-public instance members.
        /// </summary>
        internal const BindingFlags Flags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Returns null for a null object or an unknown member. A property whose value is null does
        /// not fall back to a field, because the field is looked up only when no property exists.
        /// </summary>
        internal static object GetProperty(this object obj, string propertyName)
        {
            var type = obj == null ? null : obj.GetType();
            var propertyInfo = type == null ? null : type.GetProperty(propertyName, Flags);
            var property = propertyInfo == null ? null : propertyInfo.GetValue(obj, null);

            var fieldInfo = type == null || propertyInfo != null ? null : type.GetField(propertyName, Flags);
            var field = fieldInfo == null ? null : fieldInfo.GetValue(obj);

            return property ?? field;
        }

        /// <summary>
        /// Does nothing when the object is null or no matching property or field exists.
        /// </summary>
        internal static void SetProperty(this object obj, string propertyName, object propertyValue)
        {
            var type = obj == null ? null : obj.GetType();
            var propertyInfo = type == null ? null : type.GetProperty(propertyName, Flags);

            var fieldInfo = type == null || propertyInfo != null ? null : type.GetField(propertyName, Flags);

            if (propertyInfo != null)
            {
                propertyInfo.SetValue(obj, propertyValue, null);
            }

            if (fieldInfo != null)
            {
                fieldInfo.SetValue(obj, propertyValue);
            }
        }
    }
}
