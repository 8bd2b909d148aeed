namespace Infragistics.Models.Data
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    public static class MetadataManager
    {
        /// <summary>
        /// Keyed weakly by type, so an entry does not keep its type alive.
        /// </summary>
        private static readonly ConditionalWeakTable<Type, object> _Defaults = new ConditionalWeakTable<Type, object>();


        /// <summary>
        /// Finds the first object in the <paramref name="metadata"/> collection that is of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">Type of the metadata object to find.</typeparam>
        /// <param name="metadata">Metadata collection to search in.</param>
        /// <param name="metadataItem">Resulting metadata object.</param>
        /// <returns>A boolean value indicating whether the metadata object was found, in which case it's assigned to the <paramref name="metadataItem"/>
        /// output parameter.</returns>
        public static bool GetMetadata<T>(DataCollection<object> metadata, out T metadataItem)
        {
            // Null metadata and a missing item are treated alike: the out value gets the type's
            // default and the result is false.
            if (metadata == null || metadata.TryFind(out metadataItem) == false)
            {
                metadataItem = GetDefault<T>();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets metadata or a default value if metadata cannot be found.
        /// </summary>
        /// <typeparam name="T">Type of metadata object to find.</typeparam>
        /// <typeparam name="TResult">Type of value returned by <paramref name="selector"/>.</typeparam>
        /// <param name="metadata">Collection of metadata.</param>
        /// <param name="selector">Method that extracts output value from metadata.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Value obtained from metadata, or <paramref name="defaultValue"/> if metadata
        /// could not be found.</returns>
        public static TResult GetMetadata<T, TResult>(DataCollection<object> metadata, Func<T, TResult> selector, TResult defaultValue)
        {
            // The selector runs only when an item of type T is found; otherwise defaultValue is
            // returned unchanged.
            if (metadata == null)
                return defaultValue;

            T metadataObject;

            if(metadata.TryFind(out metadataObject))
            {
                return selector(metadataObject);
            }

            return defaultValue;
        } 

        /// <summary>
        /// A type can supply its own default through a public static parameterless GetDefault
        /// method, including an inherited one. Its result must be castable to T. Without such a
        /// method, default(T) is used, for example null for a class.
        /// </summary>
        private static T GetDefault<T>()
        {
            object value;

            if (_Defaults.TryGetValue(typeof(T), out value) == false)
            {
                var defaultMethod = typeof(T).GetMethod("GetDefault",
                    BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);

                if(defaultMethod != null)
                {
                    value = defaultMethod.Invoke(null, null);
                }
                else
                {
                    value = default(T);
                }
            }

            return (T)value;
        }
    }
}
