namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// An item of a tree-like control: its parent is the container that holds it, not its parent element.
	/// </summary>
	public interface IHierarchicalItem
	{
		IContainer ParentContainer { get; }
	}
}
