namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Receives mouse button events routed from a hotspot's root element. Owner links a handler to
    /// the handler above it.
    /// </summary>
    public interface IHotspotHandler
    {
        /// <summary>
        /// Gets the owner.
        /// </summary>
        /// <value>The owner.</value>
        IHotspotHandler Owner { get; }

        /// <summary>
        /// Handler for when the left mouse button is released.
        /// </summary>
        /// <param name="e">The e.</param>
        void OnRootMouseLeftButtonUp(HotspotEventArgs e);

        /// <summary>
        /// Handler for when the left mouse button is pressed.
        /// </summary>
        /// <param name="e">The e.</param>
        void OnRootMouseLeftButtonDown(HotspotEventArgs e);

        /// <summary>
        /// Handler for when the right mouse button is released.
        /// </summary>
        /// <param name="e">The e.</param>
        void OnRootMouseRightButtonUp(HotspotEventArgs e);

        /// <summary>
        /// Handler for when the right mouse button is pressed.
        /// </summary>
        /// <param name="e">The e.</param>
        void OnRootMouseRightButtonDown(HotspotEventArgs e);
    }
}
