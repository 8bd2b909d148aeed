/*
 * Final step of a fluent adapter registration: each With overload says how a TTarget is obtained
 * for a TSource and returns an IAdapterRegistry.
 */
namespace Infragistics.Models.Data.Adapters {
    using System;

    /// <summary>
    /// Builds the type of the source.
    /// </summary>
    public interface IAdaptTo<TSource, TTarget>
        where TSource : class
        where TTarget : class {
        /// <summary>
        /// TAdapter must derive from TTarget; init may be left null.
        /// </summary>
        IAdapterRegistry With<TAdapter>(Action<TAdapter> init = null)
            where TAdapter : TTarget;

        IAdapterRegistry With(IAdapterFactory<TSource, TTarget> factory);

        IAdapterRegistry With(Func<TSource, TTarget> factory);

        IAdapterRegistry With(TTarget singletonAdapter);
    }
}
