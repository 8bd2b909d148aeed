/*
 * Cell reports the on-screen rectangle of a cell element, measured in the coordinates of an owner
 * element, and raises BoundsChanged when it moves, resizes or changes visibility. Both elements
 * come from delegates and are fetched only once the first BoundsChanged handler is attached; if
 * the cell delegate returns null, fetching is retried through the dispatcher, at most two deferred
 * attempts. PrepareCell and FreeCell attach and detach the element's Loaded, Unloaded and
 * LayoutUpdated handlers. These handlers keep _bounds current while the element is in the visual
 * tree.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
namespace Infragistics.Prototypes.Controls.Design
{
    public class Cell : ICell
    {
        private readonly Func<FrameworkElement> _getOwnerControlVisual;
        private readonly Func<FrameworkElement> _getCellVisual;
        private readonly Func<IInlineEditor> _editorBuilder;
        /// <summary>
        /// Extra space added outward on each side of the measured element when bounds are computed.
        /// </summary>
        private readonly Thickness _padding;

        /// <summary>
        /// Owner element captured in PrepareCell; bounds are expressed relative to it.
        /// </summary>
        private FrameworkElement _top;
        private FrameworkElement _cell;
        private EventHandler _boundsChangedEvent;
        private Rect _bounds;
        /// <summary>
        /// True only while the LayoutUpdated and Unloaded handlers are attached; while false,
        /// layout notifications are ignored.
        /// </summary>
        private bool _cellLoaded;
        /// <summary>
        /// Last visibility reported, compared in UpdateBoundsAndNotify so that a show or hide
        /// raises the event even when the rectangle stays the same.
        /// </summary>
        private Visibility _cellVisibility;

        public Cell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell)
            : this(getOwnerControl, getCell, new Thickness())
        {
        }

        public Cell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Thickness padding)
            : this(getOwnerControl, getCell, null, padding)
        {
        }

        public Cell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder)
            : this(getOwnerControl, getCell, editorBuilder, new Thickness())
        {
        }

        public Cell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding)
        {
            this._padding = padding;
            this._editorBuilder = editorBuilder;
            this._getOwnerControlVisual = getOwnerControl;
            this._getCellVisual = getCell;
        }

        public Rect Bounds { get { return this._bounds; } }

        public Visibility Visibility { get { return this._cell != null && this._cell.IsVisible(null) ? Visibility.Visible : Visibility.Collapsed; } }

        public virtual bool ShouldEditContentOnEnter { get { return true; } }

        /// <summary>
        /// An inline text editor is offered only when an editor builder was supplied.
        /// </summary>
        public virtual EditorType EditorType { get { return this._editorBuilder == null ? EditorType.None : EditorType.Text; } }

        public virtual IInlineEditor GetEditor(Action<string, Action> doTx)
        {
            if (this._editorBuilder == null)
                return null;

            return this._editorBuilder();
        }

        /// <summary>
        /// Lets derived classes signal that the cell element was replaced: the old element is
        /// always released, but the new one is fetched only if someone is listening. If it is not
        /// available yet, fetching is deferred.
        /// </summary>
        protected void NotifyCellVisualUpdated()
        {
            if (this._cell != null)
                this.FreeCell();

            if (this._boundsChangedEvent != null)
            {
                this._cell = this._getCellVisual();
                if (this._cell == null)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(this.QueuedCellCreation);
                    return;
                }

                this.PrepareCell();
            }
        }

        /// <summary>
        /// Example: an element at (10, 20) inside the owner, sized 100x30, with padding 2 on every
        /// side gives (8, 18, 104, 34). When the cell is the owner itself, the origin stays (0, 0).
        /// </summary>
        protected virtual Rect UpdateBounds(FrameworkElement cellElement, FrameworkElement topElement)
        {
            Point origin = new Point();

            if (cellElement != topElement)
            {
                var transform = cellElement.TransformToVisual(topElement);
                origin = transform.Transform(new Point(0, 0));
            }

            return new Rect(
                origin.X - this._padding.Left,
                origin.Y - this._padding.Top,
                cellElement.RenderSize.Width + this._padding.Left + this._padding.Right,
                cellElement.RenderSize.Height + this._padding.Top + this._padding.Bottom);
        }

        /// <summary>
        /// Any exception from the transform is swallowed; returning false keeps the previous bounds
        /// and suppresses notification.
        /// </summary>
        private bool UpdateBounds()
        {
            try
            {
                this._bounds = this.UpdateBounds(this._cell, this._top);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void PrepareCell()
        {
            // PrepareCell must only follow FreeCell or a fresh instance, so that handlers are
            // never attached twice.
            DataContract.Assert(!this._cellLoaded);
            this._cellLoaded = this._cell.IsInVisualTree(true);
            this._top = this._getOwnerControlVisual();

            if (this._cellLoaded)
            {
                this._cell.Unloaded += this.CellUnloaded;
                this._cell.LayoutUpdated += this.CellLayoutUpdated;
                this.UpdateBoundsAndNotify(true);
            }
            else
            {
                // set up for later:
                this._cell.Loaded += this.CellLoaded;
            }
        }

        /// <summary>
        /// Resets every piece of per-element state, so a later PrepareCell starts clean.
        /// </summary>
        private void FreeCell()
        {
            this._cell.LayoutUpdated -= CellLayoutUpdated;
            this._cell.Unloaded -= this.CellUnloaded;
            this._cell.Loaded -= this.CellLoaded;
            this._cellLoaded = false;
            this._cell = null;
            this._top = null;
        }

        private void CellLoaded(object sender, RoutedEventArgs e)
        {
            // A Loaded raised while the element has no visual parent is ignored, and the handler
            // stays attached to wait for the next Loaded.
            if (VisualTreeHelper.GetParent(this._cell) == null)
                return;

            DataContract.Assert(!this._cellLoaded);
            this._cellLoaded = true;
            this._cell.LayoutUpdated += this.CellLayoutUpdated;
            this._cell.Unloaded += this.CellUnloaded;
            this._cell.Loaded -= this.CellLoaded;
            this._cellVisibility = this.Visibility;
            this.UpdateBoundsAndNotify(true);
        }

        /// <summary>
        /// Switches back to waiting for Loaded; Bounds keeps its last value while the element is
        /// out of the tree.
        /// </summary>
        private void CellUnloaded(object sender, RoutedEventArgs e)
        {
            this._cellLoaded = false;
            this._cell.LayoutUpdated -= CellLayoutUpdated;
            this._cell.Unloaded -= this.CellUnloaded;
            this._cell.Loaded += this.CellLoaded;
        }

        private void CellLayoutUpdated(object sender, EventArgs e)
        {
            this.UpdateBoundsAndNotify(false);
        }

        /// <summary>
        /// Forced calls, made on load or prepare, always notify. Calls from LayoutUpdated notify
        /// only when the bounds or visibility differ from the last values.
        /// </summary>
        private void UpdateBoundsAndNotify(bool forced)
        {
            if (!this._cellLoaded)
                return;

            Rect oldBounds = this._bounds;
            if (this.UpdateBounds())
            {
                Visibility oldVisibility = this._cellVisibility;
                this._cellVisibility = this.Visibility;
                if (forced || oldBounds != this._bounds || oldVisibility != this._cellVisibility)
                    this._boundsChangedEvent(this, EventArgs.Empty);
            }
        }

        private void QueuedCellCreation()
        {
            this.QueuedCellCreation(true);
        }

        /// <summary>
        /// The first deferred attempt passes true and may queue one more; the second passes false
        /// and gives up. Nothing happens if every handler was removed in the meantime.
        /// </summary>
        private void QueuedCellCreation(bool retry)
        {
            if (this._boundsChangedEvent != null)
            {
                this._cell = this._getCellVisual();
                if (this._cell == null)
                {
                    if (retry)
                        Deployment.Current.Dispatcher.BeginInvoke(() => this.QueuedCellCreation(false));
                    return;
                }

                this.PrepareCell();
            }
        }

        public event EventHandler BoundsChanged
        {
            add
            {
                // Only the first subscriber triggers fetching the element; later subscribers share
                // the already prepared one.
                bool isFirst = this._boundsChangedEvent == null;
                this._boundsChangedEvent += value;
                if (isFirst)
                {
                    if (this._cell == null)
                    {
                        this._cell = this._getCellVisual();
                        if (this._cell == null)
                        {
                            Deployment.Current.Dispatcher.BeginInvoke(this.QueuedCellCreation);
                            return;
                        }

                        this.PrepareCell();
                    }
                }
            }

            remove
            {
                this._boundsChangedEvent -= value;
                // Removing the last handler releases the element's event hooks, so layout passes
                // stop reaching this Cell.
                if (this._boundsChangedEvent == null && this._cell != null)
                    this.FreeCell();
            }
        }
    }
}
