#region Infragistics Namespaces
using Infragistics;
using Infragistics.Collections;
#endregion // Infragistics Namespaces

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// A collection of <see cref="XamDataTreeNode"/>
	/// </summary>
	public class XamDataTreeNodesCollection : BindableItemCollection<XamDataTreeNode>
	{
		#region Constructor

		
		/// <summary>
		/// Initializes the collection with a specified owner.
		/// </summary>.
		/// <param name="owner">The owner of the collection that should implement <see cref="Infragistics.IProvideDataItems"/></param>
		public XamDataTreeNodesCollection(IProvideDataItems<XamDataTreeNode> owner): base(owner)
		{

		}
		#endregion Constructor
	}
}
