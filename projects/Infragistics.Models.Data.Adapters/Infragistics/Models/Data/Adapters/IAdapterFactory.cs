namespace Infragistics.Models.Data.Adapters {
    /// <summary>
    /// Defines a factory for creating adapters.
    /// </summary>
    public interface IAdapterFactory {
        /// <summary>
        /// Creates an adapter for a given object.
        /// </summary>
        /// <param name="adaptedObject">The adapted object.</param>
        object CreateAdapter(object adaptedObject);
    }
}
