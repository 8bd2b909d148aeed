using Infragistics.Models.Data.Adapters;

namespace Infragistics.Designers
{
    /// <summary>
    /// Provides access to a <see cref="DependenciesFactory"/> instance.
    /// </summary>
    public interface IDependencyFactoryContainerServices
    {
        /// <summary>
        /// Gets the dependencies factory.
        /// </summary>
        DependenciesFactory Factory { get; }
    }
}
