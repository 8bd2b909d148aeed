namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Provides required methods for retrieving the keyboard shortcut related to a certain action.
    /// </summary>
    public interface IShortcutProvider
    {
        /// <summary>
        /// Gets the keyboard shortcut related to a given action.
        /// </summary>
        /// <param name="shortcutAction">The action to retrieve shortcut for.</param>
        /// <returns>The keyboard shortcut parts joined together in a single string.</returns>
        string GetShortcutActionString(string shortcutAction);
    }
}
