using System;

namespace Infragistics.Models.Data.Adapters
{
    /// <summary>
    ///     This is a static proxy object to default adapter registry.
    /// </summary>
    public static class Adapter
    {
        /// <summary>
        ///     Global or default adapter registry.
        /// </summary>
        public static readonly AdapterRegistry Instance = new AdapterRegistry();

        /// <summary>
        ///     Creates an adapter for the specified type of adapted object.
        /// </summary>
        /// <typeparam name="TSource">Type of the adapted object.</typeparam>
        /// <returns>Adapter class to be used for expressing the target adapter.</returns>
        public static IAdapted<TSource> Adapt<TSource>() where TSource : class
        {
            // Each call returns a new builder bound to the shared Instance, so registrations made
            // through it land in the global registry.
            return Instance.Adapt<TSource>();
        }

        /// <summary>
        ///     Calls <paramref name="action" /> if an adapter is found for the specified
        ///     adapted object.
        /// </summary>
        /// <typeparam name="TTargetType">Target interface type to which cast to.</typeparam>
        /// <param name="adaptedObject">Object that will be adapted and to which the <paramref name="action" /> is with.</param>
        /// <param name="action">Action to be executed.</param>
        /// <returns>Original object for which the call is made.</returns>
        public static object As<TTargetType>(object adaptedObject, Action<TTargetType> action) where TTargetType : class
        {
            // Goes through Require, so a missing adapter throws NoAvailableAdapterException
            // instead of skipping the action; the original object is returned, not the adapter.
            return Instance.As(adaptedObject, action);
        }

        /// <summary>
        ///     Calls <paramref name="function" /> if an adapter is found for the specified
        ///     adapted object.
        /// </summary>
        /// <typeparam name="TTargetType">Target interface type to which cast to.</typeparam>
        /// <typeparam name="TResult">Resulting value type.</typeparam>
        /// <param name="adaptedObject">Object that will be adapted and to which the <paramref name="function" /> is with.</param>
        /// <param name="function">Function to be executed.</param>
        /// <returns>Default value of <typeparamref name="TResult" /> or the result value of the function call.</returns>
        public static TResult As<TTargetType, TResult>(object adaptedObject, Func<TTargetType, TResult> function)
            where TTargetType : class
        {
            // Throws when no adapter fits, so unlike TryAs the result is never silently defaulted.
            return Instance.As(adaptedObject, function);
        }

        /// <summary>
        ///     Casts the specified object to the specified type using registered adapters if
        ///     needed.
        /// </summary>
        /// <typeparam name="TTargetType">Target interface type to which cast to.</typeparam>
        /// <param name="adaptedObject">Object that is the actual source for which the adapter is created..</param>
        /// <returns>
        ///     <c>null</c> if the <paramref name="adaptedObject" /> is <c>null</c>, the
        ///     object itself if directly implements the required interface or an created adapter
        ///     for the target interface type.
        /// </returns>
        public static TTargetType Get<TTargetType>(object adaptedObject) where TTargetType : class
        {
            // A null object yields null, and an object that already implements the target is
            // returned as is without consulting adapters.
            return Instance.Get<TTargetType>(adaptedObject);
        }

        /// <summary>
        ///     Try to cast the specified object to the specified type with the registered adapters.
        /// </summary>
        public static bool Provides(object component, Type targetType)
        {
            // Returns false for a null component; only checks that a factory exists and never
            // builds an adapter.
            return Instance.Provides(component, targetType);
        }

        /// <summary>
        ///     Casts the specified object to the target interface or delegate type or
        ///     throws an exception if adapter for the specified interface/delegate type is not
        ///     found.
        /// </summary>
        /// <typeparam name="TTargetType">Target interface type to which cast to.</typeparam>
        /// <param name="adaptedObject">Object that is the actual source for which the adapter is created..</param>
        /// <returns>The object if it is of the desired target interface type or a cast to it value.</returns>
        /// <exception cref="NoAvailableAdapterException">
        ///     If no adapter is available for the desired
        ///     <typeparamref name="TTargetType" /> and <paramref name="adaptedObject" />.
        /// </exception>
        public static TTargetType Require<TTargetType>(object adaptedObject) where TTargetType : class
        {
            // A null object yields null here rather than an exception, so callers still need a
            // null check.
            return Instance.Require<TTargetType>(adaptedObject);
        }

        /// <summary>
        ///     Calls <paramref name="action" /> if an adapter is found for the specified
        ///     adapted object.
        /// </summary>
        /// <typeparam name="TTargetType">Target interface type to which cast to.</typeparam>
        /// <param name="adaptedObject">Object that will be adapted and to which the <paramref name="action" /> is with.</param>
        /// <param name="action">Action to be executed.</param>
        /// <returns>Original object for which the call is made.</returns>
        public static object TryAs<TTargetType>(object adaptedObject, Action<TTargetType> action) where TTargetType : class
        {
            // The action is skipped when Get finds no adapter; the original object is returned
            // either way.
            return Instance.TryAs(adaptedObject, action);
        }

        /// <summary>
        ///     Calls <paramref name="function" /> if an adapter is found for the specified
        ///     adapted object.
        /// </summary>
        /// <typeparam name="TTargetType">Target interface type to which cast to.</typeparam>
        /// <typeparam name="TResult">Resulting value type.</typeparam>
        /// <param name="adaptedObject">Object that will be adapted and to which the <paramref name="function" /> is with.</param>
        /// <param name="function">Function to be executed.</param>
        /// <returns>Default value of <typeparamref name="TResult" /> or the result value of the function call.</returns>
        public static TResult TryAs<TTargetType, TResult>(object adaptedObject, Func<TTargetType, TResult> function)
            where TTargetType : class
        {
            // Yields default of TResult when no adapter is found, so a null or zero result may
            // mean either outcome.
            return Instance.TryAs(adaptedObject, function);
        }
    }
}
