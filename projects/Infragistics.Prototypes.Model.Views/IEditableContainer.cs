namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// An element whose content the designer edits in place (a group, a tab item, a list item).
	/// </summary>
	public interface IEditableContainer
	{
		Control Owner { get; }

		IContainer EditableContent { get; }
	}
}
