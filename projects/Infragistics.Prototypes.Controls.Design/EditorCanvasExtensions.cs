using System.Windows;

namespace Infragistics.Prototypes.Controls.Design
{
  /// <summary>
  /// Extension methods for the <see cref="IEditorCanvas"/> interface.
  /// </summary>
  public static class EditorCanvasExtensions
  {
    /// <summary>
    /// Draws the desired bounded element on the editor canvas.
    /// </summary>
    /// <param name="canvas">The editor canvas to draw to.</param>
    /// <param name="element">The element to draw.</param>
    /// <param name="bounds">The bounds to draw in.</param>
    public static void Draw(this IEditorCanvas canvas, FrameworkElement element, Rect bounds)
    {
      // Passes the Rect components straight to the four-value overload; no clipping or validation
      // happens here.
      canvas.Draw(element, bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }
  }
}
