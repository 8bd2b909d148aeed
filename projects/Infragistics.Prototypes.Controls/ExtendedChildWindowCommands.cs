using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Commands that buttons inside an <see cref="ExtendedChildWindow"/> bind to.
    /// </summary>
    public static class ExtendedChildWindowCommands
    {
        /// <summary>
        /// Dismisses the window that holds the command's source, as the Esc key does.
        /// </summary>
        public static readonly RoutedCommand DismissCommand = new RoutedCommand("Dismiss", typeof(ExtendedChildWindowCommands));
    }
}
