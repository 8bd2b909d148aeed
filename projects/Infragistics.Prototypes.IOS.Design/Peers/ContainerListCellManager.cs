/*
 * Design-time cell manager for a ContainerList whose cells are its items, laid out horizontally.
 * The current cell pairs the control's visual with the visual of the item at CurrentState.
 * Deleting a cell also drops the Header entry at the same index, so the two collections stay
 * aligned by position.
 */
using System.Windows;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class ContainerListCellManager : ItemsControlCellManager<ContainerListItem, ItemEventArgs>
    {
        private readonly ContainerList _containerList;

        public ContainerListCellManager(ContainerList control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, true, factory)
        {
            // Kept with its concrete type because DeleteCellInControl needs the Header collection.
            this._containerList = control;
        }


        protected override Prototypes.Model.Views.Controls.Orientation Orientation
        {
            get { return Prototypes.Model.Views.Controls.Orientation.Horizontal; }
        }

        public override Prototypes.Controls.Design.ICell GetCurrentCell()
        {
            return new Prototypes.Controls.Design.Cell(() => (FrameworkElement)this.Helper.ToVisual(this.Control),
                () => (FrameworkElement)this.Helper.ToVisual(this.Control.Items[this.CurrentState]));
        }

        protected override void ActiveCellHasChanged()
        {
        }

        protected override void OnStateRestored(int oldState)
        {
        }

        protected override ContainerListItem CreateItem()
        {
            return null;
        }

        protected override void DeleteCellInControl(int index)
        {
            base.DeleteCellInControl(index);
            // Runs after the base deletion and removes the Header element at the same position;
            // for index 1 with headers [A, B, C], B is removed. Header must hold at least index +
            // 1 entries.
            this._containerList.Header.Remove(this._containerList.Header.ElementAt(index));
        }
    }
}
