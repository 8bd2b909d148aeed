/*
 * Makes the iOS 7 segmented toggle reuse the shared segmented toggle cell manager unchanged,
 * except that newly added items are iOS 7 SegmentedToggleItem instances labelled with the
 * localized new-item text.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class SegmentedToggleCellManager : Peers.SegmentedToggleCellManager
    {
        public SegmentedToggleCellManager(ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
            
        }
        protected override ButtonBarItem CreateItem()
        {
            return new Model.IOS7.SegmentedToggleItem { Text = SR.NewItem };
        }
    }
}
