using System.Windows;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// A view context that has laid the elements out, so it knows where they stand.
	/// </summary>
	public interface IVisualContext : IViewContext
	{
		Rect GetBounds(ViewElement element, ViewElement relativeTo);

		Point GetPosition(ViewElement element, ViewElement relativeTo);

		ITransform GetTransform(ViewElement from, ViewElement to);

		/// <summary>
		/// Lays the elements out again, so the bounds reflect the latest changes.
		/// </summary>
		void UpdateLayout();
	}
}
