using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    /// <summary>
    /// Root container for an item of a tab bar (iOS and iOS7).
    /// </summary>
    public class TabBarItemRootContainer : ItemRootContainer
    {
        public TabBarItemRootContainer(TabBarItem item, ViewDesignerServices services)
            : base(item, services)
        {
        }

        public override string ContainerDescription
        {
            get { return SR.TabBarItem; }
        }
    }
}
