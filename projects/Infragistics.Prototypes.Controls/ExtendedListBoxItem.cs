/*
 * A list box item that can take over left-button handling so a multi-selection can be dragged.
 * When HandlesMouse and IsDraggable are both set, pressing an already selected item leaves the
 * selection alone. The normal selection click is then replayed on release, but only if no drag
 * started. The item also raises its own events: ItemDoubleClick for a press with ClickCount above
 * one, and CleanMouseLeftButtonDown/Up for other presses and releases; the On methods let other
 * code raise the latter. Without HandlesMouse, base ListBoxItem mouse handling is skipped
 * entirely.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    public class ExtendedListBoxItem : ListBoxItem
    {
        public ExtendedListBoxItem()
        {
        }

        public static readonly DependencyProperty HandlesMouseProperty = DependencyProperty.Register(
            "HandlesMouse", typeof (bool), typeof (ExtendedListBoxItem), new PropertyMetadata(false));

        public bool HandlesMouse
        {
            get { return (bool) GetValue(HandlesMouseProperty); }
            set { SetValue(HandlesMouseProperty, value); }
        }

        public static readonly DependencyProperty IsDraggableProperty = DependencyProperty.Register(
            "IsDraggable", typeof (bool), typeof (ExtendedListBoxItem), new PropertyMetadata(default(bool)));

        public bool IsDraggable
        {
            get { return (bool) GetValue(IsDraggableProperty); }
            set { SetValue(IsDraggableProperty, value); }
        }

        /// <summary>
        /// Read only on release of a draggable item that was pressed while already selected.
        /// </summary>
        public ExtendedListBox ExtendedListBox { get; set; }

        /// <summary>
        /// True when the last press went through base selection handling; tells the release whether
        /// a deferred click still needs replaying.
        /// </summary>
        bool _isRecentlySelected;

        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;
        public event EventHandler<MouseButtonEventArgs> CleanMouseLeftButtonDown;
        public event EventHandler<MouseButtonEventArgs> CleanMouseLeftButtonUp;

        /// <summary>
        /// Reads as unloaded whenever no handler is attached to CleanMouseLeftButtonUp.
        /// </summary>
        public bool IsUnloaded
        {
            get { return CleanMouseLeftButtonUp == null; }
        }

        public void OnCleanMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (this.CleanMouseLeftButtonDown != null)
            {
                this.CleanMouseLeftButtonDown(this, e);
            }
        }

        public void OnCleanMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (this.CleanMouseLeftButtonUp != null)
            {
                this.CleanMouseLeftButtonUp(this, e);
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (HandlesMouse)
            {
                // Reduces to !IsDraggable || !IsSelected. For example, a draggable item that is
                // already selected skips base handling, so a press that starts a drag keeps the
                // whole multi-selection.
                if (!IsDraggable || (IsDraggable && !IsSelected))
                {
                    base.OnMouseLeftButtonDown(e);
                    this._isRecentlySelected = true;
                }
                else
                {
                    _isRecentlySelected = false;
                }
            }

            // A double click with no ItemDoubleClick handler is reported as a clean press instead.
            if (e.ClickCount > 1 && this.ItemDoubleClick != null)
            {
                this.ItemDoubleClick(this, e);
            }
            else
            {
                OnCleanMouseLeftButtonDown(e);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (HandlesMouse)
            {
                if (IsDraggable)
                {
                    // This replays the deferred press through base down-handling. It applies only
                    // to an item that was already selected, is part of a multi-selection and is
                    // not being dragged, so a plain click on one of several selected items selects
                    // it the usual way.
                    if (IsSelected && !_isRecentlySelected && ExtendedListBox.IsMultiSelected && !ExtendedListBoxDragDropTarget.GetIsDragging(ExtendedListBox))
                    {
                        base.OnMouseLeftButtonDown(e);
                    }

                    // Cleared after every release, so the next press decides afresh.
                    _isRecentlySelected = false;
                }

                base.OnMouseLeftButtonUp(e);
            }

            if (this.CleanMouseLeftButtonUp != null)
            {
                this.CleanMouseLeftButtonUp(this, e);
            }
            else
            {
                // With no listener, the item releases mouse capture itself.
                ReleaseMouseCapture();
            }
        }
    }
}
