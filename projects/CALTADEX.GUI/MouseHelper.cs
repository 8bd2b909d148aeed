/*
 * Remembers the latest mouse event arguments, which other code stores in LastEventArgs. This lets
 * a pointer position be read outside a mouse handler.
 */
using System.Windows;
using System.Windows.Input;

namespace CALTADEX.GUI
{
    public static class MouseHelper
    {
        public static MouseEventArgs LastEventArgs;

        public static Point GetPosition(UIElement RelativeTo)
        {
            // No mouse event has been stored yet, so the origin is returned.
            if (LastEventArgs == null)
            {
                return new Point(0, 0);
            }
            else
                return LastEventArgs.GetPosition(RelativeTo);
        }
    }
}
