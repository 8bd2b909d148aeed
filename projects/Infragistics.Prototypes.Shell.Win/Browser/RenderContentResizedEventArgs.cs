using System;

namespace Infragistics.Prototypes.Shell.Win.Browser
{
    /// <summary>
    /// The size, in pixels, that the page reports for its content.
    /// </summary>
    public class RenderContentResizedEventArgs : EventArgs
    {
        public RenderContentResizedEventArgs(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }
}
