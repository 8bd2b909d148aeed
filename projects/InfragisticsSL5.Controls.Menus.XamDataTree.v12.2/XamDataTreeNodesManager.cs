namespace Infragistics.Controls.Menus
{
	#region XamTreeNodesManager
	/// <summary>
	/// An expansion of <see cref="NodesManager"/> that supports the UI infrastrcuture of XamDataTrees
	/// </summary>
	public class XamDataTreeNodesManager : NodesManager
	{
		#region Members

		private XamDataTree _tree;

		#endregion Members

		#region Constructor

		/// <summary>
		/// Initalizes a new instance to be associated with the supplied tree.
		/// </summary>
		/// <param name="tree"></param>
		public XamDataTreeNodesManager(XamDataTree tree)
			: 
			base(0, new NodeLayout(tree) { Key = "XamDataTree_Root_XamDataTree" }, null)
		{
			// This manager is the root: the base receives level 0, a layout built from this tree
			// under a fixed root key, and null in place of a parent.
			_tree = tree;
		}
		
		#endregion Constructor
	}
	#endregion
}
