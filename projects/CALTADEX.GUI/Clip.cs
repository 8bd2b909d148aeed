using System.Windows;

namespace CALTADEX.GUI
{
    /// <summary>
    /// Clips an element's content to its own bounds.
    /// </summary>
    public static class Clip
    {
        public static void SetToBounds(FrameworkElement Element, bool Value)
        {
            Element.ClipToBounds = Value;
        }
    }
}
