/*
 * Design-time cell manager for a ContainerList that treats the list as a vertical run of cells,
 * one per item, with CurrentState used as the index of the current item. Each time the manager
 * activates or its active cell changes, the selected item's content gets an empty-container
 * invitation, and the scroll bars of that item's visual are hooked up so that scrolling writes
 * Viewbox offsets inside named transactions. Deactivation tears the invitation down again.
 * Deleting a cell also removes the Header entry at the same index, so headers and items stay
 * matched by position.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class ContainerListCellManager : ItemsControlCellManager<ContainerListItem, ContainerList>
    {
        /// <summary>
        /// Typed reference to the same control the base class holds, kept so DeleteCellInControl
        /// can reach the Header collection.
        /// </summary>
        private readonly ContainerList _containerList;

        /// <summary>
        /// Shared invitation manager; this class only drives it with Activate and Deactivate, in
        /// step with its own activation.
        /// </summary>
        private readonly EmptyContainerInvitationManager _emptyContainerInvitationManager;

        public ContainerListCellManager(ContainerList control, 
            IDesignManagerHelper helper, 
            IControlDesignPeerFactory factory,
            EmptyContainerInvitationManager emptyContainerInvitationManager)
            : base(control, helper, true, factory)
        {
            _containerList = control;
            _emptyContainerInvitationManager = emptyContainerInvitationManager;
        }

        /// <summary>
        /// Cells run top to bottom, one per item.
        /// </summary>
        protected override Infragistics.Prototypes.Model.Views.Controls.Orientation Orientation
        {
            get { return Infragistics.Prototypes.Model.Views.Controls.Orientation.Vertical; }
        }

        public override ICell GetCurrentCell()
        {
            // The cell resolves its visuals lazily: the first delegate gives the whole list's
            // visual, the second gives the visual of Items[CurrentState], so the current cell
            // follows whatever index CurrentState holds when the delegate runs.
            return new Cell(
                    () => (FrameworkElement)this.Helper.ToVisual(Control),
                    () => (FrameworkElement)this.Helper.ToVisual(((ItemsControl<ContainerListItem, ItemEventArgs>)this.Control).Items[this.CurrentState]),
                    null,
                    new Thickness(0));
        }

        public override void Activate()
        {
            base.Activate();

            // With no selected item there is no content to invite into, so only the scroll bar
            // step runs, and it makes the same null check itself.
            if (((ItemsControl<ContainerListItem, ItemEventArgs>)this.Control).SelectedItem != null)
            {
                _emptyContainerInvitationManager.Activate(((ItemsControl<ContainerListItem, ItemEventArgs>)this.Control).SelectedItem.Content, 
                    this.Helper.ToVisual(((ItemsControl<ContainerListItem, ItemEventArgs>)this.Control).SelectedItem.Content));
            }
            this.ActivateScrollBars();
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // Runs after the base deactivation so the invitation is removed once the manager
            // itself is inactive.
            _emptyContainerInvitationManager.Deactivate();
        }

        protected override void ActiveCellHasChanged()
        {
            // Same steps as Activate without the base call: the invitation and scroll bars are
            // moved to the newly selected item.
            if (((ItemsControl<ContainerListItem, ItemEventArgs>)this.Control).SelectedItem != null)
            {
                _emptyContainerInvitationManager.Activate(((ItemsControl<ContainerListItem, ItemEventArgs>)this.Control).SelectedItem.Content, 
                    this.Helper.ToVisual(((ItemsControl<ContainerListItem, ItemEventArgs>)this.Control).SelectedItem.Content));
            }
            this.ActivateScrollBars();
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
            // Headers are matched to items by position, so after the base removes the item at
            // index, the header at that index is removed too. For three items and three headers,
            // deleting index 1 leaves two of each, still paired.
            this._containerList.Header.Remove(this._containerList.Header.ElementAt(index));
        }   

        private void ActivateScrollBars()
        {
            if (this.Control.SelectedItem != null)
            {
                // Each scroll change is written to the model as a Viewbox offset inside its own
                // named transaction.
                Action<Infragistics.Models.Data.DataObject, double> setHorizontalScroll = (obj, scroll) =>
                {
                    this.Helper.ExecuteTransaction("Scroll Horizontally", () => Infragistics.Prototypes.Model.Views.Viewbox.SetHorizontalOffset(obj, scroll));
                };
                Action<Infragistics.Models.Data.DataObject, double> setVerticalScroll = (obj, scroll) =>
                {
                    this.Helper.ExecuteTransaction("Scroll Vertically", () => Infragistics.Prototypes.Model.Views.Viewbox.SetVerticalOffset(obj, scroll));
                };

                // The scroll bars are looked up on the selected item's visual through
                // GetScrollableContainer.
                this.Helper.ActivateScrollbars(this.Control.SelectedItem,
                    element => this.GetScrollableContainer(element).HorizontalScrollBar,
                    element => this.GetScrollableContainer(element).VerticalScrollBar, setHorizontalScroll, setVerticalScroll, false, true);
            }
        }

        private Infragistics.Prototypes.Controls.ScrollableContainer GetScrollableContainer(FrameworkElement visual)
        {
            // The cast expects each item's visual to be a TabItem and throws InvalidCastException
            // otherwise; the scrollable container is taken from the TabItem's Content.
            TabItem tabItem = (TabItem)visual;
            return tabItem.Content as Infragistics.Prototypes.Controls.ScrollableContainer;
        }
    }
}
