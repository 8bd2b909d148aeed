/*
 * Adapts the vertical list cell manager to a combo box and adds a special state, Int32.MaxValue,
 * that stands for the hint text rather than an item. Clicking the part named "DropDownToggle"
 * flips IsOpen in a transaction. Opening moves the current position onto the selected item, or
 * onto the hint if nothing is selected, and clears the selection. Closing turns the current item
 * into the selection. While the box is closed, moving down, inserting and deleting are refused,
 * and the shown item is the TextBlock inside "ContentPresenter". Edited item text is never stored
 * empty.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using System.Windows.Controls;
using ComboBox = Infragistics.Prototypes.Model.Views.Controls.ComboBox;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class ComboBoxCellManager : ItemsControlCellManager<Item, ItemEventArgs>
	{
		public override bool HideCellBorders
		{
			get
			{
				// In the hint state borders are always shown; otherwise the base hides them only
				// when there are no items.
				return CurrentState == Int32.MaxValue ? false : base.HideCellBorders;
			}
		}

		protected override Orientation Orientation
		{
			get { return Orientation.Vertical; }
		}

		private bool IsOpen
		{
			get { return ((ComboBox)Control).IsOpen; }
		}

		public ComboBoxCellManager( ItemsControl<Item, ItemEventArgs> control, IDesignManagerHelper helper, IControlDesignPeerFactory factory )
			: base( control, helper, false, factory )
		{ }

		public override bool CanDeleteCurrent()
		{
			// Neither the hint nor a closed combo box offers an item to delete.
			if( CurrentState == Int32.MaxValue || !IsOpen)
				return false;

			return base.CanDeleteCurrent();
		}

		public override bool PrepareNewControlForDesign()
		{
			// Returns true only when the new combo box already has at least one item to make
			// current.
			if( Control.Items.Count > 0 )
			{
				CurrentState = 0; // select the first item
				return true;
			}

			return false;
		}

		public override bool PerformClick( Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager )
		{
			activateManager = false;

			if( alreadyActivated  )
			{
				// Only a hit on the toggle part is handled here; any other click, or a click
				// before activation, goes to the base, which picks an item.
				if( HitInside( point, el => el.Name == "DropDownToggle" ).FirstOrDefault() != null )
				{
					var combo = (ComboBox)Control;
					// Set inside the transaction action, so activateManager reflects it only if
					// doTx has run that action by the time it returns.
					bool activate = false;
					doTx( SR.TransactionToggleComboBoxOpen, () =>
					{
						combo.IsOpen = !combo.IsOpen;

						var comboSelectedItem = combo.SelectedItem;
						// Read before any selection change; an index of -1 or the hint value gives
						// null.
						var currentHoverItem = IsValidPosition() ? Control.Items[CurrentState] : null;

						// Closing drops the old selection, then the current item, if any, becomes
						// the selected one; for example, with the designer at item 0, closing
						// leaves item 0 selected.
						if( !combo.IsOpen )
						{
							if( comboSelectedItem != null )
							{
								comboSelectedItem.IsSelected = false;
								combo.SelectItem( null );
							}
							
							if( currentHoverItem != null )
							{
								combo.SelectItem( currentHoverItem );
							}
						}
						else
						{
							if( comboSelectedItem != null )
							{
								// Opening moves the designer position to the selected item and
								// clears the selection, so the open list shows no selected item;
								// with nothing selected, the hint becomes current.
								CurrentState = Control.Items.IndexOf( comboSelectedItem );
								comboSelectedItem.IsSelected = false;
								combo.SelectItem( null );
							}
							else
							{
								CurrentState = Int32.MaxValue;
							}

							activate = true;
						}
					} );

					activateManager = activate;
					return true;
				}
			}

			return base.PerformClick( point, alreadyActivated, doTx, out activateManager );
		}

		public override bool CanMoveDown()
		{
			return IsOpen && base.CanMoveDown();
		}

		public override bool CanInsertCell( CellDirections direction )
		{
			return IsOpen && base.CanInsertCell( direction );
		}

		public override CellDirections GetInsertDirections()
		{
			// No insert directions are offered in the hint state or while closed.
			return CurrentState == Int32.MaxValue || !IsOpen ? CellDirections.None : base.GetInsertDirections();
		}

		public override ICell GetCurrentCell()
		{
			// In the hint state the cell is the "HintText" TextBlock, and its editor writes
			// HintProperty and copies the text into the visual combo box's Hint.
			if( CurrentState == Int32.MaxValue )
			{
				CustomComboBox combo = null;
				Action<string> updateVisual = t =>
				                              {
				                              	if( combo == null )
				                              		combo = (CustomComboBox)Helper.ToVisual( Control );

				                              	combo.Hint = t;
				                              };

				return new Cell( () => (FrameworkElement)Helper.ToVisual( Control ), GetHintTextBlock,
				                 () =>
				                 new TextPropertyEditor( Control, ComboBox.HintProperty, () => new TextBlockElement( GetHintTextBlock() ),
				                                         Helper.ToVisual( Control ), updateVisual ), new Thickness() );
			}

			ComboBoxItem item = null;
			TextBlock text = null;
			// The item visual is found once: a ComboBoxItem when the list is open, or the
			// TextBlock in the content presenter when closed. The text goes into whichever one was
			// found.
			Action<string> updateVisual2 = t =>
			{
				if( item == null && text == null )
				{
					var visual = GetCurrentItemVisual();
					item = visual as ComboBoxItem;
					if( item == null )
						text = visual as TextBlock;
				}

				if( item != null )
					item.Content = t;
				else if( text != null )
					text.Text = t;
			};

			// The editor is built lazily and indexes Control.Items[CurrentState] when created, so
			// CurrentState must then be valid; ComboBoxCell.GetEditor adds an item first when the
			// list is empty.
			return new ComboBoxCell( this, () => (FrameworkElement)Helper.ToVisual( Control ), () => GetCurrentItemVisual(),
			                         () => new ComboBoxTextPropertyEditor( Control.Items[CurrentState], Item.TextProperty,
			                                                               GetCurrentItemTextBlock,
			                                                               Helper.ToVisual( Control ), updateVisual2 ) );
		}

		protected override FrameworkElement GetCurrentItemVisual()
		{
			// When closed, the shown item is the TextBlock inside the part named
			// "ContentPresenter", or null if that part is missing.
			if( !IsOpen )
			{
				var contentPresenter = FindInVisualTree<ContentPresenter>( Helper.ToVisual( Control ), "ContentPresenter" );
				return contentPresenter != null ? FindInVisualTree<TextBlock>( contentPresenter ) : null;
			}

			return base.GetCurrentItemVisual();
		}

		protected override bool MoveToPositionNoItemHit( Point position )
		{
			// Looks for the part named "SelectedItem" when closed with a selection, or "Hint"
			// otherwise, and makes it current. For example, closed with item 1 selected, a hit on
			// "SelectedItem" sets CurrentState to 1.
			var combo = (ComboBox)Control;
			var selectedItem = !combo.IsOpen && combo.SelectedItem != null ? combo.SelectedItem : null;
			var name = selectedItem != null ? "SelectedItem" : "Hint";
			foreach( UIElement visual in Helper.VisualHitTest( position ) )
			{
				var element = visual as FrameworkElement;
				if( element != null )
				{
					if( element.Name == name )
					{
						if( selectedItem == null )
							CurrentState = Int32.MaxValue;
						else
							CurrentState = Control.Items.IndexOf( selectedItem );

						return true;
					}

					// Hitting the design-time list first defers to the base, which clears the
					// position.
					if( element.Name == "DesignTimeList" )
						return base.MoveToPositionNoItemHit( position );
				}
			}

			// Nothing relevant was hit, so the position is left as it was and the click is not
			// handled.
			return false;
		}


		/// <summary>
		/// Occurs when this instance is restored to an old state.
		/// </summary>
		/// <param name="oldState">The old state.</param>
		protected override void OnStateRestored( int oldState )
		{
		}

		protected override void ActiveCellHasChanged()
		{
			// Acts only inside a transaction and at a valid position. When closed with a
			// selection, the selection follows the new current item; when closed with no
			// selection, the drop-down is opened instead.
			if( IsValidPosition() && InTransaction )
			{
				var combo = (ComboBox)Control;
				if( !combo.IsOpen )
				{
					var oldSelected = Control.SelectedItem;
					if( oldSelected != null )
					{
						oldSelected.IsSelected = false;
						combo.SelectItem( Control.Items[CurrentState] );
					}
					else
						combo.IsOpen = true;
				}
			}
		}

		protected override Item CreateItem()
		{
			return new Item { Text = "New Item" };
		}

		private ITextElement GetCurrentItemTextBlock()
		{
			// Uses the item's own visual when open or when the content presenter is missing; that
			// path indexes Items[CurrentState] and so needs a valid position.
			if( !IsOpen )
			{
				var contentPresenter = FindInVisualTree<ContentPresenter>( Helper.ToVisual( Control ), "ContentPresenter" );
				if( contentPresenter != null )
					return new TextBlockElement( FindInVisualTree<TextBlock>( contentPresenter ) );
			}

			return new TextBlockElement( FindInVisualTree<TextBlock>( Helper.ToVisual( Control.Items[CurrentState] ) ) );
		}

		private TextBlock GetHintTextBlock()
		{
			return FindInVisualTree<TextBlock>( Helper.ToVisual( Control ), "HintText" );
		}

		/// <summary>
		/// Represents the current cell in a combo box
		/// </summary>
		private class ComboBoxCell : Cell
		{
			private readonly ComboBoxCellManager _manager;

			public ComboBoxCell( ComboBoxCellManager manager, Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder )
				: base( getOwnerControl, getCell, editorBuilder, new Thickness() )
			{
				_manager = manager;
			}

			public sealed override IInlineEditor GetEditor( Action<string, Action> doTx )
			{
				// Editing an empty combo box first adds an item in a transaction and makes it
				// current, so the editor built next has a target. The placeholder is then hidden
				// and the cell visual refreshed.
				if( _manager.Control.Items.Count == 0 )
				{
					doTx( SR.TransactionInsertCell, () => _manager.Control.Items.Add( _manager.CreateItem() ) );
					_manager.CurrentState = 0;
					_manager.UpdateFakeItem();
					NotifyCellVisualUpdated();
				}

				return base.GetEditor( doTx );
			}
		}

		/// <summary>
		/// Represents the inline text editor for items within a combo box.
		/// </summary>
		private class ComboBoxTextPropertyEditor : TextPropertyEditor
		{
			public ComboBoxTextPropertyEditor( DataObject targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl,
			                                   Action<string> setValueOnVisual, Point positionFix = default(Point) )
				: base( targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix )
			{ }

			protected override string ProcessValueBeforeUpdatingModel( string value )
			{
				// Empty input is stored as a single space.
				return string.IsNullOrEmpty( value ) ? " " : value;
			}
		}
	}
}
