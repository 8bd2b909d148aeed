namespace Infragistics.Models.Data.Adapters {
    /// <summary>
    /// Defines a <see cref="IAdapterFactory" /> that can be typesafe for the type of adapted object.
    /// </summary>
    public interface IAdapterFactory<in TSource, out TTargetType> 
        : IAdapterFactory
        where TSource : class
        where TTargetType : class {
        /// <summary>
        /// Creates an adapter for the given adapted object.
        /// </summary>
        /// <param name="adaptedObject">Object to create the adapter for.</param>
        TTargetType CreateAdapter(TSource adaptedObject);
    }
}
