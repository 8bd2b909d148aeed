using System;
using System.Windows;

namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// Editor Canvas. 
	/// 
	/// Editor that receives UI elements and allows the client to clip them, transform them, resize them, to draw like a Canvas.
	/// </summary>
	public interface IEditorCanvas
	{
		/// <summary>
		/// Dispose is declared here without IDisposable, so a using statement cannot call it
		/// through this interface.
		/// </summary>
		void Dispose();

		/// <summary>
		/// Clear and Draw are separate calls, so a redraw can clear first and then draw each
		/// element again.
		/// </summary>
		void Clear();

		/// <summary>
		/// Clips the specified element at the specified position, stretching it to fit the specified width and height.
		/// </summary>
		/// <param name="element">Element to draw.</param>
		/// <param name="x">X coordinate within its container to clip the element.</param>
		/// <param name="y">Y coordinate within its container to clip the element.</param>
		/// <param name="width">Width of the reserved space inside the IEditorCanvas to draw the element.</param>
		/// <param name="height">Height of the reserved space inside the IEditorCanvas to draw the element.</param>
		void Draw(FrameworkElement element, double x, double y, double width, double height);

		/// <summary>
		/// Subscribers are told when the drawn content has changed.
		/// </summary>
		event EventHandler<EventArgs> Updated;
	}
}
