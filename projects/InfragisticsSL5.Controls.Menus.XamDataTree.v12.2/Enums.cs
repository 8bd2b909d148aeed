namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Enumeration suplying valid actions the tree accepts for node line terminations
	/// </summary>
	public enum NodeLineTemination
	{
		/// <summary>
		/// Nodes will not be terminated, considering no connection line will be drawn between nodes
		/// </summary>
		None = 0,

		/// <summary>
		/// Nodes will be terminated in a T shaped relationship with eachother.
		/// </summary>
		TShape = 1,

		/// <summary>
		/// Nodes will be terminated in a TShape relationship with eachother until the last child node, which will be terminated in an L shaped pattern.
		/// </summary>
		LShape = 2,
	}

	/// <summary>
	/// Enumeration suplying valid "modes" of ownership of checking and unchecking a tree node
	/// </summary>
	public enum TreeCheckBoxMode
	{
		/// <summary>
		/// Manual checking and unchecking must be handled from the users side, else nodes will not be check, nor will their states be saved.
		/// </summary>
		Manual = 0,

		/// <summary>
		/// The Tree will manage node check box interactions automatically.
		/// </summary>
		Auto = 1
	}
	/// <summary>
	/// Enumeration suplying valid styles of selection drawing available from <see cref="XamDataTree"/>
	/// </summary>
	public enum TreeDragSelectType
	{
		/// <summary>
		/// No selection mode will be active.
		/// </summary>
		None = 0,

		/// <summary>
		/// When dragging the mouse over the tree, nodes that are currently being faded over will be selected/deselected to reflect the user's dragging intent.
		/// </summary>
		Node = 1,
	}
	/// <summary>
	/// Enumeration of valid drop destinations supplied with the accepting boolean in the XamDragDrop.Drop event
	/// </summary>
	public enum TreeDropDestination
	{
		/// <summary>
		/// The node currently being iterated should be pushed downward by the node being dragged and dropped. 
		/// </summary>
		DropBefore = 0,

		/// <summary>
		/// The node currently being iterated shouled be shifted up by the node being dragged and dropped. 
		/// </summary>
		DropAfter = 1,

		/// <summary>
		/// The node currently being iterated should become the parent node of the node being dragged and dropped.
		/// </summary>
		DropOnto = 2
	}
	/// <summary>
	/// Enumeration suplying valid "actions" for invokeAction parameter in the <see cref="XamDataTree.NodeExpansionExecuting"/> event and <see cref="XamDataTree.NodeExpansionExecuted"/> event
	/// </summary>
	public enum TreeInvokeAction
	{
		/// <summary>
		/// The tree node was expanded/collapsed due to user keyboard interactions
		/// </summary>
		Keyboard = 0,
		/// <summary>
		/// The tree node was expanded/collapsed due to user mouse button interactions
		/// </summary>
		MouseMove = 1,
		/// <summary>
		/// The tree node was expanded/collapsed due to user changing an embedded element in the display 
		/// element, most often a click on an "expander button"
		/// </summary>
		Click = 2,
		/// <summary>
		/// The tree node was expanded/collapsed due to the developer forcing an expansion/collapse via code
		/// </summary>
		Code = 3
	}
	/// <summary>
	/// Enumeration suplying valid user "actions" that will invoke editing of a tree node
	/// </summary>
	public enum TreeMouseEditingAction
	{
		/// <summary>
		/// Mouse single clicking will invoke editing of a node
		/// </summary>
		SingleClick = 0,

		/// <summary>
		/// Mouse double clicking will invoke editing of a node
		/// </summary>
		DoubleClick = 1,

		/// <summary>
		/// Editing will not be invoked by a user's mouse click's
		/// </summary>
		None = 2,
	}
	/// <summary>
	/// Enumeration of valid selection types for the Selection Type proerty of XamDataTree
	/// </summary>
	public enum TreeSelectionType
	{
		/// <summary>
		/// Tree nodes are not selectable.
		/// </summary>
		None = 0,

		/// <summary>
		/// A single tree node may be selected.
		/// </summary>
		Single = 1,

		/// <summary>
		/// Multiple tree nodes may be selected at once.
		/// </summary>
		Multiple = 2
	}
}
