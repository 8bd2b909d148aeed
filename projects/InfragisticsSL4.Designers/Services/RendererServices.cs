using System;
using System.ComponentModel.Composition;

using Infragistics.Models.Data;
using Infragistics.Models.Presentation;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// Provides common <see cref="Renderer"/> services for all designer contexts.
	/// </summary>
	[Export(typeof(IRendererServices))]
    [PartMetadata("Accessibility", "PrivateAsPublicPart")]
	public class RendererServices : IRendererServices
	{
        #region Ctor and Fields

        /// <summary>
        /// Rendering goes through the RenderManager, so settings defaulting and the configured
        /// owner apply here too.
        /// </summary>
        private readonly RenderManager _renderManager;

        [ImportingConstructor]
        internal RendererServices(RenderManager renderManager)
        {
            _renderManager = renderManager;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Renders the specified <see cref="DataObject"/> and attaches all the change listeners.
        /// </summary>
        /// <param name="obj">the <see cref="DataObject"/> being rendered.</param>
        public RenderedObject Render(DataObject obj)
        {
            // Null settings become the defaults in RenderManager; no pre-notification callback is
            // used.
            return Render(obj, null, null);
        }

        /// <summary>
        /// Initializes the rendering of the specified <paramref name="obj"/> that generates a UIElement with
        /// attached model and <see cref="ViewTemplate"/> with the specified <paramref name="settings"/>.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="DataObject"/> that will proved event for the rendered object.
        /// </param>
        /// <param name="settings">
        /// The <see cref="RenderSettings"/> that will specify the internals for the rendered object.
        /// </param>
        /// <param name="beforeNotifying">
        /// The callback action that will be performed before notifying the container of the new rendered object.
        /// </param>
        /// <returns>
        /// Returns the <see cref="RenderedObject"/> containing the <see cref="DataObject"/>, 
        /// <see cref="UIElement"/> and <see cref="ViewTemplate"/> that were created.
        /// </returns>
        public RenderedObject Render(DataObject obj, RenderSettings settings, Action<RenderedObject> beforeNotifying)
        {
            // Passes straight through; settings may be null.
            return _renderManager.Render(obj, settings, beforeNotifying);
        }

        #endregion
	}
}
