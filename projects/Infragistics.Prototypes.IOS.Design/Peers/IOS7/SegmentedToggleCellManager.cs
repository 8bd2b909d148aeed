/*
 * Adapts the segmented toggle cell manager to the IOS7 model by creating IOS7 SegmentedToggleItem
 * instances for new items. All other editing behavior comes from the base class.
 */
namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.Controls.Design.Peers;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.IOS.Model;
    using ButtonBarItem = Infragistics.Prototypes.IOS.Model.ButtonBarItem;
    using SR = Infragistics.Prototypes.IOS.Design.SR;

    public class SegmentedToggleCellManager : Peers.SegmentedToggleCellManager
    {
        public SegmentedToggleCellManager(Model.IOS7.SegmentedToggle control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        protected override ButtonBarItem CreateItem()
        {
            // Overridden so inserted items match the IOS7 model type, while keeping the localized
            // new-item text.
            return new Model.IOS7.SegmentedToggleItem { Text = SR.NewItem };
        }

    }
}
