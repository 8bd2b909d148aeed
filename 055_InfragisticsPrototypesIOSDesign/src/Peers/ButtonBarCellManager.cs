/*
 * Manages the design-time cells of a horizontal items control whose items are ButtonBarItem, where
 * each cell wraps one item's visual and edits its Text inline. CurrentState is the index of the
 * active item in Control.Items and is used by the cell, activation and editor code. Inserting or
 * deleting an item widens or narrows the control by one item's visual width, unless
 * ResizeControlWhenAddingOrRemovingItems is off. Activating a cell selects its item, but only
 * while a transaction is in progress.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class ButtonBarCellManager<TControl> : ItemsControlCellManager<ButtonBarItem, TControl>
        where TControl : ItemsControl<ButtonBarItem, ButtonBarItemEventArgs>
    {
        #region Constructor
        public ButtonBarCellManager(TControl control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, true, factory)
        {
            // Starts with no active cell; code that indexes Control.Items with CurrentState needs
            // a valid position first.
            CurrentState = -1;
            ResizeControlWhenAddingOrRemovingItems = true;
        }
        #endregion // Constructor

        #region Properties

        /// <summary>
        /// When true, insert and delete change the control's width by one item's width. Derived
        /// managers turn it off for a whole swap or for good.
        /// </summary>
        public bool ResizeControlWhenAddingOrRemovingItems { get; set; }

        protected override Infragistics.Prototypes.Model.Views.Controls.Orientation Orientation
        {
            get { return Infragistics.Prototypes.Model.Views.Controls.Orientation.Horizontal; }
        }

        /// <summary>
        /// Every item is taken to be as wide as the first item's rendered visual, so this needs at
        /// least one item.
        /// </summary>
        private double ItemVisualWidth
        {
            get
            {
                Infragistics.Models.Data.DataObject item = Control.Items[0];
                FrameworkElement itemControl = (FrameworkElement)Helper.ToVisual(item);
                return itemControl.ActualWidth;
            }
        }
        #endregion // Properties

        #region Methods
        public override bool CanDeleteCurrent()
        {
            // Deletion is allowed only while more than two items exist, so the bar never drops
            // below two. With 3 items a delete is allowed; with 2 it is refused.
            return Control.Items.Count > 2 && IsValidPosition();
        }

        public override ICell GetCurrentCell()
        {
            var current = Control.Items[CurrentState];

            // The visual is resolved each time the cell asks for it, not when the cell is built.
            Func<FrameworkElement> getCell = () => (FrameworkElement)Helper.ToVisual(current);
            return new Cell(GetOwnerControl, getCell, GetEditor(current), new Thickness());
        }

        protected override void ActiveCellHasChanged()
        {
            var current = Control.Items[CurrentState];

            // Selecting only when the item is not yet selected and a transaction is open avoids
            // changing the model outside an undoable edit.
            if (!current.IsSelected && Helper.IsTransactionInProgress)
                SelectItem(current);
        }

        /// <summary>
        /// Hook for selection, which ContainerListMasterCellManager routes through its container
        /// list.
        /// </summary>
        protected virtual void SelectItem(ButtonBarItem current)
        {
            Control.SelectItem(current);
        }

        protected override void InsertCellInControl(int index, ButtonBarItem item)
        {
            base.InsertCellInControl(index, item);

            if (ResizeControlWhenAddingOrRemovingItems)
            {
                // Runs after the base insert, so the new item is already in Items. For example, a
                // 200-wide control with 50-wide items becomes 250; the width is cast to int, which
                // drops any fraction.
                BoundsHelper.SetBounds(Control, BoundsHelper.GetBounds(Control).ResizeBy((int)ItemVisualWidth, 0));
            }
        }

        protected override void DeleteCellInControl(int index)
        {
            base.DeleteCellInControl(index);

            if (ResizeControlWhenAddingOrRemovingItems)
            {
                // Runs after the base delete, so the width comes from whichever item is first once
                // the item has been removed.
                BoundsHelper.SetBounds(Control, BoundsHelper.GetBounds(Control).ResizeBy(-(int)ItemVisualWidth, 0));
            }
        }

        protected override ButtonBarItem CreateItem()
        {
            var item = new ButtonBarItem();
            item.Text = SR.NewItem;

            return item;
        }

        /// <summary>
        /// Re-applies activation for the restored position, but only when it points at an item.
        /// </summary>
        protected override void OnStateRestored(int oldState)
        {
            if (IsValidPosition())
                ActiveCellHasChanged();
        }
         
        #endregion // Methods

        #region Protected

        /// <summary>
        /// Returns a factory, so a new TextPropertyEditor is built for each edit. It edits the
        /// given item's TextProperty and takes its text style from the TextBlock inside the visual
        /// at CurrentState. updateVisual writes typed text into that item's RadioButton, looking
        /// the RadioButton up once and reusing it.
        /// </summary>
        protected Func<IInlineEditor> GetEditor(ButtonBarItem item)
        {
            RadioButton visual = null;
            Action<string> updateVisual = t =>
            {
                if (visual == null)
                    visual = (RadioButton)Helper.ToVisual(Control.Items[CurrentState]);

                if (visual != null)
                    visual.Content = t;
            };
            return () => new TextPropertyEditor(item, ButtonBarItem.TextProperty, () => new TextBlockElement(FindInVisualTree<TextBlock>(Helper.ToVisual(Control.Items[CurrentState]))), Helper.ToVisual(Control), updateVisual);
        }
        #endregion // Protected

        /// <summary>
        /// Passed to Cell as a delegate, so the control's visual is resolved whenever the cell
        /// needs its owner.
        /// </summary>
        private FrameworkElement GetOwnerControl()
        {
            return (FrameworkElement)Helper.ToVisual(Control);
        }
    }
}
