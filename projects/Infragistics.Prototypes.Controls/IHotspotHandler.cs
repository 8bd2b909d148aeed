namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Provides a set of methods for concrete hotspot handling.
    /// </summary>
    public interface IHotspotHandler
    {
        /// <summary>
        /// Gets the container of the hotspots.
        /// </summary>
        IHotspotHandler Owner { get; }

        /// <summary>
        /// Called when the left mouse button is up on the root.
        /// </summary>
        /// <param name="e">Provides information about the hotspot event.</param>
        void OnRootMouseLeftButtonUp(HotspotEventArgs e);

        /// <summary>
        /// Called when the left mouse button is down on the root.
        /// </summary>
        /// <param name="e">Provides information about the hotspot event.</param>
        void OnRootMouseLeftButtonDown(HotspotEventArgs e);

        /// <summary>
        /// Called when the right mouse button is up on the root.
        /// </summary>
        /// <param name="e">Provides information about the hotspot event data.</param>
        void OnRootMouseRightButtonUp(HotspotEventArgs e);

        /// <summary>
        /// Called when the right mouse button is down on the root.
        /// </summary>
        /// <param name="e">Provides information about the hotspot event data.</param>
        void OnRootMouseRightButtonDown(HotspotEventArgs e);
    }
}
