// Stand-in for the vendor's NodesManager: makes the nodes of one level from the data items of its source.
using System.Collections;
using System.Linq;

namespace Infragistics.Controls.Menus
{
	public class NodesManager : IProvideDataItems<XamDataTreeNode>
	{
		private readonly XamDataTreeNode _parentNode;

		public NodesManager(int level, NodeLayout nodeLayout, XamDataTreeNode parentNode)
		{
			Level = level;
			NodeLayout = nodeLayout;
			_parentNode = parentNode;
		}

		public int Level { get; private set; }

		public NodeLayout NodeLayout { get; private set; }

		/// <summary>The tree's items at the root; the parent's children below it.</summary>
		protected internal IList DataItems
		{
			get
			{
				IEnumerable source = _parentNode == null
					? (NodeLayout.Tree != null ? NodeLayout.Tree.ItemsSource : null)
					: NodeLayout.GetChildren(_parentNode.Data);
				return source == null ? new object[0] : source as IList ?? source.Cast<object>().ToList();
			}
		}

		public int DataCount
		{
			get { return DataItems.Count; }
		}

		public XamDataTreeNode GetDataItem(int index)
		{
			return new XamDataTreeNode(DataItems[index], NodeLayout, Level, _parentNode);
		}
	}
}
