using System;
using System.Windows;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// The service providing access to the viewport size and position properties.
	/// </summary>
	public interface IViewportServices
	{
		/// <summary>
		/// Occurs when the viewport size, position, or zoom has been changed.
		/// </summary>
		event EventHandler<ViewportChangedEventArgs> ViewportChanged;

		/// <summary>
		/// Gets a value indicating whether the viewport is loaded.
		/// </summary>
		/// <value><c>True</c> if the viewport is loaded; otherwise, <c>false</c>.</value>
		bool IsLoaded { get; }

		/// <summary>
		/// Gets or sets the point in the center of the current viewport.
		/// </summary>
		Point ViewportCenter { get; set; }

		/// <summary>
		/// Gets or sets the minimum zoom allowed by the given viewport.
		/// </summary>
		double ZoomMinimum { get; set; }

		/// <summary>
		/// Gets or sets the maximum zoom allowed by the given viewport.
		/// </summary>
		double ZoomMaximum { get; set; }

		/// <summary>
		/// Gets or sets the current zoom factor in the given viewport.
		/// </summary>
		double Zoom { get; set; }

		/// <summary>
		/// Gets the real size of the viewport (in model coordinates).
		/// </summary>
		Size ViewportRealSize { get; }

		/// <summary>
		/// Gets bounds of the viewport in logical space (i.e. zoom will not be taken into account).
		/// </summary>
		Rect Viewport { get; }

		/// <summary>
		/// Determines whether the given <paramref name="bounds"/> intersects with the current viewport area.
		/// </summary>
		/// <param name="bounds">The bounds to be checked.</param>
		/// <returns><c>True</c> if the given <paramref name="bounds"/> intersects with the current viewport area; otherwise, <c>false</c>.</returns>
		bool IsRectVisible(Rect bounds);
	}
}
