/*
 * Base for cell managers whose button-bar items each own a container in a ContainerList, keeping
 * items and containers in step. Subclasses supply the list and CreateCell. Inserts and deletes
 * touch both the item collection and the container list. Left and right moves swap an item with
 * its neighbour and move its container with it, and up and down are refused. CurrentState is the
 * active item's index.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.IOS.Model.Editors;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public abstract class ContainerListMasterCellManager : ButtonBarCellManager
    {
        #region Cells

        /// <summary>
        /// Builds the editable cell for one item; GetCurrentCell passes it the item at
        /// CurrentState, which must be a valid index.
        /// </summary>
        protected abstract ICell CreateCell(ButtonBarItem item);

        #endregion

        #region Constructor

        protected ContainerListMasterCellManager(ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> control,
          IDesignManagerHelper helper, IControlDesignPeerFactory factory) : base(control, helper, factory)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// The base auto-property is never assigned here, so a subclass must supply the list before
        /// any select, insert, delete or swap, since all of them dereference it.
        /// </summary>
        protected virtual ContainerList ContainerList { get; set; }

        #endregion

        #region Public Methods

        public override ICell GetCurrentCell()
        {
            return CreateCell(Control.Items[CurrentState]);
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
            // Vertical moves are never performed for these items.
            return false;
        }

        public override bool SwapUp()
        {
            return false;
        }

        #endregion

        #region Protected Methods

        protected override void SelectItem(ButtonBarItem current)
        {
            ContainerList.SelectItem(current);
        }

        protected override void InsertCellInControl(int index, ButtonBarItem item)
        {
            // The item is added to the control first, then a container is created at the same
            // index from the item's text and selection state.
            base.InsertCellInControl(index, item);
            ContainerList.InsertContainerForItem(item, item.Text, item.IsSelected, index);
        }

        protected override void DeleteCellInControl(int index)
        {
            // The container is removed before the base call, while Control.Items[index] still
            // refers to the item being deleted.
            ContainerList.RemoveContainerFor(Control.Items[index]);
            base.DeleteCellInControl(index);
        }

        #endregion

        #region Private Methods

        private bool SwapPrevious()
        {
            if (IsValidPosition() && DecreasePosition())
            {
                // Resizing is switched off for the delete and reinsert below and the previous
                // setting is restored afterwards, so the swap is not treated as a real removal and
                // addition.
                var previousResize = ResizeControlWhenAddingOrRemovingItems;
                ResizeControlWhenAddingOrRemovingItems = false;

                var item = Control.Items[CurrentState];
                var container = ContainerList.GetContainerFor(item);
                // With CurrentState lowered from 2 to 1, the neighbour at 1 is removed, the active
                // item shifts to 1, and the neighbour returns at 2. The base insert is called so
                // no new container is created; the neighbour's existing container is reinserted
                // instead.
                DeleteCellInControl(CurrentState);
                base.InsertCellInControl(CurrentState + 1, item);
                ContainerList.InsertContainerInIndex(container, CurrentState + 1);

                ActiveCellHasChanged();
                ResizeControlWhenAddingOrRemovingItems = previousResize;
                return true;
            }

            return false;
        }

        private bool SwapNext()
        {
            if (IsValidPosition() && IncreasePosition())
            {
                var previousResize = ResizeControlWhenAddingOrRemovingItems;
                ResizeControlWhenAddingOrRemovingItems = false;

                // Mirror of SwapPrevious: with CurrentState raised from 1 to 2, the neighbour at 2
                // is removed and reinserted with its container at 1, leaving the active item at 2.
                var item = Control.Items[CurrentState];
                var container = ContainerList.GetContainerFor(item);
                DeleteCellInControl(CurrentState);
                base.InsertCellInControl(CurrentState - 1, item);
                ContainerList.InsertContainerInIndex(container, CurrentState - 1);

                ActiveCellHasChanged();
                ResizeControlWhenAddingOrRemovingItems = previousResize;
                return true;
            }

            return false;
        }

        #endregion
    }
}
