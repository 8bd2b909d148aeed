using System.Windows.Input;

namespace CALTADEX.GUI
{
    /// <summary>
    /// Tells a double click from a single one in mouse-down handlers.
    /// </summary>
    public static class MouseButtonHelper
    {
        public static bool IsDoubleClick(this object Sender, MouseButtonEventArgs Args)
        {
            return Args.ClickCount == 2;
        }
    }
}
