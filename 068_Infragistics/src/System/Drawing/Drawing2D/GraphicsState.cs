/*
 * Empty marker type passed between Graphics.Save and Graphics.Restore.
 */
namespace System.Drawing.Drawing2D
{
    internal class GraphicsState
    {
    }
}
