/*
 * Provides the base for designer cell managers over an items control, where CurrentState is the
 * index of the current item and -1 means none. Moving, swapping and inserting act only along the
 * axis given by Orientation. After a successful move, swap, insert or delete, ActiveCellHasChanged
 * is called so that a subclass can update the control. A placeholder visual named "FakeItem" is
 * looked up once and is visible only while the list is empty; its visibility is refreshed after
 * inserts, deletes and activation. Subclasses supply the orientation, new items and the change
 * hook, and can override how items are inserted, removed and located.
 */
using System.Windows;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public abstract class ItemsControlCellManager<TItem, TItemEventArgs> : CellManagerBase<ItemsControl<TItem, TItemEventArgs>, int>
		where TItem : ItemBase
		where TItemEventArgs : EventArgs
	{
		/// <summary>
		/// Cached placeholder visual; _fakeItemLoaded records that the lookup has run, so a null
		/// result is not searched for again.
		/// </summary>
		private FrameworkElement _fakeItem;
		private bool _fakeItemLoaded;

		public override bool HasCurrentCell
		{
			// An empty list still has a current cell, the placeholder, so editing can start from
			// nothing.
			get { return IsValidPosition() || Control.Items.Count == 0; }
		}

		public override bool HideCellBorders
		{
			get { return Control.Items.Count == 0; }
		}

		protected abstract Orientation Orientation { get; }

		protected bool UseTransactionOnCellChange { get; private set; }

		protected ItemsControlCellManager( ItemsControl<TItem, TItemEventArgs> control, IDesignManagerHelper helper, bool performsUpdateToControlOnCellChanged,
			IControlDesignPeerFactory factory )
			: base( control, helper, factory )
		{
			// Starts with no current item.
			CurrentState = -1;
			UseTransactionOnCellChange = performsUpdateToControlOnCellChanged;
		}

		public override void ClearSelection()
		{
			CurrentState = -1;
		}

		public override bool MoveToStart()
		{
			if( Control.Items.Count > 0 )
			{
				CurrentState = 0;
				ActiveCellHasChanged();
				return true;
			}

			return false;
		}

		public override void Activate()
		{
			UpdateFakeItem();
		}

		public override void Deactivate()
		{
			var fakeItem = GetFakeItem();
			if( fakeItem != null )
				fakeItem.Visibility = Visibility.Collapsed;
		}


		/// <summary>
		/// Deletion is allowed only when CurrentState is a valid index of an existing item.
		/// </summary>
		public override bool CanDeleteCurrent()
		{
			return IsValidPosition();
		}

		public override bool DeleteCurrent()
		{
			if( !CanDeleteCurrent() )
				return false;

			DeleteCellInControl( CurrentState );
			// After removing the last item the index points past the end, so it steps back one;
			// removing the only item leaves -1. For example, with 3 items and index 2 deleted,
			// CurrentState becomes 1.
			if( CurrentState == Control.Items.Count )
				CurrentState--;

			ActiveCellHasChanged();
			UpdateFakeItem();
			return true;
		}

		public override bool SwapDown()
		{
			return Orientation == Orientation.Vertical && SwapNext();
		}

		public override bool SwapRight()
		{
			return Orientation == Orientation.Horizontal && SwapNext();
		}

		public override bool SwapUp()
		{
			return Orientation == Orientation.Vertical && SwapPrevious();
		}

		public override bool SwapLeft()
		{
			return Orientation == Orientation.Horizontal && SwapPrevious();
		}

		public override bool CanMoveRight()
		{
			return Orientation == Orientation.Horizontal && IsValidPosition( CurrentState + 1 );
		}

		public override bool CanMoveDown()
		{
			return Orientation == Orientation.Vertical && IsValidPosition( CurrentState + 1 );
		}

		public override bool MoveDown()
		{
			return Orientation == Orientation.Vertical && IncreasePositionAndNotifyCellChange();
		}

		public override bool MoveUp()
		{
			return Orientation == Orientation.Vertical && DecreasePositionAndNotifyCellChange();
		}

		public override bool MoveRight()
		{
			return Orientation == Orientation.Horizontal && IncreasePositionAndNotifyCellChange();
		}

		public override bool MoveLeft()
		{
			return Orientation == Orientation.Horizontal && DecreasePositionAndNotifyCellChange();
		}

		public override bool CanInsertCell( CellDirections direction )
		{
			if( !IsValidPosition() )
				return false;

			// Only the two directions along the orientation are allowed, and only from a valid
			// position.
			return Orientation == Orientation.Vertical
			       ? direction == CellDirections.Down || direction == CellDirections.Up
			       : direction == CellDirections.Left || direction == CellDirections.Right;
		}

		public override bool InsertLastCell()
		{
			// The new item is appended and becomes current; for example, with 4 items it goes to
			// index 4.
			CurrentState = Control.Items.Count;
			InsertCellInControl( CurrentState, CreateItem() );
			ActiveCellHasChanged();
			UpdateFakeItem();
			return true;
		}

		public override bool InsertCell( CellDirections direction )
		{
			if( !CanInsertCell( direction ) )
				return false;

			// Inserting after (down or right) moves the index past the current item, while
			// inserting before keeps the index so the new item pushes the old one forward. For
			// example, at index 2, Down inserts at 3 and Up inserts at 2.
			if( ( direction == CellDirections.Down && Orientation == Orientation.Vertical ) ||
			    ( direction == CellDirections.Right && Orientation == Orientation.Horizontal ) )
			{
				CurrentState++;
			}
			else if( ( direction != CellDirections.Up && Orientation == Orientation.Vertical ) ||
			         ( direction != CellDirections.Left && Orientation == Orientation.Horizontal ) )
			{
				return false;
			}

			InsertCellInControl( CurrentState, CreateItem() );
			ActiveCellHasChanged();
			UpdateFakeItem();

			return true;
		}

		public override CellDirections GetInsertDirections()
		{
			if( Control.Items.Count == 0 )
				return CellDirections.None;

			return Orientation == Orientation.Vertical
			       ? CellDirections.Up | CellDirections.Down
			       : CellDirections.Left | CellDirections.Right;
		}

		protected virtual bool ScrollIntoView( TItem item )
		{
			return true;
		}

		protected abstract TItem CreateItem();

		/// <summary>
		/// A click on an item makes it the current one; a click elsewhere goes to MoveToPositionNoItemHit.
		/// </summary>
		public override bool MoveToPosition( Point point, Action<string, Action> doTx )
		{
			foreach( DataObject hit in Helper.HitTest( point ) )
			{
				// Hits are checked in order, and the first one that is an item of this control
				// becomes current; other hits are skipped.
				var index = hit is TItem ? Control.Items.IndexOf( (TItem)hit ) : -1;
				if( index >= 0 )
				{
					CurrentState = index;
					return true;
				}
			}

			return MoveToPositionNoItemHit( point );
		}

		protected virtual bool MoveToPositionNoItemHit( Point position )
		{
			// A miss clears the position, and it still counts as handled when the list is empty,
			// because the placeholder is then the cell.
			CurrentState = -1;
			return Control.Items.Count == 0;
		}

		protected virtual void InsertCellInControl( int index, TItem item )
		{
			Control.Items.Insert( index, item );
		}

		protected virtual void DeleteCellInControl( int index )
		{
			Control.Items.RemoveAt( index );
		}

		protected virtual void UpdateFakeItem()
		{
			var fakeItem = GetFakeItem();
			if( fakeItem != null )
				fakeItem.Visibility = Control.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		protected abstract void ActiveCellHasChanged();

		/// <summary>
		/// Retrieves the visual for the current item.
		/// </summary>
		protected virtual FrameworkElement GetCurrentItemVisual()
		{
			// With no items the placeholder is the current visual; otherwise CurrentState must be
			// a valid index.
			return Control.Items.Count == 0 ? GetFakeItem() : (FrameworkElement)Helper.ToVisual( Control.Items[CurrentState] );
		}

		protected virtual FrameworkElement GetFakeItem( UIElement controlVisual = null )
		{
			if( !_fakeItemLoaded )
			{
				_fakeItem = CreateFakeItem( controlVisual );
				// The flag is set before UpdateFakeItem, which calls back into this method, so
				// that call returns the cached value instead of searching again.
				_fakeItemLoaded = true;
				UpdateFakeItem();
			}

			return _fakeItem;
		}

		protected virtual FrameworkElement CreateFakeItem( UIElement controlVisual = null )
		{
			// Searches the given visual, or else the control's own visual; with neither there is
			// nothing to search.
			if( controlVisual == null )
				controlVisual = Helper.ToVisual( Control );
			if( controlVisual == null )
				return null;

			return FindInVisualTree<FrameworkElement>( controlVisual, "FakeItem" );
		}

		/// <summary>
		/// Determines whether the current state is a valid position.
		/// </summary>
		/// <returns>True if the current state is a valid position - false otherwise.</returns>
		protected bool IsValidPosition()
		{
			return CurrentState >= 0 && CurrentState < Control.Items.Count;
		}

		/// <summary>
		/// Determines whether the specified state is a valid position.
		/// </summary>
		/// <param name="state">The state.</param>
		/// <returns>True if the specified number is a valid position - false otherwise.</returns>
		protected bool IsValidPosition( int state )
		{
			return state >= 0 && state < Control.Items.Count;
		}

		protected override DataObject GetCurrentInnerControl()
		{
			return IsValidPosition() ? Control.Items[CurrentState] : null;
		}

		/// <summary>
		/// Moves to the next position if that position is valid.
		/// </summary>
		/// <returns>True if the position changed - false otherwise.</returns>
		protected bool IncreasePosition()
		{
			// The index steps forward and is stepped back if it is out of range, so a failed call
			// leaves CurrentState unchanged; for example, with 3 items at index 2 it tries 3,
			// which is invalid, and returns to 2.
			CurrentState++;
			if( IsValidPosition() )
				return true;

			CurrentState--;
			return false;
		}

		/// <summary>
		/// Moves to the previous position if that position is valid.
		/// </summary>
		/// <returns>True if the position changed - false otherwise.</returns>
		protected bool DecreasePosition()
		{
			CurrentState--;
			if( IsValidPosition() )
				return true;

			CurrentState++;
			return false;
		}

		private bool SwapPrevious()
		{
			// The position moves back one, and the item there is removed and reinserted one slot
			// later. For example, with A,B,C at index 2, the list becomes A,C,B with C at index 1.
			if( IsValidPosition() && DecreasePosition() )
			{
				var item = Control.Items[CurrentState];
				DeleteCellInControl( CurrentState );
				InsertCellInControl( CurrentState + 1, item );

				ActiveCellHasChanged();
				return true;
			}

			return false;
		}

		private bool SwapNext()
		{
			// The position moves forward one, and the item there is moved one slot earlier. For
			// example, with A,B,C at index 0, the list becomes B,A,C with A at index 1.
			if( IsValidPosition() && IncreasePosition() )
			{
				var item = Control.Items[CurrentState];
				DeleteCellInControl( CurrentState );
				InsertCellInControl( CurrentState - 1, item );

				ActiveCellHasChanged();
				return true;
			}

			return false;
		}

		private bool IncreasePositionAndNotifyCellChange()
		{
			if( IncreasePosition() )
			{
				ActiveCellHasChanged();
				return true;
			}

			return false;
		}

		private bool DecreasePositionAndNotifyCellChange()
		{
			if( DecreasePosition() )
			{
				ActiveCellHasChanged();
				return true;
			}

			return false;
		}
	}
}
