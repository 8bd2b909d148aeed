using Infragistics.Models.Data.Adapters;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// Represents the contract for all types that can contribute to initializing and populating <see cref="DependenciesFactory"/>
    /// with dependencies for various types that expose aggregated member data in their BAML.
    /// </summary>
    public interface IDependenciesModule
    {
        /// <summary>
        /// Allows to register arbitrary dependencies on an instance of <see cref="DependenciesFactory"/>.
        /// </summary>
        /// <param name="factory">Factory instance being initialized.</param>
        void RegisterDependencies(DependenciesFactory factory);
    }
}
