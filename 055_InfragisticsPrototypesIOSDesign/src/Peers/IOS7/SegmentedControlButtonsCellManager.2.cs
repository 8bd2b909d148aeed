/*
 * Gives the iOS 7 segmented control its own behaviour on top of the shared segmented control cell
 * manager. Items are read from the iOS 7 model's container, and each new item is an iOS 7
 * segmented toggle item labelled with the localized new-item text.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class SegmentedControlButtonsCellManager : Peers.SegmentedControlButtonsCellManager
    {
        public SegmentedControlButtonsCellManager(ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {

        }
        protected override ContainerList ContainerList
        {
            get
            {
                // The cast requires Control to be the iOS 7 SegmentedControlButtons model.
                var c = (Model.IOS7.SegmentedControlButtons)Control;
                return c.Container;
            }
        }
        protected override ButtonBarItem CreateItem()
        {
            return new Model.IOS7.SegmentedToggleItem { Text = SR.NewItem };
        }
    }
}
