using System;

namespace Infragistics.Prototypes.Rendering
{
    /// <summary>
    /// Represents an object that supports rendering graphical primitives onto a pixel-based display.
    /// </summary>
    public interface IDrawingCanvas
    {
		/// <summary>
		/// Gets or sets the scale of the canvas.
		/// </summary>
		double Scale { get; set; }

        /// <summary>
        /// Gets the width of the canvas.
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Gets the height of the canvas.
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Sets the height and width of the canvas.
        /// </summary>
        /// <param name="width">The new width of the canvas.</param>
        /// <param name="height">The new height of the canvas.</param>
        /// <param name="scaleImage">If true, scales the current contents of the canvas to fit the new width and height of the canvas.</param>
        void SetSize(int width, int height, bool scaleImage);

        /// <summary>
        /// Draws a line.
        /// </summary>
        void DrawLine(int x1, int y1, int x2, int y2, int color);

        /// <summary>
        /// Draws a rectangle at a location relative to the containing drawable.
        /// </summary>
        void DrawRectangle(int x1, int y1, int x2, int y2, int color);
        
        /// <summary>
        /// Draws a filled rectangle at a location relative to the containing drawable.
        /// </summary>
        void FillRectangle(int x1, int y1, int x2, int y2, int color);

        /// <summary>
        /// Draws a filled triangle at a location relative to the containing drawable.
        /// </summary>
        void FillTriangle(int x1, int y1, int x2, int y2, int x3, int y3, int color);

        /// <summary>
        /// Clears the drawable.
        /// </summary>
        void Clear(int color);
        
        /// <summary>
        /// Begins a drawing pass.
        /// </summary>
        void Start();

        /// <summary>
        /// Ends a drawing pass.
        /// </summary>
        void Done();

        /// <summary>
        /// Occurs when the height or width of the canvas changes.
        /// </summary>
        event EventHandler<EventArgs> SizeChanged;
    }
}
