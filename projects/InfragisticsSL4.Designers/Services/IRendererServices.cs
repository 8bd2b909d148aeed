using System;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// The service, rendering the given models into a tree of visuals.
    /// </summary>
    public interface IRendererServices
    {
        /// <summary>
        /// Renders the given model to the visual tree using the specified render settings.
        /// </summary>
        /// <param name="obj">The model to render.</param>
        /// <param name="settings">The render settings to be used during the rendering.</param>
        /// <param name="beforeNotifying">The action to be performed before the changes will be notified.</param>
        /// <returns>The rendered object that represents the rendered view of the model.</returns>
        RenderedObject Render(DataObject obj, RenderSettings settings, Action<RenderedObject> beforeNotifying);

        /// <summary>
        /// Renders the specified model to the visual tree using the default render settings.
        /// </summary>
        /// <param name="obj">The model to render.</param>
        /// <returns>The rendered object that represents the rendered view of the model.</returns>
        RenderedObject Render(DataObject obj);
    }
}
