namespace Infragistics.Prototypes.Services
{
    using System.Windows.Input;

    /// <summary>
    /// Provides that format for UI actions
    /// </summary>
    public interface IUIAction
    {
        /// <summary>
        /// Specifies a Windows specific keyboard modifier and key combination
        /// </summary>
        /// <param name="modifierKeys"></param>
        /// <param name="key"></param>
        IUIAction WinShortcut(ModifierKeys modifierKeys, Key key);

        /// <summary>
        /// Specifies a Mac specific keyboard modifier and key combination
        /// </summary>
        /// <param name="modifierKeys"></param>
        /// <param name="key"></param>
        IUIAction MacShortcut(ModifierKeys modifierKeys, Key key);

        /// <summary>
        /// Specifies keyboard modifier + word for Windows platform
        /// </summary>
        /// <param name="modifierKeys"></param>
        /// <param name="word"></param>
        IUIAction WinShortcut(ModifierKeys modifierKeys, string word);

        /// <summary>
        /// Specifies keyboard modifier + word for Mac platform
        /// </summary>
        /// <param name="modifierKeys"></param>
        /// <param name="word"></param>
        IUIAction MacShortcut(ModifierKeys modifierKeys, string word);

        /// <summary>
        /// Specifies keyboard words for Windows platform
        /// </summary>
        /// <param name="word1"></param>
        /// <param name="word2"></param>
        IUIAction WinShortcut(string word1, string word2);

        /// <summary>
        /// Specifies keyboard words for Mac platform
        /// </summary>
        /// <param name="word1"></param>
        /// <param name="word2"></param>
        IUIAction MacShortcut(string word1, string word2);

        /// <summary>
        /// Sets the action to have no shortcut key combination
        /// </summary>
        /// <returns></returns>
        IUIAction NoShortcut();
    }
}
