// Stand-in for the vendor's XamDataTree on WPF's TreeView: nodes over the items, selection, checks and editing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
	public enum TreeCellClickAction { None, EditModeOnSelected }

	public class CheckBoxSettings
	{
		public Visibility CheckBoxVisibility { get; set; }
	}

	public class TreeEditingSettings
	{
		public bool AllowEditing { get; set; }
	}

	public class SelectedNodesCollection : ObservableCollection<XamDataTreeNode>
	{
	}

	public class TreeSelectionSettings
	{
		internal TreeSelectionSettings()
		{
			SelectedNodes = new SelectedNodesCollection();
		}

		public SelectedNodesCollection SelectedNodes { get; }
	}

	public class NodeEventArgs : EventArgs
	{
		public XamDataTreeNode Node { get; set; }
	}

	public class TreeEditingNodeEventArgs : NodeEventArgs
	{
		public FrameworkElement Editor { get; set; }
	}

	public class NodeSelectionEventArgs : EventArgs
	{
		public SelectedNodesCollection CurrentSelectedNodes { get; set; }
	}

	/// <summary>
	/// The Items are the root data items. Each container is a XamDataTreeNodeControl tied to the
	/// node at the same index in Nodes. The selection lives in SelectionSettings.SelectedNodes, and
	/// each node mirrors it in its own flag.
	/// </summary>
	public class XamDataTree : TreeView
	{
		private XamDataTreeNodesCollection _nodes;
		private XamDataTreeNode _editNode;
		private object _editHeader;
		/// <summary>
		/// A snapshot of SelectedNodes as it was after the last change. It is used to find and
		/// unselect the nodes that have since left the collection.
		/// </summary>
		private List<XamDataTreeNode> _selected = new List<XamDataTreeNode>();

		public XamDataTree()
		{
			GlobalNodeLayouts = new NodeLayoutCollection();
			NodeLayouts = new NodeLayoutCollection();
			CheckBoxSettings = new CheckBoxSettings();
			EditingSettings = new TreeEditingSettings();
			SelectionSettings = new TreeSelectionSettings();
			// Because of this subscription, every change to SelectedNodes goes through
			// OnSelectedNodesChanged. That holds whether the change comes from code, from a node's
			// IsSelected setter, or from a click.
			SelectionSettings.SelectedNodes.CollectionChanged += OnSelectedNodesChanged;
		}

		public event EventHandler<NodeSelectionEventArgs> SelectedNodesCollectionChanged;

		public event EventHandler<NodeEventArgs> NodeCheckedChanged;

		public event EventHandler<TreeEditingNodeEventArgs> NodeEnteredEditMode;

		public NodeLayoutCollection GlobalNodeLayouts { get; }

		public NodeLayoutCollection NodeLayouts { get; }

		public CheckBoxSettings CheckBoxSettings { get; set; }

		public TreeEditingSettings EditingSettings { get; set; }

		public TreeSelectionSettings SelectionSettings { get; private set; }

		public TreeCellClickAction CellClickAction { get; set; }

		public XamDataTreeNode ActiveNode { get; set; }

		/// <summary>The nodes of the root items; rebuilt when the items change.</summary>
		public XamDataTreeNodesCollection Nodes
		{
			// Created on first read, with a manager that holds this tree.
			get { return _nodes ?? (_nodes = new XamDataTreeNodesCollection(new XamDataTreeNodesManager(this))); }
		}

		internal IEnumerable<NodeLayout> AllLayouts
		{
			// NodeLayouts come first, so in GetChildren a tree's own layout wins over a global
			// layout that matches the same item.
			get { return NodeLayouts.Concat(GlobalNodeLayouts); }
		}

		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			// Layouts added after construction get their Tree here, before Refresh rebuilds the
			// nodes. Nodes reach the tree only through their layout's Tree, so checks, selection
			// and IsActive depend on this step.
			foreach (NodeLayout layout in AllLayouts)
				layout.Tree = this;
			Nodes.Refresh();
		}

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
			// The container's index in the generator is taken as the index of its node. This
			// assumes Nodes is in the same order as Items.
			Attach((XamDataTreeNodeControl)element, Nodes, ItemContainerGenerator.IndexFromContainer(element));
		}

		/// <summary>
		/// Links the control and the node both ways and copies the node's expansion onto the
		/// control. It then gives the control the node's children as ItemsSource, so the control
		/// generates child containers that attach themselves in XamDataTreeNodeControl. An index
		/// outside the list leaves the control unattached.
		/// </summary>
		internal static void Attach(XamDataTreeNodeControl control, IList<XamDataTreeNode> nodes, int index)
		{
			if (index < 0 || index >= nodes.Count)
				return;
			XamDataTreeNode node = nodes[index];
			control.Node = node;
			node.Control = control;
			control.IsExpanded = node.IsExpanded;
			control.ItemsSource = node.NodeLayout.GetChildren(node.Data);
		}

		public void ScrollNodeIntoView(XamDataTreeNode node)
		{
			if (node != null && node.Control != null)
				node.Control.BringIntoView();
		}

		/// <summary>Shows the layout's editor template in place of the node's header.</summary>
		public void EnterEditMode(XamDataTreeNode node)
		{
			// Any edit already running is ended first, so at most one node edits at a time. This
			// also means a call that is then refused still ends the current edit.
			ExitEditMode(false);
			if (node == null || node.Control == null || !EditingSettings.AllowEditing)
				return;

			_editNode = node;
			// The original header is kept so that ExitEditMode can put it back.
			_editHeader = node.Control.Header;
			var editor = new ContentControl { Content = node.Data, ContentTemplate = node.NodeLayout.EditorTemplate };
			node.Control.Header = editor;
			// The editor's template is applied before NodeEnteredEditMode is raised, so handlers
			// receive an editor whose template is already built.
			editor.ApplyTemplate();

			var handler = NodeEnteredEditMode;
			if (handler != null)
				handler(this, new TreeEditingNodeEventArgs { Node = node, Editor = editor });
		}

		/// <summary>
		/// Puts back the header saved by EnterEditMode and forgets the edited node. When no node is
		/// being edited, it does nothing.
		/// </summary>
		public void ExitEditMode(bool cancel)
		{
			XamDataTreeNode node = _editNode;
			if (node == null)
				return;

			_editNode = null;
			if (node.Control != null)
				node.Control.Header = _editHeader;
		}

		internal void OnNodeCheckedChanged(XamDataTreeNode node)
		{
			var handler = NodeCheckedChanged;
			if (handler != null)
				handler(this, new NodeEventArgs { Node = node });
		}

		/// <summary>
		/// First clears the flag on nodes that were selected before but are no longer in the
		/// collection. It then re-snapshots the collection and sets the flag on every node in it.
		/// Handlers receive the live collection, not a copy.
		/// </summary>
		private void OnSelectedNodesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			foreach (XamDataTreeNode node in _selected)
				if (!SelectionSettings.SelectedNodes.Contains(node))
					node.SetSelected(false);
			_selected = SelectionSettings.SelectedNodes.ToList();
			foreach (XamDataTreeNode node in _selected)
				node.SetSelected(true);

			var handler = SelectedNodesCollectionChanged;
			if (handler != null)
				handler(this, new NodeSelectionEventArgs { CurrentSelectedNodes = SelectionSettings.SelectedNodes });
		}
	}
}
