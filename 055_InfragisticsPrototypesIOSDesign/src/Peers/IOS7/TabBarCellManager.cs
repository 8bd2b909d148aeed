/*
 * Specializes the shared tab bar cell manager for the iOS 7 design surface. Only item creation
 * changes: each new tab is a TabBarItem with the localized new-item header and the "iOS 7
 * Bookmarks" catalog icon.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Icon = Infragistics.Prototypes.Model.Views.Controls.Icon;
using TabItem = Infragistics.Prototypes.Model.Views.Controls.TabItem;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
	public class TabBarCellManager : IOS.Design.Peers.TabBarCellManager
	{
		public TabBarCellManager(Infragistics.Prototypes.Model.Views.Controls.Tabs control, IDesignManagerHelper helper, IControlDesignPeerFactory factory, EmptyContainerInvitationManager emptyContainerInvitationManager)
			: base(control, helper, factory, emptyContainerInvitationManager)
		{
		}

		/// <summary>
		/// Overrides the base factory, which uses the "Star" catalog icon; the item type and header
		/// match the base.
		/// </summary>
		protected override TabItem CreateItem()
		{
			var item = new TabBarItem();
			item.Header = SR.NewItem;
			item.Icon = new Icon { CatalogId = "iOS 7 Bookmarks" };
			return item;
		}
	}
}
