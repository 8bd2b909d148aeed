// Stand-in for the vendor's XamDataTreeNode and its element, XamDataTreeNodeControl (a WPF TreeViewItem).
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Wraps one data item with its layout and a manager for the next level down. The node reaches
	/// the tree only through its layout's Tree. Without that Tree, checks raise no event,
	/// IsSelected stays local, and IsActive is always false.
	/// </summary>
	public class XamDataTreeNode
	{
		private bool? _isChecked = false;
		private bool _isSelected;
		private bool _isExpanded;
		private XamDataTreeNodesCollection _nodes;

		internal XamDataTreeNode(object data, NodeLayout nodeLayout, int level, XamDataTreeNode parent)
		{
			Data = data;
			NodeLayout = nodeLayout;
			// Child nodes are managed one level deeper, with the same layout.
			Manager = new NodesManager(level + 1, nodeLayout, this);
			ParentNode = parent;
		}

		public object Data { get; private set; }

		public NodeLayout NodeLayout { get; private set; }

		public NodesManager Manager { get; private set; }

		public XamDataTreeNode ParentNode { get; private set; }

		public XamDataTreeNodeControl Control { get; internal set; }

		public XamDataTreeNodesCollection Nodes
		{
			get { return _nodes ?? (_nodes = new XamDataTreeNodesCollection(Manager)); }
		}

		private XamDataTree Tree
		{
			get { return NodeLayout != null ? NodeLayout.Tree : null; }
		}

		public bool? IsChecked
		{
			get { return _isChecked; }
			set
			{
				// Setting the same value raises no event. Null (indeterminate) is compared as a
				// value distinct from true and false.
				if (_isChecked == value)
					return;
				_isChecked = value;
				if (Tree != null)
					Tree.OnNodeCheckedChanged(this);
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				// With a tree, the setter only edits SelectedNodes, and the flag changes
				// afterwards through the tree. For example, setting true adds the node, then
				// OnSelectedNodesChanged calls SetSelected(true).
				if (Tree != null)
				{
					var selected = Tree.SelectionSettings.SelectedNodes;
					if (value && !selected.Contains(this))
						selected.Add(this);
					else if (!value && selected.Contains(this))
						selected.Remove(this);
				}
				else
					_isSelected = value;
			}
		}

		/// <summary>
		/// Called by the tree to mirror SelectedNodes. It also pushes the value to the control when
		/// there is one.
		/// </summary>
		internal void SetSelected(bool value)
		{
			_isSelected = value;
			if (Control != null)
				Control.IsSelected = value;
		}

		public bool IsActive
		{
			get { return Tree != null && Tree.ActiveNode == this; }
			set
			{
				if (Tree != null)
					Tree.ActiveNode = value ? this : (Tree.ActiveNode == this ? null : Tree.ActiveNode);
			}
		}

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				_isExpanded = value;
				// The value is stored even without a control, and Attach copies it onto a control
				// when one is created.
				if (Control != null)
					Control.IsExpanded = value;
			}
		}
	}

	public class NodePresenter : TreeViewItem
	{
	}

	/// <summary>The element of one node; its children are the node's child nodes.</summary>
	public class XamDataTreeNodeControl : NodePresenter
	{
		public XamDataTreeNode Node { get; internal set; }

		/// <summary>
		/// Child containers are also node controls, each attached to the child node at the same
		/// index.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new XamDataTreeNodeControl();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is XamDataTreeNodeControl;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			if (Node != null)
				XamDataTree.Attach((XamDataTreeNodeControl)element, Node.Nodes, ItemContainerGenerator.IndexFromContainer(element));
		}

		/// <summary>
		/// The Selected event also arrives from descendant items, so the OriginalSource check
		/// limits this to a click on this item. The selection is then replaced by this node alone.
		/// The IsSelected check stops the handler from reacting again when SetSelected writes
		/// Control.IsSelected.
		/// </summary>
		protected override void OnSelected(RoutedEventArgs e)
		{
			base.OnSelected(e);
			XamDataTree tree = Node != null ? Node.NodeLayout.Tree : null;
			if (tree != null && e.OriginalSource == this && !Node.IsSelected)
			{
				tree.SelectionSettings.SelectedNodes.Clear();
				tree.SelectionSettings.SelectedNodes.Add(Node);
			}
		}
	}
}
