/*
 * Lets the user copy the selected child of an items control by pressing on a multi-action adorner
 * handle and dragging right or down, or by clicking it to add one copy. OnLeftButtonDown records
 * what will be copied and the corner to measure from, and activates the other inputs. Each
 * hold-move calls TryAddPreviewItem, which inserts or removes whole copies until the number of
 * copies matches the drag distance. Inserted copies are real children opened inside one undo
 * transaction, which the release or button-up handler commits, or rejects if an exception escapes.
 * CleanUp clears the shared state and deactivates every input except the button press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public class CreateItemTask : BaseTask
    {
        #region Action enum

        public enum Action
        {
            CopyRight,
            CopyDown,
        }
        #endregion //Action enum

        readonly ViewDesignerServices _services;
        readonly List<Control> _previewItems;

        /// <summary>
        /// These describe the block of children being copied; OnLeftButtonDown sets both indices to
        /// the selected index and the count to 1.
        /// </summary>
        int _itemCount;
        int _itemFirstIndex;
        int _itemLastIndex;
        /// <summary>
        /// Ends up as the bottom-right corner of the selection bounds, the point from which drag
        /// distance is measured.
        /// </summary>
        Point _originalPosition;
        Rect _selectionBounds;
        IContainer _itemsControl;
        /// <summary>
        /// Set by the first hold-move, so OnLeftButtonUp can tell a plain click from a finished
        /// drag.
        /// </summary>
        bool _dragged;
        /// <summary>
        /// Non-null only between opening changes and committing or rejecting them; the release
        /// handlers null it so the finally blocks commit at most once.
        /// </summary>
        IDataTransaction _transaction;
        Action _action;

        public CreateItemTask(ViewDesignerServices services)
        {
            _services = services;
            _previewItems = new List<Control>();
            // Every handler is subscribed up front but only the press is active; the others are
            // turned on by a successful press and turned off again in CleanUp.
            Subscribe(LeftButtonDownInput, OnLeftButtonDown);
            Subscribe(PressHoldMoveInput, OnPressHoldAndMove);
            Subscribe(HoldMoveInput, OnHoldAndMove);
            Subscribe(ReleaseInput, OnHoldRelease);
            Subscribe(LeftButtonUpInput, OnLeftButtonUp);
            Activate(LeftButtonDownInput);
        }

        void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            GestureData data = (GestureData)e.Parameter;
            MouseGesture g = (MouseGesture)data.InputGesture;
            var multiActionAdorner = data.Adorner as IMultiActionAdorner<Action>;

            // The press is ignored, and not marked handled, unless it lands on an object of a
            // multi-action adorner.
            if (multiActionAdorner != null)
            {
                AdornerHitInfo<Action> hitTest = multiActionAdorner.HitTest(g.MouseHostPosition);
                if (hitTest.HitObject == null)
                    return;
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
            _originalPosition = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(g.MousePosition);

            _selectionBounds = Rect.Empty;
            // With first and last index equal this runs once; the first bounds seed the rectangle,
            // so a Union with Rect.Empty is never done.
            for (int i = _itemFirstIndex; i <= _itemLastIndex; i++)
            {
                Rect b = _services.Tree.GetBounds(_itemsControl.Children[i]);
                if (_selectionBounds == Rect.Empty)
                {
                    _selectionBounds = b;
                }
                else
                {
                    _selectionBounds.Union(b);
                }
            }

            _originalPosition = new Point(_selectionBounds.Right, _selectionBounds.Bottom);
            _dragged = false;

            // Taking focus keeps the following gestures routed to this task until CleanUp releases
            // it.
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
            // The transaction opens on the first hold-move, so every preview insert and removal
            // during the drag becomes one undoable step.
            _transaction = _services.UndoRedoServices.BeginTransaction(SR.AddItems);
            GestureData data = (GestureData)e.Parameter;
            MouseGesture g = (MouseGesture)data.InputGesture;
            _dragged = true;
            TryAddPreviewItem(g);
            data.Handled = true;
        }

        void OnHoldAndMove(object sender, ExecutedToolEventArgs e)
        {
            GestureData data = (GestureData)e.Parameter;
            MouseGesture g = (MouseGesture)data.InputGesture;
            TryAddPreviewItem(g);
            data.Handled = true;
        }

        void OnHoldRelease(object sender, ExecutedToolEventArgs e)
        {
            try
            {
                GestureData data = (GestureData)e.Parameter;
                MouseGesture g = (MouseGesture)data.InputGesture;

                TryAddPreviewItem(g);
                if (_previewItems.Count > 0)
                {
                    // The last copy gets the active cell; with no copies left the selection is
                    // unchanged.
                    _services.ControlDesignServices.ActivateCell(_previewItems.LastOrDefault(), true);
                }

                CleanUp(data);
            }
            catch
            {
                // On failure the changes are rejected and the exception rethrown; because the
                // field is then null, the finally block does not also commit.
                if (_transaction != null)
                {
                    _transaction.RejectChanges();
                    _transaction = null;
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

                _services.MainTool.CleanFocusedTask();
            }
        }

        void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
        {
            try
            {
                GestureData data = (GestureData)e.Parameter;
                // A click without dragging inserts one copy directly after the selection in its
                // own transaction.
                if (_dragged == false)
                {
                    _transaction = _services.UndoRedoServices.BeginTransaction(SR.AddItems);
                    InsertItems(_itemLastIndex + 1);
                    _services.NotifyChangesServices.Update(_itemsControl.Control);

                }

                CleanUp(data);
            }
            catch
            {
                if (_transaction != null)
                {
                    _transaction.RejectChanges();
                    _transaction = null;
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

        /// <summary>
        /// Shared by both ending paths: drops the preview list, releases focus, schedules a refresh
        /// of the items control and disables the drag inputs.
        /// </summary>
        void CleanUp(GestureData data)
        {
            _previewItems.Clear();
            data.ActiveTool.CleanFocusedTask();
            data.Handled = true;
            if (_itemsControl != null)
            {
                _services.NotifyChangesServices.MarkForUpdate(_itemsControl.Control);
                _itemsControl = null;
            }

            Deactivate(PressHoldMoveInput);
            Deactivate(HoldMoveInput);
            Deactivate(ReleaseInput);
            Deactivate(LeftButtonUpInput);
        }

        void TryAddPreviewItem(MouseGesture gesture)
        {
            Point position = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(gesture.MousePosition);
            int targetItemCount;

            if (_action == Action.CopyDown)
            {
                // Example: selection height 40 with bottom at Y 100; mouse at Y 130 gives
                // ceil(0.75) = 1 copy, Y 181 gives ceil(2.025) = 3, and Y 90 gives ceil(-0.25) =
                // 0, clamped to 0 at least.
                targetItemCount = Math.Max(0, (int)Math.Ceiling((position.Y - _originalPosition.Y) / _selectionBounds.Height));
            }
            else if (_action == Action.CopyRight)
            {
                targetItemCount = Math.Max(0, (int)Math.Ceiling((position.X - _originalPosition.X) / _selectionBounds.Width));
            }
            else
            {
                throw DataContract.RaiseUnexpectedEnumValue(_action);
            }

            // Copies currently shown, counting each block of _itemCount children as one.
            int previewsCount = _previewItems.Count / _itemCount;

            if (targetItemCount > previewsCount)
            {
                for (int i = 1; i <= targetItemCount - previewsCount; i++)
                {
                    // Copies go right after the selection and any earlier previews; with last
                    // index 4 and two previews the next one is inserted at 7.
                    _previewItems.AddRange(
                        InsertItems(_itemLastIndex + 1 + _previewItems.Count));
                }

                _services.ControlDesignServices.MoveTo(_previewItems[_previewItems.Count - 1]);
            }
            else if (targetItemCount < previewsCount)
            {
                for (int i = 1; i <= previewsCount - targetItemCount; i++)
                {
                    // Removes the last block from the items control and the matching entries from
                    // the list; with last index 4, two previews and a count of 1, the child at 6
                    // is removed.
                    _itemsControl.Children.RemoveRange(_itemLastIndex + 1 + _previewItems.Count - _itemCount, _itemCount);
                    _previewItems.RemoveRange(_previewItems.Count - _itemCount, _itemCount);
                }

                if (_previewItems.Count > 0)
                {
                    _services.ControlDesignServices.MoveTo(_previewItems[_previewItems.Count - 1]);
                }
                else
                {
                    // With no copies left, the original last selected child becomes the move
                    // target again.
                    _services.ControlDesignServices.MoveTo(_itemsControl.Children[_itemLastIndex]);
                }
            }
        }

        IEnumerable<Control> InsertItems(int insertAt)
        {
            // Each copy comes from the control's IItemManager design peer, has invalid transitions
            // stripped, and is inserted in order from insertAt; the new controls are returned so
            // callers can track them as previews.
            var manager = _services.ControlDesignServices.GetDesignPeer<IItemManager>(_itemsControl.Control);
            var ret = new Control[_itemCount];
            for (int i = 0; i < _itemCount; i++)
            {
                IItem item = manager.CopyItem(_itemFirstIndex + i);
                _services.SceneEditorServices.RemoveInvalidTransitions(item.Control);
                _itemsControl.Insert(insertAt + i, item.Control);
                ret[i] = item.Control;
            }

            return ret;
        }

    }
}
