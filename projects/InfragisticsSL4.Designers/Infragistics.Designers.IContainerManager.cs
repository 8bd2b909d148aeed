using Infragistics.Designers.Services;

namespace Infragistics.Designers
{
    /// <summary>
    /// Provides contract for managing the public and private service containers.
    /// </summary>
    public interface IContainerManager
    {
        /// <summary>
        /// Gets or sets whether public services are enabled.
        /// </summary>
        bool EnablePublicServices { get; set; }

        /// <summary>
        /// Gets the public container services.
        /// </summary>
        IContainerServices PublicContainerService { get; }

        /// <summary>
        /// Gets the private container services.
        /// </summary>
        IContainerServices PrivateContainerService { get; }
    }
}
