using System;
using System.ComponentModel.Composition;
using System.Windows;

using Infragistics.Models.Data;
using Infragistics.Models.Presentation;

namespace Infragistics.Designers
{
    /// <summary>
    /// Shared renderer entry point. Private accessibility keeps this part out of other assemblies'
    /// imports.
    /// </summary>
    [Export]
    [PartMetadata("Accessibility", "Private")]
    public class RenderManager
    {
        #region Ctor and Fields

        private DataRenderer _dataRenderer;
        private FrameworkElement _renderOwner;

        public RenderManager()
        {
            _dataRenderer = new DataRenderer();    
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Replaces the renderer and sets the owner passed to every later render; until called, the
        /// owner stays null and a default renderer is used.
        /// </summary>
        public void ConfigureRenderer(DataRenderer renderer, FrameworkElement renderOwner)
        {
            _dataRenderer = renderer;
            _renderOwner = renderOwner;
        }

        /// <summary>
        /// Initializes the rendering of the specified <paramref name="dataObject"/> that generates a UIElement with
        /// attached model and <see cref="ViewTemplate"/> with the specified <paramref name="settings"/>.
        /// </summary>
        /// <param name="dataObject">
        /// The <see cref="DataObject"/> that will proved event for the rendered object.
        /// </param>
        /// <param name="settings">
        /// The <see cref="RenderSettings"/> that will specify the internals for the rendered object.
        /// </param>
        /// <returns>
        /// Returns the <see cref="RenderedObject"/> containing the <see cref="DataObject"/>, 
        /// <see cref="UIElement"/> and <see cref="ViewTemplate"/> that were created.
        /// </returns>
        public RenderedObject Render(DataObject dataObject, RenderSettings settings)
        {
            // Null settings fall back to the defaults; no callback runs before the container is
            // notified.
            return this.Render(dataObject, settings ?? RenderSettings.DefaultSettings, null);
        }

        /// <summary>
        /// Initializes the rendering of the specified <paramref name="dataObject"/> that generates a UIElement with
        /// attached model and <see cref="ViewTemplate"/> with the specified <paramref name="settings"/>.
        /// </summary>
        /// <param name="dataObject">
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
        public RenderedObject Render(DataObject dataObject, RenderSettings settings, Action<RenderedObject> beforeNotifying)
        {
            // The null check is repeated because this overload can be called directly.
            return _dataRenderer.Render(dataObject, _renderOwner, settings ?? RenderSettings.DefaultSettings, beforeNotifying);
        }

        #endregion
    }

    
}
