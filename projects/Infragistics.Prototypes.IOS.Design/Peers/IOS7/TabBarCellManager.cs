/*
 * Makes the iOS 7 tab bar reuse the shared tab bar cell manager, except that each newly added tab
 * is an iOS 7 TabBarItem with a localized header and a default icon.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class TabBarCellManager : Peers.TabBarCellManager
    {
        public TabBarCellManager(Prototypes.Model.Views.Controls.Tabs control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        protected override Prototypes.Model.Views.Controls.TabItem CreateItem()
        {
            var tabItem = new Model.IOS7.TabBarItem();
            tabItem.Header = SR.NewItem;
            // The default icon is set by catalog id only, with no file path.
            tabItem.Icon = new Prototypes.Model.Views.Controls.Icon() { CatalogId = "iOS 7 Bookmarks" };
            return tabItem;
        }
    }
}
