using System;

namespace Infragistics.Models.Data.Adapters {
	/// <summary>
	/// Interface for describing the target of registering an optional adapter for an interface.
	/// </summary>
	/// <typeparam name="TSource">Un-adapted type.</typeparam>
	/// <typeparam name="TTarget">Type that ultimately gets the adaption moniker.</typeparam>
	public interface IAdaptTo<TSource, TTarget>
		where TTarget : class
		where TSource : class {
        /// <summary>
        /// Registers a delegate used by <see cref="Adapter.Get{TTargetType}(object)"/> to construct an adapter for a particular interface.
        /// </summary>
        /// <param name="factory">The factory used to create the adapter type.</param>
        /// <returns>Completed registry.</returns>
        IAdapterRegistry With(IAdapterFactory<TSource, TTarget> factory);

		/// <summary>
		/// Registers a delegate used by <see cref="Adapter.Get{TTargetType}(object)"/> to construct an adapter for a particular interface.
		/// </summary>
		/// <param name="factory">The factory used to create the adapter type.</param>
		/// <returns>Completed registry.</returns>
		IAdapterRegistry With(Func<TSource, TTarget> factory);

		/// <summary>
		/// Registers an existing instance to always adapt to an interface.
		/// </summary>
		/// <param name="instance">The adapter instance.</param>
		/// <returns>Completed registry.</returns>
		IAdapterRegistry With(TTarget instance);

		/// <summary>
		/// Registers a type that must extend <c>TTargetType</c> as the adapter for many particular adaption interface. 
		/// </summary>
		/// <typeparam name="TAdapter">Adapter type to register.</typeparam>
		/// <param name="init">Optional initialization action.</param>
		/// <returns>Completed registry.</returns>
		IAdapterRegistry With<TAdapter>(Action<TAdapter> init = null) 
			where TAdapter : TTarget;

		/// <summary>
		/// Registers that no adapter is available for the particular interface, and that it should not be searched for via inheritance.
		/// </summary>
		/// <returns>Configured registry.</returns>
		IAdapterRegistry Disabled();
	}
}
