namespace Infragistics.Prototypes.Services
{
    using System.ComponentModel.Composition;

    using Infragistics.Models.Presentation.Adapters;
    using Infragistics.Models.Data.Adapters;
    using Infragistics.Models.Data;

    /// <summary>
    /// Modules are used to discover dependency types via attribute tags on types using IoC frameworks.  Attributes
    /// appropriate to the container are to be tagged along with the attribute representing a module type
    /// so that the module  type's <see cref="IModule.Register"/> method can be invoked at the appropriate time within the
    /// container's life cycle.
    /// 
    /// Modules only need to register their types with their containers and leave error handling to the
    /// container itself.
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Registers with the given library.
        /// </summary>
        /// <param name="factory">The factory.</param>
        void Register(DependenciesFactory factory);
    }
}
