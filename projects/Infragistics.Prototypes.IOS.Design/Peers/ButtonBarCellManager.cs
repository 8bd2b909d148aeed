/*
 * Design-time cell manager for a horizontal button bar that treats each ButtonBarItem as a cell,
 * which can be selected, inserted, deleted and edited inline. CurrentState holds the index of the
 * active item and starts at -1. When ResizeControlWhenAddingOrRemovingItems is on, each insert or
 * delete widens or narrows the control by the rendered width of its first item. The inline editor
 * edits ButtonBarItem.TextProperty and mirrors the typed text into the item's RadioButton visual.
 */
namespace Infragistics.Prototypes.IOS.Design.Peers
{
	using global::Infragistics.Models.Data;
	using global::Infragistics.Models.Data.Transactions;
	using global::Infragistics.Prototypes.Controls.Design;
	using global::Infragistics.Prototypes.Controls.Design.Editors;
	using global::Infragistics.Prototypes.Controls.Design.Peers;
	using global::Infragistics.Prototypes.IOS.Model;
	using global::Infragistics.Prototypes.Model.Design;
	using global::Infragistics.Prototypes.Model.Views.Controls;
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Windows;
	using global::System.Windows.Controls;
	using Orientation = global::Infragistics.Prototypes.Model.Views.Controls.Orientation;
	using ButtonBarItem = global::Infragistics.Prototypes.IOS.Model.ButtonBarItem;
	using ButtonBarItemEventArgs = global::Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs;
	using SR = global::Infragistics.Prototypes.IOS.Design.SR;

	public class ButtonBarCellManager : ItemsControlCellManager<ButtonBarItem, ButtonBarItemEventArgs>
    {


        public ButtonBarCellManager(global::Infragistics.Prototypes.Model.Views.Controls.ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, true, factory)
        {
			base.CurrentState = -1;
			
			ResizeControlWhenAddingOrRemovingItems = true;
        }
		
		public bool ResizeControlWhenAddingOrRemovingItems { get; set; }
		
		
        protected override Orientation Orientation
        {
            get
            {
                return Orientation.Horizontal;
            }
        }

		/// <summary>
		/// The width of the first item's visual is the resize step, so the step is the same
		/// whichever item is added or removed.
		/// </summary>
		private double ItemVisualWidth
        {
            get
            {
				return ((FrameworkElement)this.Helper.ToVisual(this.Control.Items[0])).ActualWidth;
            }
        }

		/// <summary>
		/// Deletion is allowed only while more than two items remain, so the bar keeps at least
		/// two, and only at a valid position.
		/// </summary>
		public override bool CanDeleteCurrent()
		{
			return this.Control.Items.Count > 2 && this.IsValidPosition();
		}
        /// <summary>
        /// Builds a cell from the bar's visual and the active item's visual, both resolved lazily
        /// through the helper, with no margin.
        /// </summary>
        public override ICell GetCurrentCell()
        {
            var current = this.Control.Items[this.CurrentState];
            return new Cell(
                    () => (FrameworkElement)base.Helper.ToVisual(this.Control),
                    () => (FrameworkElement)this.Helper.ToVisual(current),
                    GetEditor(current),
                    new Thickness(0)); 
        }

		protected override void ActiveCellHasChanged()
		{
			var current = this.Control.Items[this.CurrentState];
			// The newly active item is selected only if it is not already selected and a data
			// transaction is in progress on the control.
			if (!current.IsSelected
				&& DataTransactions.IsTransactionInProgress(this.Control))
			{
				SelectItem(current);
			}
		}

		protected virtual void SelectItem(ButtonBarItem current)
		{
			this.Control.SelectItem(current);
		}



        protected override void InsertCellInControl(int index, ButtonBarItem item)
        {
			base.InsertCellInControl(index, item);
			// Example: with items 60 wide, inserting one widens the bar by 60. The int cast drops
			// any fractional width.
			if (this.ResizeControlWhenAddingOrRemovingItems)
				BoundsHelper.SetBounds(this.Control, this.Control.GetBounds().ResizeBy((int)this.ItemVisualWidth, 0));
        }

        protected override void DeleteCellInControl(int index)
        {
			// The width is read after the deletion, from whichever item is now first.
			base.DeleteCellInControl(index);
			if (this.ResizeControlWhenAddingOrRemovingItems)
				BoundsHelper.SetBounds(this.Control, this.Control.GetBounds().ResizeBy(-(int)this.ItemVisualWidth, 0));
        }

        protected override ButtonBarItem CreateItem()
        {
            return new ButtonBarItem
            {
                Text = SR.NewItem
            };
        }

        /// <summary>
        /// After a state restore, applies selection again for the restored position when that
        /// position is valid.
        /// </summary>
        protected override void OnStateRestored(int oldState)
        {
			if (this.IsValidPosition())
				ActiveCellHasChanged();
		}


        protected Func<IInlineEditor> GetEditor(ButtonBarItem item)
        {
			// The RadioButton is looked up on the first text change and then cached in the
			// closure. The lookup uses CurrentState at that moment, not the item passed in.
			RadioButton visual = null;

			Action<string> updateVisual = t =>
				{
					if (visual == null)
					{
						visual = (RadioButton)this.Helper.ToVisual(this.Control.Items[this.CurrentState]);
					}
				
					if (visual != null)
						visual.Content = t;
				};
			
            // Returns a factory, so each call creates a fresh TextPropertyEditor whose text
            // element is the first TextBlock found in the active item's visual.
            return () => new TextPropertyEditor(
                item,
                ButtonBarItem.TextProperty,
                () => new TextBlockElement(FindInVisualTree<TextBlock>(Helper.ToVisual(Control.Items[CurrentState]))),
                Helper.ToVisual(Control),
                updateVisual);
        }




    }
}
