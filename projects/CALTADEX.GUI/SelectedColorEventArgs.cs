using System;
using System.Windows.Media;

namespace CALTADEX.GUI
{
    /// <summary>
    /// Provides a class to be used in colour picker events
    /// </summary>
    public class SelectedColorEventArgs : EventArgs
    {
        public readonly Color SelectedColor;

        /// <summary>
        /// The colour is fixed at construction and handlers read it from the field.
        /// </summary>
        public SelectedColorEventArgs(Color color)
        {
            SelectedColor = color;
        }
    }
}
