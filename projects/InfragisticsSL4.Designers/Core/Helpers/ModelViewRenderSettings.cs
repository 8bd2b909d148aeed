using Infragistics.Designers.Services;
using Infragistics.Models.Presentation;

namespace Infragistics.Designers.Core.Helpers
{
    /// <summary>
    /// The render settings the model view layer passes to the renderer: the presentation settings
    /// plus the container services of the design surface that renders.
    /// </summary>
    public class ModelViewRenderSettings : RenderSettings
    {
        /// <summary>
        /// Gets or sets the container services of the design surface that renders.
        /// </summary>
        public IContainerServices ContainerServices { get; set; }
    }
}
