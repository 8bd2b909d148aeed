/*
 * Lets the user copy the selected item of an items container, either with a single click on a
 * copy-right or copy-down adorner (one copy) or by dragging from it (as many copies as fit in the
 * dragged distance). A left-button press on the adorner captures the selection and its bounds and
 * arms the move, release and button-up inputs. Drags insert or remove whole copy groups live
 * inside one undo transaction. The transaction is committed when the gesture ends, or rejected if
 * a handler throws. CleanUp disarms the inputs again, so only the left-button press stays active
 * between gestures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
	public class CreateItemTask : BaseTask
	{
		public enum Action
		{
			CopyRight,
			CopyDown,
		}

		private readonly ViewDesignerServices _services;
        /// <summary>
        /// Copies inserted during the current drag, in container order; the list holds whole groups
        /// of _itemCount controls, so its count divided by _itemCount is the number of copies.
        /// </summary>
        private readonly List<Control> _previewItems;

		private int _itemCount;
		/// <summary>
		/// Inclusive index range of the source items in _itemsControl.Children; both are set from
		/// SelectedIndex, so the range holds one item and _itemCount is 1.
		/// </summary>
		private int _itemFirstIndex;
		private int _itemLastIndex;
		/// <summary>
		/// Bottom-right corner of the selection in model-view coordinates; drag distances are
		/// measured from here.
		/// </summary>
		private Point _originalPosition;
		private Rect _selectionBounds;
		private IContainer _itemsControl;
		private bool _dragged;
		private Infragistics.Models.Data.Transactions.IDataTransaction _transaction;
		private Action _action;

		public CreateItemTask(ViewDesignerServices services)
		{
			_services = services;

			_previewItems = new List<Control>();
			Subscribe(LeftButtonDownInput, OnLeftButtonDown);
			Subscribe(PressHoldMoveInput, OnPressHoldAndMove);
			Subscribe(HoldMoveInput, OnHoldAndMove);
			Subscribe(ReleaseInput, OnHoldRelease);
			Subscribe(LeftButtonUpInput, OnLeftButtonUp);
			// Only the press is armed here; the other inputs are armed by OnLeftButtonDown after a
			// hit on a copy adorner and disarmed by CleanUp.
			Activate(LeftButtonDownInput);
		}

		void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
		{
			var data = (GestureData)e.Parameter;
			var mouseGesture = (MouseGesture)data.InputGesture;
			// The gesture is ignored unless it lands on an actual action region of a multi-action
			// adorner, so ordinary clicks fall through to other tasks.
			var multiActionAdorner = data.GetHitAdorner<IMultiActionAdorner<Action>>();
			if (multiActionAdorner != null)
			{
				var hitTest = multiActionAdorner.HitTest(mouseGesture.MouseHostPosition);
				if (hitTest.HitObject == null)
				{
					return;
				}

				_action = hitTest.Action;
			}
			else
			{
				return;
			}

			_itemsControl = _services.ItemEditingServices.SelectionItemsControl;
			_itemFirstIndex = _services.ItemEditingServices.SelectedIndex;
			_itemLastIndex = _services.ItemEditingServices.SelectedIndex;
		    _itemCount = 1;
			// Overwritten after the bounds loop, which replaces it with the selection's
			// bottom-right corner.
			_originalPosition = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);

			_selectionBounds = Rect.Empty;
			for (int i = _itemFirstIndex; i <= _itemLastIndex; i++)
			{
				var itemBounds = _services.Tree.GetBounds((DataObject)_itemsControl.Children[i]);
				// Rect.Empty cannot be unioned meaningfully, so the first item's bounds seed the
				// accumulator.
				if (_selectionBounds == Rect.Empty)
				{
					_selectionBounds = itemBounds;
				}
				else
				{
					_selectionBounds.Union(itemBounds);
				}
			}
			_originalPosition = new Point(_selectionBounds.Right, _selectionBounds.Bottom);

			_dragged = false;
			data.ActiveTool.SetFocusedTask(this);
			data.Handled = true;

			Activate(PressHoldMoveInput);
			Activate(HoldMoveInput);
			Activate(ReleaseInput);
			Activate(LeftButtonUpInput);
		}

		void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
		{
            _services.MainTool.SetFocusedTask(this);
			// One transaction spans the whole drag, so every preview insert and removal undoes as
			// a single step.
			_transaction = _services.UndoRedoServices.BeginTransaction(SR.AddItems);
			var data = (GestureData)e.Parameter;
			var mouseGesture = (MouseGesture)data.InputGesture;
			_dragged = true;
			TryAddPreviewItem(mouseGesture);
			data.Handled = true;
		}


		void OnHoldAndMove(object sender, ExecutedToolEventArgs e)
		{
			var data = (GestureData)e.Parameter;
			var mouseGesture = (MouseGesture)data.InputGesture;

			TryAddPreviewItem(mouseGesture);
			data.Handled = true;
		}

		void OnHoldRelease(object sender, ExecutedToolEventArgs e)
		{
			try
			{
				var data = (GestureData)e.Parameter;
				var mouseGesture = (MouseGesture)data.InputGesture;

				TryAddPreviewItem(mouseGesture);

				if (_previewItems.Count > 0)
				{
					// Just select some last Control. No matter which one.
					_services.ControlDesignServices.ActivateCell(_previewItems.LastOrDefault(), true);
				}

				CleanUp(data);
			}
			catch
			{
				// The transaction is nulled here so the finally block does not also commit it.
				if (_transaction != null)
				{
					_transaction.RejectChanges();
					_transaction = null;
				}
				throw;
			}
			finally 
			{
				// Reached on success; the catch block has already nulled the field when it
				// rejected, so a failed gesture is not committed.
				if (_transaction != null)
				{
					_transaction.CommitChanges();
					_transaction = null;
				}
				_services.MainTool.CleanFocusedTask();
			}			
		}

		void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
		{
			try
			{
				var data = (GestureData)e.Parameter;
				if (!_dragged)
				{
					// A click without a drag adds exactly one copy right after the source range,
					// in its own transaction.
					_transaction = _services.UndoRedoServices.BeginTransaction(SR.AddItems);
					InsertItems(_itemLastIndex + 1);

					// Items are inserted into the model collections rather than to the View.Controls property.
					// Therefore, we need to call update notification to update the view.
					_services.NotifyChangesServices.Update(_itemsControl.Control);
				}

				CleanUp(data);
			}
			catch
			{
				if (_transaction != null)
				{
					// The field is cleared before RejectChanges runs, so even if rejecting throws,
					// the finally block finds null and does not commit.
					var transaction = _transaction;
					_transaction = null;

					transaction.RejectChanges();
				}
				throw;
			}
			finally 
			{
				if (_transaction != null)
				{
					_transaction.CommitChanges();
					_transaction = null;
				}
			}
		}

		private void CleanUp(GestureData data)
		{
			// Only the tracking list is cleared; the inserted controls stay in the container as
			// the result of the gesture.
			_previewItems.Clear();
			data.ActiveTool.CleanFocusedTask();
			data.Handled = true;

			if (_itemsControl != null)
			{
				_services.NotifyChangesServices.MarkForUpdate(_itemsControl.Control);
				_itemsControl = null;
			}

			// Leaves only LeftButtonDownInput active, returning the task to its idle state.
			Deactivate(PressHoldMoveInput);
			Deactivate(HoldMoveInput);
			Deactivate(ReleaseInput);
			Deactivate(LeftButtonUpInput);
		}

		private void TryAddPreviewItem(MouseGesture gesture)
		{
			var gestureLocation = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(gesture.MousePosition);

			int itemCount;
		    switch (_action)
		    {
                case Action.CopyDown:
					// Copies are counted by rounding up, so any partial overlap adds one. With
					// bottom at 100 and height 40, Y=130 gives ceil(0.75)=1 copy and Y=150 gives
					// ceil(1.25)=2; dragging above the bottom is clamped to 0.
					itemCount = Math.Max(0, (int)Math.Ceiling((gestureLocation.Y - _originalPosition.Y) / (_selectionBounds.Height)));
		            break;

                case Action.CopyRight:
		            itemCount = Math.Max(0, (int)Math.Ceiling((gestureLocation.X - _originalPosition.X) / (_selectionBounds.Width)));
                    break;
                    
                default:
                    throw DataContract.RaiseUnexpectedEnumValue(_action);
		    }

		    // Existing copy groups, compared with the target count to decide whether to insert or
		    // remove groups.
		    var previewItemsCount = _previewItems.Count / _itemCount;
			if (itemCount > previewItemsCount)
			{
				for (int i = 1; i <= itemCount - previewItemsCount; i++)
				{
					// Each group is inserted directly after the source range and all earlier
					// previews, keeping the copies contiguous.
					_previewItems.AddRange(this.InsertItems(_itemLastIndex + 1 + _previewItems.Count));
				}

				// Select the last item.
                // Without this the first painting by sketcher finishes up with other control selected than last painted.
				_services.ControlDesignServices.MoveTo(_previewItems[_previewItems.Count - 1]);
				return;
			}
			else if (itemCount < previewItemsCount)
			{
				for (int i = 1; i <= previewItemsCount - itemCount; i++)
				{
					// Removes the last group from both the container and the tracking list, so the
					// two stay in step.
					_itemsControl.Children.RemoveRange(_itemLastIndex + 1 + _previewItems.Count - _itemCount, _itemCount);
					_previewItems.RemoveRange(_previewItems.Count - _itemCount, _itemCount);
				}

				// When all previews are gone, selection falls back to the original last source
				// item.
				if (_previewItems.Count > 0)
				{
					_services.ControlDesignServices.MoveTo(_previewItems[_previewItems.Count - 1]);
					return;
				}
                // Select the last item.
                // Without this the first painting by sketcher finishes up with other control selected than last painted.
				_services.ControlDesignServices.MoveTo((DataObject)_itemsControl.Children[_itemLastIndex]);
			}
		}

		private IEnumerable<Control> InsertItems(int insertAt)
		{
		    IItemManager itemManager = _services.ControlDesignServices.GetDesignPeer<IItemManager>(_itemsControl.Control);

			// Returns the new controls in insertion order so callers can track them as one group.
			var result = new Control[_itemCount];
            for (int i = 0; i < _itemCount; i++)
            {
				// Copies the source item at the same offset within the range, so group order
				// matches the source order.
				var item = itemManager.CopyItem(_itemFirstIndex + i);
				_itemsControl.Insert(insertAt + i, item.Control);
				Templates.ApplyTemplates(item.Control, false);
				result[i] = item.Control;
			}

			return result;
		}

	}

}
