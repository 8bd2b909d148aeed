namespace Infragistics.Models.Data.Adapters {
    using System;

    /// <summary>
    /// Builds the type of the source.
    /// </summary>
    public interface IAdapted<TSource>
        where TSource : class {
        /// <summary>
        /// Selects the target type; the registration is finished by a With call on the result.
        /// </summary>
        IAdaptTo<TSource, TTarget> To<TTarget>()
            where TTarget : class;

        /// <summary>
        /// Unlike IAdaptTo.With, TAdapter carries no constraint here.
        /// </summary>
        IAdapterRegistry With<TAdapter>(Action<TAdapter> init = null);
    }
}
