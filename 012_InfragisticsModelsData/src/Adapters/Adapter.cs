using System;

namespace Infragistics.Models.Data.Adapters
{
    /// <summary>
    /// Provides static members for working with type adapters.
    /// </summary>
    public static class Adapter
    {
        /// <summary>
        /// Begins an adaptation for a specified source type.
        /// </summary>
        /// <typeparam name="TSource">The source type to adapt.</typeparam>
        /// <returns>An <see cref="IAdapted{T}">adapted object</see> for making adaptations of the specified type.</returns>
        /// <remarks>
        /// This is a convenience method that is equivalent to calling <see cref="AdapterRegistry.Adapt{TSource}()"/>
        /// on the <see cref="Instance"/> singleton.
        /// </remarks>
        public static IAdapted<TSource> Adapt<TSource>()
            where TSource : class
        {
            // Every static member of this class forwards to the shared Instance registry, so
            // factories registered on Instance are the ones these calls see.
            return Instance.Adapt<TSource>();
        }
        
        /// <summary>
        /// Runs a specified action on the adapter of a specified type for a given adapted object.
        /// </summary>
        /// <typeparam name="TTargetType">The target type of the adapter to retrieve.</typeparam>
        /// <param name="adaptedObject">The object for which the adapter may be retrieved.</param>
        /// <param name="action">The action to run on the adapter.</param>
        /// <returns>The same object.</returns>
        public static object As<TTargetType>(object adaptedObject, Action<TTargetType> action)
            where TTargetType : class
        {
            // Forwards to the shared registry; the adapted object itself is returned so calls can
            // be chained.
            return Instance.As(adaptedObject, action);
        }
        
        /// <summary>
        /// Evalutates a specified function with the adapter of a specified type for a given adapted object,
        /// returning its result.
        /// </summary>
        /// <typeparam name="TTargetType">The target type of the adapter to retrieve.</typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="adaptedObject">The object for which the adapter may be retrieved.</param>
        /// <param name="function">The function to evaluate on the adapter.</param>
        /// <returns>The returned value of the evaluated function.</returns>
        public static TResult As<TTargetType, TResult>(object adaptedObject, Func<TTargetType, TResult> function)
            where TTargetType : class
        {
            // Forwards to the shared registry and returns whatever the function returns.
            return Instance.As(adaptedObject, function);
        }

        /// <summary>
        /// Returns the adapter of a specified type for a given adapted object, or <see langword="null"/>
        /// if no such adapter exists.
        /// </summary>
        /// <typeparam name="TTargetType">The target type of the adapter to retrieve.</typeparam>
        /// <param name="adaptedObject">The object for which the adapter may be retrieved.</param>
        /// <returns><Para>An adapter of the given type for the specified adapted object.</Para>
        /// <Para><see langword="null"/> if no such adapter exists.</Para></returns>
        public static TTargetType Get<TTargetType>(object adaptedObject)
            where TTargetType : class
        {
            // Forwards to the shared registry; a missing adapter yields null rather than an
            // exception.
            return Instance.Get<TTargetType>(adaptedObject);
        }
        
        /// <summary>
        /// Determines whether an object supports an adapter of a specified type.
        /// </summary>
        /// <param name="component">The object to test.</param>
        /// <param name="targetType">The type of the adapter to check for support.</param>
        /// <returns><see langword="true"/> if the object supports the adapter
        /// of the specified type; otherwise <see langword="false"/>.</returns>
        /// <remarks>
        /// In order for an adapter to be supported by an object, there must be a registered adapter factory
        /// capable of generating an adapter of that type for objects of this type. An adapter is created
        /// only if there an adapter factory exists for that type, this is independent of whether the target
        /// type of that adapter factory matches the specifid type, which coult be a subtype of its type.
        /// </remarks>
        public static bool Provides(object component, Type targetType)
        {
            // Forwards to the shared registry; support depends on a factory being found for the
            // object's type, not on the factory's declared target type.
            return Instance.Provides(component, targetType);
        }
        
        /// <summary>
        /// Returns the adapter of a specified type for a given adapted object and throws an excption
        /// if it does not exist.
        /// </summary>
        /// <typeparam name="TTargetType">The target type of the adapter to retrieve.</typeparam>
        /// <param name="adaptedObject">The object for which the adapter may be retrieved.</param>
        /// <returns>An adapter of the given type for the specified adapted object.</returns>
        /// <exception cref="FactoryException">
        /// No adapter by the specified type is registered to the adapted object. To prevent this, make sure
        /// to register adapter factories for adapters you wish to work with at application initialization.
        /// </exception>
        public static TTargetType Require<TTargetType>(object adaptedObject)
            where TTargetType : class
        {
            // Forwards to the shared registry, which throws FactoryException when no adapter is
            // found.
            return Instance.Require<TTargetType>(adaptedObject);
        }

        /// <summary>
        /// Runs a specified action on the adapter of a specified type for a given adapted object
        /// if it exists.
        /// </summary>
        /// <typeparam name="TTargetType">The target type of the adapter to retrieve.</typeparam>
        /// <param name="adaptedObject">The object for which the adapter may be retrieved.</param>
        /// <param name="action">The action to run on the adapter.</param>
        /// <returns>The same object.</returns>
        public static object TryAs<TTargetType>(object adaptedObject, Action<TTargetType> action)
            where TTargetType : class
        {
            // Forwards to the shared registry; when no adapter exists the action is not run and
            // the object is still returned.
            return Instance.TryAs(adaptedObject, action);
        }
        
        /// <summary>
        /// Evalutates a specified function with the adapter of a specified type for a given adapted object,
        /// returning its result, or <see langword="null"/> if no such adapter exists.
        /// </summary>
        /// <typeparam name="TTargetType">The target type of the adapter to retrieve.</typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="adaptedObject">The object for which the adapter may be retrieved.</param>
        /// <param name="function">The function to evaluate on the adapter.</param>
        /// <returns><Para>The returned value of the evaluated function.</Para>
        /// <Para><see langword="null"/> if no adapter was used.</Para></returns>
        public static TResult TryAs<TTargetType, TResult>(object adaptedObject, Func<TTargetType, TResult> function)
            where TTargetType : class
        {
            // Forwards to the shared registry; when no adapter exists the function is not run and
            // the default of TResult is returned.
            return Instance.TryAs(adaptedObject, function);
        }

        /// <summary>
        /// The singleton instance used to adapt objects via their own types.
        /// </summary>
        public static readonly AdapterRegistry Instance = new AdapterRegistry();
    }
}
