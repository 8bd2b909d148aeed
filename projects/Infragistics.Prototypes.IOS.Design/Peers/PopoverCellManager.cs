/*
 * Design-time cell manager for a Popover that exposes no cells: HasCurrentCell is false,
 * GetCurrentCell throws NotSupportedException and MoveToPosition always reports failure, so
 * callers must check HasCurrentCell first. Activation hooks up the popover's scroll bars so that
 * scrolling writes Viewbox offsets in named transactions, then shows the empty-container
 * invitation on the popover itself. Deactivation removes the invitation after the base
 * deactivation has run.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class PopoverCellManager : CellManagerBase<Popover, object>
    {
        /// <summary>
        /// Shared invitation manager, driven only through Activate and Deactivate in step with this
        /// manager.
        /// </summary>
        private readonly EmptyContainerInvitationManager _emptyContainerInvitationManager;

        public PopoverCellManager(Popover control, IDesignManagerHelper helper, IControlDesignPeerFactory factory, EmptyContainerInvitationManager emptyContainerInvitationManager)
            : base(control, helper, factory)
        {
            _emptyContainerInvitationManager = emptyContainerInvitationManager;
        }

        public override bool HasCurrentCell
        {
            get { return false; }
        }

        public override bool HideCellBorders
        {
            get { return true; }
        }

        public override ICell GetCurrentCell()
        {
            throw new NotSupportedException();
        }

        public override void Activate()
        {
            base.Activate();

            // Each delegate wraps one model write, a horizontal or vertical Viewbox offset, in its
            // own named transaction.
            Action<Infragistics.Models.Data.DataObject, double> setHorizontalScroll = (obj, scroll) =>
            {
                base.Helper.ExecuteTransaction("Scroll Horizontally", () => Viewbox.SetHorizontalOffset(obj, scroll));
            };
            Action<Infragistics.Models.Data.DataObject, double> setVerticalScroll = (obj, scroll) =>
            {
                base.Helper.ExecuteTransaction("Scroll Vertically", () => Viewbox.SetVerticalOffset(obj, scroll));
            };

            // Unlike the container list, the scroll bars belong to the popover control itself, not
            // to a selected item.
            this.Helper.ActivateScrollbars(base.Control, 
                element => this.GetScrollableContainer(element).HorizontalScrollBar, 
                element => this.GetScrollableContainer(element).VerticalScrollBar, setHorizontalScroll, setVerticalScroll, false, true);

            // Runs after the scroll bar hookup, with the popover as the container being invited
            // into.
            _emptyContainerInvitationManager.Activate(base.Control, this.Helper.ToVisual(this.Control));
        }

        private Infragistics.Prototypes.Controls.ScrollableContainer GetScrollableContainer(FrameworkElement popover)
        {
            // The container is part of the popover's template and may not exist yet if the
            // template has not been applied.
            var container = popover.FindVisualChildByType<Infragistics.Prototypes.Controls.ScrollableContainer>();
            if (container == null)
            {
                var popoverControl = popover as System.Windows.Controls.Control;
                if (popoverControl != null)
                {
                    // Forces the template to build so the second search can find the container; if
                    // the popover is not a Control, or the template has no such container, null is
                    // returned.
                    popoverControl.ApplyTemplate();
                    container = popover.FindVisualChildByType<Infragistics.Prototypes.Controls.ScrollableContainer>();
                }
            }
            return container;
        }

        public override void Deactivate()
        {
            base.Deactivate();

            _emptyContainerInvitationManager.Deactivate();
        }

        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            return false;
        }

        protected override void OnStateRestored(object oldState)
        {
        }
    }
}
