/*
 * Keeps a ContainerList in step with a button bar, so that each ButtonBarItem has a matching
 * container at the same index. Insert, delete and selection are mirrored into the list, and cells
 * come from the abstract CreateCell. Left and right swaps move the current item one place and move
 * its container the same way. Up and down swaps always report false. Derived classes supply
 * ContainerList, which must be set before any of these calls.
 */
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public abstract class ContainerListMasterCellManager<TControl> : ButtonBarCellManager<TControl>
        where TControl : ItemsControl<ButtonBarItem, ButtonBarItemEventArgs>
    {
        /// <summary>
        /// Builds the cell for the current item; GetCurrentCell passes Items[CurrentState].
        /// </summary>
        protected abstract ICell CreateCell(ButtonBarItem item);

        protected ContainerListMasterCellManager(TControl control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        /// <summary>
        /// Read by selection, insert, delete and both swaps.
        /// </summary>
        protected virtual ContainerList ContainerList { get; set; }

        public override ICell GetCurrentCell()
        {
            var current = Control.Items[CurrentState];
            return CreateCell(current);
        }

        public override bool SwapRight()
        {
            return SwapNext();
        }

        public override bool SwapLeft()
        {
            return SwapPrevious();
        }

        public override bool SwapDown()
        {
            return false;
        }

        public override bool SwapUp()
        {
            return false;
        }

        /// <summary>
        /// Selection goes through the container list rather than the control.
        /// </summary>
        protected override void SelectItem(ButtonBarItem current)
        {
            var containerList = ContainerList;
            containerList.SelectItem(current);
        }

        protected override void InsertCellInControl(int index, ButtonBarItem item)
        {
            base.InsertCellInControl(index, item);
            var containerList = ContainerList;

            // The container is placed at the item's index and takes the item's Text and selection
            // state.
            containerList.InsertContainerForItem(item, item.Text, item.IsSelected, index);
        }

        protected override void DeleteCellInControl(int index)
        {
            // The container is found before the base delete, because the item is looked up by
            // index and the delete would shift Items.
            var containerList = ContainerList;
            containerList.RemoveContainerFor(Control.Items[index]);

            base.DeleteCellInControl(index);
        }

        /// <summary>
        /// DecreasePosition moves CurrentState left, and the neighbour now at that index is moved
        /// to just after it. With A,B,C and C current, the position becomes 1 and B is taken;
        /// deleting gives A,C, and reinserting at 2 gives A,C,B, so C sits at CurrentState.
        /// </summary>
        bool SwapPrevious()
        {
            if (IsValidPosition() && DecreasePosition())
            {
                // The item count is the same after the swap, so resizing is paused and then
                // restored.
                var oldResize = ResizeControlWhenAddingOrRemovingItems;
                ResizeControlWhenAddingOrRemovingItems = false;
                
                ButtonBarItem item = Control.Items[CurrentState];
                ContainerListItem container = ContainerList.GetContainerFor(item);

                // This is the override, so the container is removed too. base.InsertCellInControl
                // skips making a new container, and the existing one is reinserted at the matching
                // index.
                DeleteCellInControl(CurrentState);
                base.InsertCellInControl(CurrentState + 1, item);
                ContainerList.InsertContainerInIndex(container, CurrentState + 1);
                // Re-selects the item now at CurrentState when a transaction is open.
                ActiveCellHasChanged();

                ResizeControlWhenAddingOrRemovingItems = oldResize;
                return true;
            }

            return false;
        }

        /// <summary>
        /// IncreasePosition moves CurrentState right, and the neighbour now there is moved to just
        /// before it. With A,B,C and A current, the position becomes 1 and B is taken; deleting
        /// gives A,C, and inserting at 0 gives B,A,C, so A is at index 1.
        /// </summary>
        bool SwapNext()
        {
            if (IsValidPosition() && IncreasePosition())
            {
                var oldResize = ResizeControlWhenAddingOrRemovingItems;
                ResizeControlWhenAddingOrRemovingItems = false;

                ButtonBarItem item = Control.Items[CurrentState];
                ContainerListItem container = ContainerList.GetContainerFor(item);
                
                DeleteCellInControl(CurrentState);
                base.InsertCellInControl(CurrentState - 1, item);
                ContainerList.InsertContainerInIndex(container, CurrentState - 1);
                ActiveCellHasChanged();

                ResizeControlWhenAddingOrRemovingItems = oldResize;
                return true;
            }

            return false;
        }
    }
}
