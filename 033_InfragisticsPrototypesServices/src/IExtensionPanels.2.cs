namespace Infragistics.Prototypes.Services
{
    using System.Windows.Controls;

    /// <summary>
    /// Provides access to persistent panel areas docked in various areas of the application window
    /// </summary>
    public interface IExtensionPanels
    {
        /// <summary>
        /// Gets the bottom panel found in the bottom of the application window.
        /// </summary>
        /// <value>The bottom panel.</value>
        Panel BottomPanel { get; }
    }
}
