using Infragistics.Models.Data.Adapters;

namespace Infragistics.Prototypes.Services
{

    /// <summary>
    /// Defines the interface for a backend module
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Registers dependencies using the specified service container
        /// </summary>
        void Register(DependenciesFactory factory);
    }
}
