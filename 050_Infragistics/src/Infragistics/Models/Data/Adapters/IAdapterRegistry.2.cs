namespace Infragistics.Models.Data.Adapters {
    using System;

    /// <summary>
    /// Defines a model adapter provider with two methods: one that gets the adapter and performs 
    /// an action on it, and another that gets the adapter and evaluates a function.
    /// </summary>
    public interface IAdapterRegistry {
        /// <summary>
        /// Adapts to.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        IAdapted<TSource> Adapt<TSource>()
            where TSource : class;

        /// <summary>
        /// Gets the adapter, asserting it is convertible to TTarget and performs the corresponding action.
        /// </summary>
        /// <typeparam name="TTarget">The type of the target.</typeparam>
        /// <param name="adaptedObject">The adapted object.</param>
        /// <param name="action">The action.</param>
        /// <exception cref="System.InvalidOperationException">Type of adapter must be subtype of target type.</exception>
        object As<TTarget>(object adaptedObject, Action<TTarget> action)
            where TTarget : class;

        /// <summary>
        /// Gets the adapter, asserting it is convertible to TTarget and perform the given function, returning its result.
        /// </summary>
        /// <typeparam name="TTarget">The type of the target.</typeparam>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="adaptedObject">The adapted object.</param>
        /// <param name="func">The func.</param>
        /// <exception cref="System.InvalidOperationException">Type of adapter must be subtype of target type.</exception>
        TResult As<TTarget, TResult>(object adaptedObject, Func<TTarget, TResult> func)
            where TTarget : class;

        /// <summary>
        /// Unfreezes this instance.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The method requires that the registry has been unfrozen already.</exception>
        IAdapterRegistry Defreeze();

        /// <summary>
        /// Freeze this instance.
        /// </summary>
        IAdapterRegistry Freeze();

        /// <summary>
        /// Gets the adapter for a given target type and adapted object.
        /// </summary>
        TTarget Get<TTarget>(object adaptedObject) where TTarget : class;

        /// <summary>
        /// Gets the adapter for a given target type and adapted object.
        /// </summary>
        /// <param name="target">The type of the target.</param>
        /// <param name="adaptedObject">The adapted object.</param>
        /// <exception cref="System.InvalidOperationException">Type must be one of: AdapterFactory, or Func&lt;TSource, TTarget&gt;, or TTarget, or Type..</exception>
        object Get(Type target, object adaptedObject);

        /// <summary>
        /// Returns true if the component provides the given type; otherwise, returns false if the type is not supported by the component.
        /// </summary>
        bool Provides(object component, Type type);

        /// <summary>
        /// Gets the adapter for a given target type and adapted object and throws an exception if it is not possible.
        /// </summary>
        TTarget Require<TTarget>(object adaptedObject) where TTarget : class;

        /// <summary>
        /// Gets the adapter for a given target type and adapted object and throws an exception if it is not possible.
        /// </summary>
        object Require(Type target, object adaptedObject);

        /// <summary>
        /// Gets the adapter, but allow it to be null.
        /// </summary>
        /// <typeparam name="TTarget">The type of the target.</typeparam>
        /// <param name="adaptedObject">The adapted object.</param>
        /// <param name="action">The action.</param>
        object TryAs<TTarget>(object adaptedObject, Action<TTarget> action)
            where TTarget : class;

        /// <summary>
        /// Gets the adapter, but allow it to be null.
        /// </summary>
        /// <param name="adaptedObject">The adapted object.</param>
        TResult TryAs<TTarget, TResult>(object adaptedObject, Func<TTarget, TResult> func)
            where TTarget : class;
    }
}
