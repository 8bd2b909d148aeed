namespace Infragistics.Prototypes.Documents.Services
{
    using System;
    using Models.Data;
    using Models.Data.Adapters;

    /// <summary>Adapter container service. Proxy for <see cref="AdapterRegistry"/>.</summary>
    public class AdapterService
    {
        #region Member Variables

        /// <summary>
        /// Every call on this service is forwarded to this registry, so the service adds no lookup
        /// rules of its own and only reflects whatever the registry holds.
        /// </summary>
        private readonly AdapterRegistry _adapterRegistry;

        #endregion // Member Variables

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="AdapterService"/> class.</summary>
        /// <param name="adapterRegistry">The container.</param>
        public AdapterService(AdapterRegistry adapterRegistry)
        {
            // The registry is stored as given with no null check; a null registry makes every
            // later call fail instead of this constructor.
            this._adapterRegistry = adapterRegistry;
        }

        #endregion // Constructor

        #region Methods

        /// <summary>Creates a component that can adapt the specified model.</summary>
        /// <typeparam name="TSource">The type of model to be adapted.</typeparam>
        /// <returns>An adapter.</returns>
        public IAdapted<TSource> Adapt<TSource>() where TSource : class
        {
            // The registry decides what the returned adapter does, so this method has no behaviour
            // of its own to keep in step.
            return this._adapterRegistry.Adapt<TSource>();
        }

        /// <summary>Calls the specified <paramref name="action"/> on the adapter for the
        /// specified <paramref name="adaptedObject"/> if it is able to create one.</summary>
        /// <typeparam name="TTarget">The type of the target adapter to be produced.</typeparam>
        /// <param name="adaptedObject">An object to be adapted.</param>
        /// <param name="action">An <see cref="Action&lt;TTarget&gt;"/> that will be called to use the adapter.</param>
        /// <returns>The adapter that was produced, if any, or <c>null</c>.</returns>
        public object As<TTarget>(object adaptedObject, Action<TTarget> action) where TTarget : class
        {
            // The generic argument is inferred from the action, so the registry's matching As
            // overload is chosen by the delegate type.
            return this._adapterRegistry.As(adaptedObject, action);
        }

        /// <summary>Calls the specified <paramref name="function"/> on the adapter for the
        /// specified <paramref name="adaptedObject"/> if it is able to create one.
        /// </summary>
        /// <typeparam name="TTarget">The type of the target adapter to be produced.</typeparam>
        /// <typeparam name="TResult">The type of the return type of the function.</typeparam>
        /// <param name="adaptedObject">An object to be adapted.</param>
        /// <param name="function">
        /// A <see cref="Func{TTarget,TResult}"/> that will be called to use the adapter.
        /// </param>
        /// <returns>The return value of the function if one could be produced, otherwise <c>null</c>.</returns>
        public TResult As<TTarget, TResult>(object adaptedObject, Func<TTarget, TResult> function) where TTarget : class
        {
            // Because TResult is not constrained to a class, a failed adaptation can only yield
            // the default of TResult, which is null only for reference types.
            return this._adapterRegistry.As(adaptedObject, function);
        }

        /// <summary>Gets an adapter of the specified type from the specified object.</summary>
        /// <typeparam name="TTargetType">The type of adapter to retrieve.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <returns>The adapter, if it is supported; otherwise, <c>null</c>.</returns>
        public TTargetType Get<TTargetType>(object adaptedObject) where TTargetType : class
        {
            // Get, Require and TryAs differ only in how the registry reports a missing adapter;
            // callers pick the method by whether a miss is expected.
            return this._adapterRegistry.Get<TTargetType>(adaptedObject);
        }

        /// <summary>Determines whether there is an adapter for the specified type.</summary>
        /// <param name="component">The component containing adapters.</param>
        /// <param name="targetType">The type to adapt to.</param>
        /// <returns><c>true</c> if the component can adapt to the specified type; otherwise, <c>false</c>.</returns>
        public bool Provides(object component, Type targetType)
        {
            // Checks the component against a runtime Type, for callers that do not know the target
            // type at compile time.
            return this._adapterRegistry.Provides(component, targetType);
        }

        /// <summary>Gets an adapter of the specified type from the specified object.</summary>
        /// <typeparam name="TTargetType">The type of adapter to retrieve.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <returns>The adapter, if it is supported; otherwise, an exception will be thrown.</returns>
        /// <exception cref="InvalidOperationException">
        /// The specified adapter is not supported by the specified component.
        /// </exception>
        public TTargetType Require<TTargetType>(object adaptedObject) where TTargetType : class
        {
            // Use this when a missing adapter means a programming error, since the registry
            // reports it by throwing rather than returning null.
            return this._adapterRegistry.Require<TTargetType>(adaptedObject);
        }

        /// <summary>Calls the specified action on the adapter for the specified object if it is able to create one.</summary>
        /// <typeparam name="TTargetType">The type of the target adapter.</typeparam>
        /// <param name="adaptedObject">The object to be adapted.</param>
        /// <param name="action">An <see cref="Action&lt;TTargetType&gt;"/> that will be called if adaptation succeeds.</param>
        /// <returns>The adapted component, if any, otherwise <c>null</c>.</returns>
        public object TryAs<TTargetType>(object adaptedObject, Action<TTargetType> action) where TTargetType : class
        {
            // Passes straight through; any difference from As lies only in the registry.
            return this._adapterRegistry.TryAs(adaptedObject, action);
        }

        /// <summary>Calls the specified function on the adapter for the specified object if it is able to create one.
        /// </summary>
        /// <typeparam name="TTargetType">The type of the target adapter.</typeparam>
        /// <typeparam name="TResult">The type of the return value of the function to call.</typeparam>
        /// <param name="adaptedObject">The object to adapt.</param>
        /// <param name="function">
        /// A <see cref="Func{TTargetType,TResult}"/> that will be called if adaptation succeeds.
        /// </param>
        /// <returns>The return value of the function if adaptation succeeds, otherwise <c>null</c>.</returns>
        public TResult TryAs<TTargetType, TResult>(object adaptedObject, Func<TTargetType, TResult> function) where TTargetType : class
        {
            // Passes straight through, like the other TryAs overload.
            return this._adapterRegistry.TryAs(adaptedObject, function);
        }

        #endregion // Methods
    }
}
