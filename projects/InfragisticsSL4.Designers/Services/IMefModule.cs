using System.Collections.Generic;
using System.ComponentModel.Composition.Primitives;
using System.Reflection;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// The interface containing the assemblies and parts to be composed within the required MEF container.
    /// </summary>
    public interface IMefModule
    {
        /// <summary>
        /// Gets the identifier of the metadata.
        /// </summary>
        string SurfaceId { get; }

        /// <summary>
        /// Gets the part of the module that should be added as a public member of the container.
        /// </summary>
        ComposablePartCatalog GetCustomPublicCatalog();

        /// <summary>
        /// Gets the metadata assemblies.
        /// </summary>
        IEnumerable<Assembly> GetMetadataAssemblies();

        /// <summary>
        /// Gets the public assemblies of the module.
        /// </summary>
        IEnumerable<Assembly> GetPublicAssemblies();

        /// <summary>
        /// Gets the private assemblies of the module.
        /// </summary>
        IEnumerable<Assembly> GetPrivateAssemblies();
    }
}
