using System;

namespace Infragistics.Models.Data.Adapters {
    /// <summary>
    /// Alternate instance of <see cref="Adapter"/>, providing an easy way to regsiter and use optional adapters for types.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// Instances of this registry can be created explicitly, or via dependency injection from the configured <see cref="DependenciesFactory"/>.  In general,
    /// Instance.Require(x).DoSomething() is preferred to xyz.Adaption.Require(x, type).DoSomething().
    /// </para>
    /// <para class="body">
    /// The registry must be unfozen while configuring adapters, and frozen when using adapters.  
    /// </para>
    /// </remarks>
	public interface IAdapterRegistry {
		/// <summary>
		/// Gets or sets an optional <see cref="DependenciesFactory"/>, used to create dependencies for adapters (e.g., to resolve a service in a <c>Func</c> delegate).
		/// </summary>
		DependenciesFactory DependenciesFactory { get; set; }

		/// <summary>
		/// Gets whether this registry is frozen, and no changes can be made.
		/// </summary>
		bool Frozen { get; }


		/// <summary>
		/// Registers optional adaption to an interface <c>IAdaptedType</c>.
		/// </summary>
		/// <typeparam name="TSource">Type for which adaption registered.</typeparam>
		/// <returns>Interface adapted for registration.</returns>
		IAdapted<TSource> Adapt<TSource>() where TSource : class;

		/// <summary>
		/// Gets adapted instance if available, and calls action on it; otherwise, does nothing and returns object unchanged.
		/// </summary>
		/// <typeparam name="TTarget">The interface adapted to.</typeparam>
		/// <param name="adaptedObject">The object to adapt.</param>
		/// <param name="action">The action to perform on the adapter.</param>
		/// <returns>The original object passed.</returns>
		object As<TTarget>(object adaptedObject, Action<TTarget> action) where TTarget : class;

        /// <summary>
        /// Gets adapted instance if available, and returns the result of the passed function. Throws an exception if the instance is not adaptable.
        /// </summary>
        /// <typeparam name="TTargetType">The interface adapted to.</typeparam>
        /// <typeparam name="TResult">The returned type.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <param name="function">Action to perform on the adapter.</param>
        /// <returns>The result of the given function.</returns>
        TResult As<TTargetType, TResult>(object adaptedObject, Func<TTargetType, TResult> function) where TTargetType : class;

		/// <summary>
		/// Gets an adapted instance object. 
		/// </summary>
		/// <param name="target">The interface adapted to.</param>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Null if the instance is not adaptable.</returns>
		object Get(Type target, object adaptedObject);

		/// <summary>
		/// Gets an adapted instance object. 
		/// </summary>
		/// <typeparam name="TTarget">The interface adapted to.</typeparam>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Null if the instance is not adaptable.</returns>
		TTarget Get<TTarget>(object adaptedObject) where TTarget : class;

        /// <summary>
        /// Determines whether the adapter provides the target interface.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="type">The type.</param>
        /// <returns>True if adapted type is supported by the object, otherwise false.</returns>
        bool Provides(object component, Type type);

		/// <summary>
		/// Gets an adapted instance object. 
		/// </summary>
		/// <param name="target">The interface adapted to.</param>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Throws <see cref="NoAvailableAdapterException"/> if the object is not available.</returns>
		object Require(Type target, object adaptedObject);

		/// <summary>
		/// Gets an adapted instance object, throwing if none is found. 
		/// </summary>
		/// <typeparam name="TTarget">The interface adapted to.</typeparam>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Throws <see cref="NoAvailableAdapterException"/> if the object is not available.</returns>
		TTarget Require<TTarget>(object adaptedObject) where TTarget : class;

        /// <summary>
        /// Gets adapted instance if available, and calls action on it; otherwise, does nothing and returns object unchanged.
        /// </summary>
        /// <typeparam name="TTarget">The interface adapted to.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <param name="action">The action to perform on the adapter.</param>
        /// <returns>The original object passed.</returns>
        object TryAs<TTarget>(object adaptedObject, Action<TTarget> action) where TTarget : class;

        /// <summary>
        /// Gets adapted instance if available, and returns the result of the passed function. Throws an exception if the instance is not adaptable.
        /// </summary>
        /// <typeparam name="TTarget">The interface adapted to.</typeparam>
        /// <typeparam name="TResult">The returned type.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <param name="function">Action to perform on the adapter.</param>
        /// <returns>The result of the given function.</returns>
        TResult TryAs<TTarget, TResult>(object adaptedObject, Func<TTarget, TResult> function) where TTarget : class;

        /// <summary>
        /// Removes all cached data: call after adding new adapters.
        /// </summary>
        /// <returns>This instance, for chaining.</returns>
        IAdapterRegistry Defreeze();

        /// <summary>
        /// Marks the registry as frozen, allowing it to be used and preventing changing by new registrations.
        /// </summary>
        /// <returns>This instance, for chaining.</returns>
        IAdapterRegistry Freeze();
	}

	/// <summary>
	/// Utility class exposing results of <see cref="AdapterRegistry.Adapt{TSource}"/>, exposing methods to register optional adaption to an interface.
	/// </summary>
	/// <typeparam name="TSource">Type for which adaption registered.</typeparam>
	public interface IAdapted<TSource> where TSource : class {
		/// <summary>
		/// Registers optional adaption to an interface <c>IAdaptedType</c>.
		/// </summary>
		/// <typeparam name="TTargetType">Interface type that adapter may provide.</typeparam>
		/// <returns>Interface adapted for registration.</returns>
		IAdaptTo<TSource, TTargetType> To<TTargetType>() where TTargetType : class;

		/// <summary>
		/// Registers an optional adapter that can produce the same interface.
		/// </summary>
		/// <typeparam name="TAdapter">Adapter expected to support same interface.</typeparam>
		/// <param name="init">Optional initialization callback, to set up additional service locator registrations, etc.</param>
		/// <returns>Adapter registry, unchanged.</returns>
		/// <remarks>
		/// <para class="body">
		/// Final execution is the same as if configured by calling 
		/// Adapt&lt;TSource&gt;().With&lt;TSource,TAdapter&gt;(...).
		/// </para>
		/// </remarks>
		IAdapterRegistry With<TAdapter>(Action<TAdapter> init = null);
	}
}
