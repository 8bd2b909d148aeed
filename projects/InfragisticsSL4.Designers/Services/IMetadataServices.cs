using System;
using Infragistics.Designers.Metadata;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// The service, providing access to the metadata collection.
    /// </summary>
    public interface IMetadataServices
    {
        /// <summary>
        /// Occurs when the metadata has been changed.
        /// </summary>
        event EventHandler MetadataChanged;

        /// <summary>
        /// Gets the general metadata.
        /// </summary>
        GeneralMetadataInstance GeneralMetadata { get; }

		/// <summary>
		/// Gets the type metadata for the specific <typeparamref name="T"/>.
		/// </summary>	
		/// <typeparam name="T">The type to get the metadata for.</typeparam>
		/// <returns>The metadata of the given type.</returns>
		TypeMetadataInstance GetTypeMetadata<T>();

        /// <summary>
        /// Gets the type metadata for the specific <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The value specifying the type.</param>
        /// <returns>The metadata of the given type.</returns>
        TypeMetadataInstance GetTypeMetadata(Type type);
    }
}
