using Infragistics.Olap.Data.Interfaces;
using Infragistics.Olap.Data.Base;
using System.Collections.Generic;

namespace Infragistics.Olap.Data
{
	/// <summary>
	/// Default implementation of <see cref="IAxisNode"/>
	/// </summary>
	public class AxisNode : IAxisNode
	{
		#region Constructor
		/// <summary>
		/// Initializes a new <see cref="AxisNode"/>
		/// </summary>
		public AxisNode()
		{
			// Children always starts as an empty list so SetParent can insert without a null
			// check.
			this.Children = new List<IAxisNode>();
		}
		#endregion //Constructor

		#region ParentNode

		/// <summary>
		/// Returns the parent node.
		/// </summary>
		public IAxisNode ParentNode { get; private set; }

		#endregion //ParentNode

		#region Children
		/// <summary>
		/// Returns the child nodes
		/// </summary>
		public IList<IAxisNode> Children { get; private set; }
		#endregion //Children

		#region Member
		/// <summary>
		/// Returns the member as a member that this node represents.
		/// </summary>
		public IMember Member { get; set; }
		#endregion //Member

		#region TupleIndex

		/// <summary>
		/// Returns a zero-based index that identifies the tuple to which this node is rendered.
		/// </summary>
		public int TupleIndex { get; set; }

		#endregion //TupleIndex
	
		#region SetParent
		/// <summary>
		/// Sets the parent node of the current node.
		/// </summary>
		/// <param name="parentNode"></param>
		/// <param name="postOrder"></param>
		public void SetParent(IAxisNode parentNode, bool postOrder)
		{
			// Re-parenting to the same node is a no-op, so the node is never listed twice in one
			// parent.
			if (this.ParentNode != parentNode)
			{
				// Detaches from the old parent first, keeping the node in at most one Children
				// list.
				if (this.ParentNode != null)
					this.ParentNode.Children.Remove(this);

				// A null parentNode passes the check above and then throws NullReferenceException
				// at the insert, after the node was already detached.
				this.ParentNode = parentNode;
				// postOrder puts the node at the front, so nodes attached later end up before
				// earlier ones, e.g. attaching A then B gives [B, A].
				if (postOrder)
					this.ParentNode.Children.Insert(0, this);
				else
					this.ParentNode.Children.Add(this);
			}
		}
		#endregion //SetParent	
	}
}
