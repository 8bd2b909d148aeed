using System.Windows.Media;

namespace Infragistics.Prototypes.Rendering
{
    /// <summary>
    /// Provides drawing methods that take a color and an opacity for an <see cref="IDrawingCanvas"/>.
    /// </summary>
    public static class IDrawingCanvasExtensions
    {
        /// <summary>
        /// Draws a line.
        /// </summary>
        public static void DrawLine(this IDrawingCanvas canvas, int x1, int y1, int x2, int y2, Color color, double opacity)
        {
            // The color and opacity are turned into one premultiplied ARGB int before being passed
            // to the int overload.
            canvas.DrawLine(x1, y1, x2, y2, ColorExtensions.ApplyAlpha(color, opacity));
        }
        /// <summary>
        /// Draws a rectangle at a location relative to the containing drawable.
        /// </summary>
        public static void DrawRectangle(this IDrawingCanvas canvas, int x1, int y1, int x2, int y2, Color color, double opacity)
        {
            // Converts the color the same way DrawLine does, then uses the int overload.
            canvas.DrawRectangle(x1, y1, x2, y2, ColorExtensions.ApplyAlpha(color, opacity));
        }
        /// <summary>
        /// Draws a filled triangle at a location relative to the containing drawable.
        /// </summary>
        public static void FillTriangle(this IDrawingCanvas canvas, int x1, int y1, int x2, int y2, int x3, int y3, Color color, double opacity)
        {
            // Converts the color the same way DrawLine does, then uses the int overload.
            canvas.FillTriangle(x1, y1, x2, y2, x3, y3, ColorExtensions.ApplyAlpha(color, opacity));
        }
        /// <summary>
        /// Draws a filled rectangle at a location relative to the containing drawable.
        /// </summary>
        public static void FillRectangle(this IDrawingCanvas canvas, int x1, int y1, int x2, int y2, Color color, double opacity)
        {
            // Converts the color the same way DrawLine does, then uses the int overload.
            canvas.FillRectangle(x1, y1, x2, y2, ColorExtensions.ApplyAlpha(color, opacity));
        }

        
    }
}
