using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// An item of a tree-like control that holds child items of its own: its parent is the container
	/// that holds it (<see cref="IItem.ParentContainer"/>), not its parent element.
	/// </summary>
	public interface IHierarchicalItem : IItem
	{
		/// <summary>
		/// The child items of this item; each is an <see cref="IItem"/>.
		/// </summary>
		IDataCollection Children { get; }
	}
}
