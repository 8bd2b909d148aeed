namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Class used for CellTextBlock.Tag and CheckBox.Tag
	/// </summary>
	public class XamDataTreeNodeDataContext
	{
		#region Properties

		/// <summary>
		/// The data item represented by the node in the tree. This property is internal, and with proper CellValuePresenter bindings, this object is set to TextBlock.DataContext
		/// </summary>
		public object Data { get; protected internal set; }

		/// <summary>
		/// Gets the node object from the visual tree.
		/// </summary>
		public XamDataTreeNode Node { get; protected internal set; }

		#endregion Properties
	}
}
