/*
 * Small UI helpers: a shared transparent brush, checks of the current modifier keys, and
 * conversion of a point array into a PointCollection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace CALTADEX.GUI
{
    public static class Graphics
    {
        /// <summary>
        /// A single brush instance shared by every user of this field.
        /// </summary>
        public static Brush TransparentBrush = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// Reads the live keyboard state at call time, not the state recorded with any particular
        /// event.
        /// </summary>
        public static bool ShiftPressed()
        {
            return ((Keyboard.Modifiers & ModifierKeys.Shift) != 0);
        }

        public static bool ControlPressed()
        {
            return ((Keyboard.Modifiers & ModifierKeys.Control) != 0);
        }

        /// <summary>
        /// Copies the points in array order. A null array throws from the foreach.
        /// </summary>
        public static PointCollection NewPointCollection(Point[] Points)
        {
            PointCollection Result = new PointCollection();
            foreach (Point P in Points)
                Result.Add(P);
            return Result;
        }
    }
}
