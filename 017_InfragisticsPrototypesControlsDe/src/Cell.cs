/*
 * Tracks where a cell's visual sits relative to its owner control's visual, and raises
 * BoundsChanged when that padded rectangle changes. The visual is fetched only once BoundsChanged
 * has a subscriber, and it is dropped when the last subscriber leaves. If the fetch returns null,
 * it is retried on the dispatcher, at most twice. While the cell is loaded, LayoutUpdated
 * recomputes the bounds and notifies only on a change, and Unloaded and Loaded detach and reattach
 * that tracking. All these paths share _cell, _top and _cellLoaded.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Controls.Design {
    public class Cell : ICell {
        private readonly Func<FrameworkElement> _getOwnerControlVisual;
        private readonly Func<FrameworkElement> _getCellVisual;
        private readonly Func<IInlineEditor> _editorBuilder;
        private readonly Thickness _padding;
        private FrameworkElement _top;
        private FrameworkElement _cell;
        private EventHandler _boundsChangedEvent;
        private Rect _bounds;
        private bool _cellLoaded;

        public Cell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding) {
            _padding = padding;
            _editorBuilder = editorBuilder;
            _getOwnerControlVisual = getOwnerControl;
            _getCellVisual = getCell;
        }

        public Rect Bounds {
            get { return _bounds; }
        }

        public virtual bool ShouldEditContentOnEnter {
            get { return true; }
        }

        public virtual EditorType EditorType {
            get { return EditorType.Text; }
        }

        public virtual IInlineEditor GetEditor(Action<string, Action> doTx) {
            return _editorBuilder();
        }
        #region IBoundsTrackable Members

        public event EventHandler BoundsChanged {
            add {
                bool isFirst = _boundsChangedEvent == null;
                _boundsChangedEvent += value;
                // Only the first subscriber triggers the fetch; later subscribers share the visual
                // already held or queued.
                if (isFirst) {

                    if (_cell == null) {
                        _cell = _getCellVisual();
                        if (_cell == null) {
                            Deployment.Current.Dispatcher.BeginInvoke(QueuedCellCreation);
                        } else {
                            PrepareCell();
                        }
                    }
                }
            }
            remove {
                _boundsChangedEvent -= value;
                // A visual still pending on the dispatcher is not freed here; when the queued
                // callback runs, it finds no subscribers and does nothing.
                if (_boundsChangedEvent == null && _cell != null) {
                    FreeCell();
                }
            }
        }

        /// <summary>
        /// Lets a subclass swap in a new visual. The old one is released and, if anyone is
        /// subscribed, the visual is fetched again, with a queued retry when it is not there yet.
        /// </summary>
        protected void NotifyCellVisualUpdated() {
            if (_cell != null) {
                FreeCell();
            }

            if (_boundsChangedEvent != null) {
                _cell = _getCellVisual();

                if (_cell == null) {
                    Deployment.Current.Dispatcher.BeginInvoke(QueuedCellCreation);
                } else {
                    PrepareCell();
                }
            }
        }

        /// <summary>
        /// Widens the rectangle outward by the padding on every side. Example: a cell at (10,20) in
        /// the top element with size 100x30 and padding 2 on each side gives Rect(8,18,104,34).
        /// When both elements are the same, the offset stays (0,0).
        /// </summary>
        protected virtual Rect UpdateBounds(FrameworkElement cellElement, FrameworkElement topElement) {
            Point transformPoint = new Point();

            if (cellElement != topElement) {
                GeneralTransform transform = cellElement.TransformToVisual(topElement);

                transformPoint = transform.Transform(new Point(0, 0));
            }

            return new Rect(
                    transformPoint.X - _padding.Left,
                    transformPoint.Y - _padding.Top,
                    cellElement.RenderSize.Width + _padding.Left + _padding.Right,
                    cellElement.RenderSize.Height + _padding.Top + _padding.Bottom);
        }

        /// <summary>
        /// Any exception while computing leaves _bounds as it was and reports false, so no event is
        /// raised.
        /// </summary>
        private bool UpdateBounds() {
            try {
                _bounds = UpdateBounds(_cell, _top);
                return true;
            }
            catch {
                return false;
            }
        }

        private void PrepareCell() {
            // PrepareCell must follow a fresh fetch, after construction or FreeCell, when no
            // handlers are attached yet.
            DataContract.Assert(!_cellLoaded);

            _cellLoaded = _cell.IsInVisualTree(true);

            _top = _getOwnerControlVisual();

            // If the cell is already in the tree, it tracks layout and measures at once with a
            // forced notification; otherwise it waits for Loaded.
            if (_cellLoaded) {
                _cell.Unloaded += CellUnloaded;
                _cell.LayoutUpdated += CellLayoutUpdated;

                UpdateBoundsAndNotify(true);
            } else {
                _cell.Loaded += CellLoaded;
            }
        }

        private void FreeCell() {
            _cell.LayoutUpdated -= CellLayoutUpdated;
            _cell.Unloaded -= CellUnloaded;
            _cell.Loaded -= CellLoaded;

            _cellLoaded = false;
            _cell = null;
            _top = null;
        }

        private void CellLoaded(object sender, RoutedEventArgs e) {
            // A Loaded with no visual parent is ignored, and the Loaded handler stays attached for
            // the next one.
            if (VisualTreeHelper.GetParent(_cell) == null) {
                return;
            }

            DataContract.Assert(!_cellLoaded);

            _cellLoaded = true;

            _cell.LayoutUpdated += CellLayoutUpdated;
            _cell.Unloaded += CellUnloaded;
            _cell.Loaded -= CellLoaded;

            UpdateBoundsAndNotify(true);
        }

        /// <summary>
        /// Keeps _cell but goes back to waiting for Loaded, so tracking resumes if the element
        /// re-enters the tree.
        /// </summary>
        private void CellUnloaded(object sender, RoutedEventArgs e) {
            _cellLoaded = false;

            _cell.LayoutUpdated -= CellLayoutUpdated;
            _cell.Unloaded -= CellUnloaded;
            _cell.Loaded += CellLoaded;
        }

        void CellLayoutUpdated(object sender, EventArgs e) {
            UpdateBoundsAndNotify(false);
        }

        private void UpdateBoundsAndNotify(bool forced) {
            if (!_cellLoaded) {
                return;
            }

            var oldBounds = _bounds;
            if (UpdateBounds()) {
                // Forced calls always notify, so subscribers get the initial bounds even when they
                // equal the old value; layout passes notify only on a real change.
                if (forced || oldBounds != _bounds) {
                    _boundsChangedEvent(this, EventArgs.Empty);
                }
            }
        }

        private void QueuedCellCreation() {
            QueuedCellCreation(true);
        }

        /// <summary>
        /// The parameterless overload starts with retry set, so a null visual gets one more queued
        /// attempt with retry cleared; after that second miss nothing more is queued.
        /// </summary>
        private void QueuedCellCreation(bool retry) {
            if (_boundsChangedEvent != null) {
                _cell = _getCellVisual();
                if (_cell == null) {
                    if (retry) {
                        Deployment.Current.Dispatcher.BeginInvoke(() => QueuedCellCreation(false));
                    }
                } else {
                    PrepareCell();
                }
            }
        }

        #endregion
    }
}
