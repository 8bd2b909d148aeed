/*
 * A ListBox subclass that creates ExtendedListBoxItem containers and re-raises their mouse,
 * double-click and "clean" button events as list-level events, with the item container passed
 * through as sender. Each container gets IsDraggable and a back-reference when created, and gets
 * ItemsHandleMouse and its handlers when prepared; ClearContainerForItemOverride detaches the same
 * handlers. After the template is applied, the control finds the template's "ScrollViewer" part
 * and searches it for a scroll bar named "VerticalScrollBar". Scroll-bar visibility changes and
 * value changes are then reported through VerticalScrollChanged. Keyboard input reaches the base
 * ListBox only for A, Delete and Back.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    public class ExtendedListBox : ListBox
    {
        /// <summary>
        /// Defaults to true. OnKeyDown never passes navigation keys to the base ListBox; this value
        /// only decides whether they are marked handled, so with false they stay unhandled and keep
        /// bubbling to ancestors.
        /// </summary>
        public static readonly DependencyProperty HandlesNavigationProperty =
            DependencyProperty.Register("HandlesNavigation", typeof (bool),
                typeof (ExtendedListBox), new PropertyMetadata(true));

        /// <summary>
        /// Copied into each container's HandlesMouse during PrepareContainerForItemOverride; there
        /// is no change callback, so a new value reaches only containers prepared afterwards.
        /// </summary>
        public static readonly DependencyProperty ItemsHandleMouseProperty =
            DependencyProperty.Register("ItemsHandleMouse", typeof (bool),
                typeof (ExtendedListBox), new PropertyMetadata(true));

        /// <summary>
        /// Copied into each container when GetContainerForItemOverride creates it; with no change
        /// callback, containers that already exist keep the value they were created with.
        /// </summary>
        public static readonly DependencyProperty IsDraggableProperty =
            DependencyProperty.Register("IsDraggable", typeof (bool),
                typeof (ExtendedListBox), new PropertyMetadata(false));

        public static readonly DependencyProperty ItemsSeparationProperty =
            DependencyProperty.Register("ItemsSeparation", typeof (Thickness),
                typeof (ExtendedListBox), new PropertyMetadata(default(Thickness)));

        /// <summary>
        /// The vertical scroll bar found by FindBar; stays null when none is found, and then no
        /// scroll handlers are attached.
        /// </summary>
        private ScrollBar _scrollBar;
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Last visibility reported by ScrollViewerOnLayoutUpdated; starts false, so the first
        /// layout that shows the bar raises VerticalScrollChanged.
        /// </summary>
        private bool _hasScroll;

        public ExtendedListBox()
        {
            // Makes the control use its own default style, whose template is expected to contain
            // the "ScrollViewer" part that OnApplyTemplate looks up.
            DefaultStyleKey = typeof (ExtendedListBox);
        }

        /*
         * Needed to add custom separation between items
         */
        public Thickness ItemsSeparation
        {
            get { return (Thickness) GetValue(ItemsSeparationProperty); }
            set { SetValue(ItemsSeparationProperty, value); }
        }

        /// <summary>
        /// Null until a template with a "ScrollViewer" part has been applied.
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get { return _scrollViewer; }
        }


        public bool IsDraggable
        {
            get { return (bool) GetValue(IsDraggableProperty); }
            set { SetValue(IsDraggableProperty, value); }
        }

        public bool ItemsHandleMouse
        {
            get { return (bool) GetValue(ItemsHandleMouseProperty); }
            set { SetValue(ItemsHandleMouseProperty, value); }
        }

        public bool HandlesNavigation
        {
            get { return (bool) GetValue(HandlesNavigationProperty); }
            set { SetValue(HandlesNavigationProperty, value); }
        }

        /// <summary>
        /// One or zero selected items give false; only two or more give true.
        /// </summary>
        public bool IsMultiSelected
        {
            get
            {
                if (SelectedItems == null) return false;
                // If more than one is selected
                return SelectedItems.Count > 1;
            }
        }

        /// <summary>
        /// Handlers on the previous scroll bar and viewer are removed before the new part is
        /// hooked, so re-applying a template does not leave them subscribed twice. The cast throws
        /// if the "ScrollViewer" part exists but is not a ScrollViewer.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.UnsetScrollViewer();
            this.SetScrollViewer((ScrollViewer) GetTemplateChild("ScrollViewer"));
        }

        /// <summary>
        /// Raised from the item handlers below with the item container as sender, not this list.
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> ItemDoubleClick;

        public event EventHandler<MouseButtonEventArgs> ItemMouseLeftButtonDown;
        public event EventHandler<MouseButtonEventArgs> ItemMouseLeftButtonUp;
        public event EventHandler<MouseButtonEventArgs> ItemCleanMouseLeftButtonDown;
        public event EventHandler<MouseButtonEventArgs> ItemCleanMouseLeftButtonUp;
        public event EventHandler<MouseEventArgs> ItemMouseEnter;
        public event EventHandler<MouseEventArgs> ItemMouseLeave;
        public event EventHandler<ScrollEventArgs> VerticalScrollChanged;


        /// <summary>
        /// Raises the ItemCleanMouseLeftButtonDown event for an item
        /// </summary>                                      
        public void OnItemCleanLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (ItemCleanMouseLeftButtonDown != null)
            {
                ItemCleanMouseLeftButtonDown(sender, e);
            }
        }

        /// <summary>
        /// Raises the ItemCleanMouseLeftButtonUp event for an item
        /// </summary>                                      
        public void OnItemCleanLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            if (ItemCleanMouseLeftButtonUp != null)
            {
                ItemCleanMouseLeftButtonUp(sender, e);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each container receives this list as its ExtendedListBox and the current IsDraggable
            // value at creation time.
            return new ExtendedListBoxItem
            {
                IsDraggable = IsDraggable,
                ExtendedListBox = this
            };
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var extendedItem = element as ExtendedListBoxItem;
            if (extendedItem != null)
            {
                // Set on every preparation, so a reused container picks up the current
                // ItemsHandleMouse value.
                extendedItem.HandlesMouse = ItemsHandleMouse;
                extendedItem.ItemDoubleClick += ItemDoubleClickHandler;
                extendedItem.MouseLeftButtonDown += ItemMouseLeftButtonDownHandler;
                extendedItem.MouseLeftButtonUp += ItemMouseLeftButtonUpHandler;
                extendedItem.MouseEnter += ListBoxItemMouseEnter;
                extendedItem.MouseLeave += ListBoxItemMouseLeave;
                extendedItem.CleanMouseLeftButtonDown += OnItemCleanLeftButtonDownHandler;
                extendedItem.CleanMouseLeftButtonUp += OnItemCleanLeftButtonUpHandler;
            }
        }

        /// <summary>
        /// Removes exactly the handlers added in PrepareContainerForItemOverride before the base
        /// clears the container, so a container prepared again does not raise each event twice.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            var extendedItem = element as ExtendedListBoxItem;
            if (extendedItem != null)
            {
                extendedItem.ItemDoubleClick -= ItemDoubleClickHandler;
                extendedItem.MouseLeftButtonDown -= ItemMouseLeftButtonDownHandler;
                extendedItem.MouseLeftButtonUp -= ItemMouseLeftButtonUpHandler;
                extendedItem.MouseEnter -= ListBoxItemMouseEnter;
                extendedItem.MouseLeave -= ListBoxItemMouseLeave;
                extendedItem.CleanMouseLeftButtonDown -= OnItemCleanLeftButtonDownHandler;
                extendedItem.CleanMouseLeftButtonUp -= OnItemCleanLeftButtonUpHandler;
            }
            base.ClearContainerForItemOverride(element, item);
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {

            // Returning null exposes no automation peer for this list.
            return null;
        }


        /// <summary>
        /// Keys not listed skip the base ListBox and stay unhandled. Example: Down with
        /// HandlesNavigation false gives Handled false, so the list does not move the selection and
        /// a parent can still react to the key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.A:
                case Key.Delete:
                case Key.Back:
                    base.OnKeyDown(e);
                    break;
                case Key.LeftCtrl:
                case Key.PageDown:
                case Key.PageUp:
                case Key.Up:
                case Key.Down:
                case Key.Left:
                case Key.Right:
                case Key.Home:
                case Key.End:
                    e.Handled = HandlesNavigation;
                    break;
            }
        }

        private void ListBoxItemMouseLeave(object sender, MouseEventArgs e)
        {
            if (ItemMouseLeave != null)
            {
                ItemMouseLeave(sender, e);
            }
        }

        private void ListBoxItemMouseEnter(object sender, MouseEventArgs e)
        {
            if (ItemMouseEnter != null)
            {
                ItemMouseEnter(sender, e);
            }
        }

        private void ItemDoubleClickHandler(object sender, MouseButtonEventArgs e)
        {
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick(sender, e);
            }
        }

        private void ItemMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (ItemMouseLeftButtonDown != null)
            {
                ItemMouseLeftButtonDown(sender, e);
            }
        }

        private void ItemMouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            if (ItemMouseLeftButtonUp != null)
            {
                ItemMouseLeftButtonUp(sender, e);
            }
        }

        private void UnsetScrollViewer()
        {
            // Subscriptions exist only when SetScrollViewer found a scroll bar, so the check on
            // _scrollBar also guards _scrollViewer. The fields are not cleared here.
            if (_scrollBar != null)
            {
                _scrollViewer.LayoutUpdated -= this.ScrollViewerOnLayoutUpdated;
                _scrollBar.ValueChanged -= this.ScrollBarOnValueChanged;
            }
        }

        private void SetScrollViewer(ScrollViewer scrollViewer)
        {
            if (scrollViewer == null) return;
            _scrollViewer = scrollViewer;
            // Forces the ScrollViewer to build its visual tree now; before that FindBar could find
            // no children and return null.
            _scrollViewer.ApplyTemplate();
            _scrollBar = FindBar(scrollViewer);
            if (_scrollBar != null)
            {
                _scrollViewer.LayoutUpdated += this.ScrollViewerOnLayoutUpdated;
                _scrollBar.ValueChanged += this.ScrollBarOnValueChanged;
            }
        }

        /// <summary>
        /// LayoutUpdated fires on many layout passes; comparing with _hasScroll limits the event to
        /// changes in bar visibility. Example: the bar becomes visible, hasScroll is true against a
        /// stored false, and the event is raised once with AtEnd from Value equal to Maximum. With
        /// no subscribers, _hasScroll is left unchanged.
        /// </summary>
        private void ScrollViewerOnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            if (VerticalScrollChanged != null)
            {
                bool hasScroll = this._scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible;
                if (hasScroll != this._hasScroll)
                {
                    this._hasScroll = hasScroll;
                    this.VerticalScrollChanged(this, new ScrollEventArgs
                    {
                        AtEnd = this._scrollBar.Value == this._scrollBar.Maximum,
                        HasScroll = this._scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible
                    });
                }
            }
        }

        /// <summary>
        /// Any value change means the bar is scrolling, so HasScroll is reported true. AtEnd is an
        /// exact double comparison: with Maximum 200, reaching 200 gives true and 199.5 gives
        /// false.
        /// </summary>
        private void ScrollBarOnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            if (VerticalScrollChanged != null)
            {
                this._hasScroll = true;
                this.VerticalScrollChanged(this, new ScrollEventArgs
                {
                    AtEnd = args.NewValue == this._scrollBar.Maximum,
                    HasScroll = this._hasScroll
                });
            }
        }

        /// <summary>
        /// Depth-first search that checks each child before descending into it. It returns the
        /// first ScrollBar named "VerticalScrollBar" and keeps descending through other scroll
        /// bars, such as a horizontal one. It returns null if the whole subtree has no match.
        /// </summary>
        private static ScrollBar FindBar(UIElement element)
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < childrenCount; i++)
            {
                var uiElement = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (uiElement != null)
                {
                    var scrollBar = uiElement as ScrollBar;
                    if (scrollBar != null)
                    {
                        var frameworkElement = uiElement as FrameworkElement;
                        if (frameworkElement != null)
                            if (frameworkElement.Name == "VerticalScrollBar")
                                return scrollBar;
                    }
                    var nestedBar = FindBar(uiElement);
                    if (nestedBar != null)
                        return nestedBar;
                }
            }
            return null;
        }

        /// <summary>
        /// Payload of VerticalScrollChanged: AtEnd is true when the bar's value equals its maximum,
        /// and HasScroll reports whether the vertical bar is treated as present.
        /// </summary>
        public class ScrollEventArgs : EventArgs
        {
            public bool AtEnd { get; set; }

            public bool HasScroll { get; set; }
        }
    }
}
