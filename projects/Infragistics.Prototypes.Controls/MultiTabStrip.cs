/*
 * Lays out a horizontal strip of tab containers on a Canvas, sizes them to fit the available
 * width, scrolls them through a template storyboard, and lets the user drag a tab to a new
 * position. UpdateItems is the central pass: it runs on every LayoutUpdated, on each ActiveItem
 * change and at the end of a drag. It computes widths, animates them through per-container
 * storyboards kept in the WidthAnimation attached property, sets each container's Canvas.Left with
 * overlap, then refreshes scroll visibility, the scroll offset and the command button's placement.
 * The To of the first DoubleAnimation in the "Scroll" storyboard acts as the shared scroll offset
 * that every scroll method reads and rewrites. Drag calls must come in the order OnItemDragStart,
 * OnItemDrag repeatedly, then OnItemEndDrag. The strip never moves items in the source itself: it
 * raises reorder requests, and a timer keeps scrolling while the pointer is outside the viewport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Containers are placed only through Canvas.SetLeft and Canvas.SetZIndex. The template parts
    /// ItemsControlContainer, ItemsControl, DockedCommandButton, ScrollToRight, ScrollToLeft and
    /// Scroll are looked up by name in OnApplyTemplate.
    /// </summary>
    public class MultiTabStrip : Control
    {
        /// <summary>
        /// Attached flag set on the container being dragged. UpdateItems leaves a flagged
        /// container's position alone unless told to ignore the flag, so the position OnItemDrag
        /// sets is not overwritten, and UpdateScrollAnimation skips the last container while it is
        /// flagged.
        /// </summary>
        public static readonly DependencyProperty IsItemDraggingProperty =
            DependencyProperty.RegisterAttached(
                "IsItemDragging",
                typeof(bool),
                typeof(MultiTabStrip),
                new PropertyMetadata(false));

        /// <summary>
        /// Horizontal amount by which each tab overlaps its neighbour. Each next container starts
        /// at the previous left plus that container's width minus this value, so n tabs of width w
        /// take (w - overlap) * n + overlap.
        /// </summary>
        public static readonly DependencyProperty ItemOverlapProperty =
            DependencyProperty.Register(
                "ItemOverlap",
                typeof(double),
                typeof(MultiTabStrip),
                new PropertyMetadata(0.0));

        /// <summary>
        /// The selected data item, compared by reference with the list's items. On change,
        /// OnActiveItemChanged relays out the tabs, raises SelectionChanged and queues a scroll
        /// that brings the item into view.
        /// </summary>
        public static readonly DependencyProperty ActiveItemProperty =
            DependencyProperty.Register(
                "ActiveItem",
                typeof(object),
                typeof (MultiTabStrip),
                new PropertyMetadata(null, OnActiveItemChanged));

        /// <summary>
        /// Per-container storyboard that SetContainerWidth creates on the first animated width
        /// change and reuses afterwards. ScrollToActiveItem reads its target To, so it can scroll
        /// to the width a container is still growing towards.
        /// </summary>
        public static readonly DependencyProperty WidthAnimationProperty =
            DependencyProperty.RegisterAttached(
                "WidthAnimation",
                typeof(Storyboard),
                typeof(MultiTabStrip),
                new PropertyMetadata((Storyboard)null));

        /// <summary>
        /// Written by UpdateScrollVisibility on each layout pass; it is Visible only when tabs had
        /// to be clamped to ItemMinWidth. ScrollToActiveItem does nothing unless it is Visible.
        /// </summary>
        public static readonly DependencyProperty ScrollVisibilityProperty =
            DependencyProperty.Register(
                "ScrollVisibility",
                typeof (Visibility),
                typeof(MultiTabStrip),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Width every tab gets while all of them fit at this width. When they do not fit, it is
        /// the width from which shrinking is computed.
        /// </summary>
        public static readonly DependencyProperty DefaultItemWidthProperty =
            DependencyProperty.Register(
                "DefaultItemWidth",
                typeof (double),
                typeof(MultiTabStrip),
                new PropertyMetadata(0.0));

        /// <summary>
        /// Floor for the width of non-active tabs; once a pass clamps tabs to it, scrolling turns
        /// on.
        /// </summary>
        public static readonly DependencyProperty ItemMinWidthProperty =
            DependencyProperty.Register(
                "ItemMinWidth",
                typeof (double),
                typeof(MultiTabStrip),
                new PropertyMetadata(0.0));

        /// <summary>
        /// Share of the per-tab shrink that also applies to the active tab: 0 keeps the active tab
        /// at DefaultItemWidth, 1 shrinks it like the others.
        /// </summary>
        public static readonly DependencyProperty ShrinkageRatioProperty =
            DependencyProperty.Register(
                "ShrinkageRatio",
                typeof (double),
                typeof(MultiTabStrip),
                new PropertyMetadata(0.0));

        /// <summary>
        /// Length of width animations when they are requested; a zero-length duration is used when
        /// showWidthAnimation is false.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationInMillisecondsProperty =
            DependencyProperty.Register(
                "AnimationDurationInMilliseconds",
                typeof(double),
                typeof(MultiTabStrip),
                new PropertyMetadata(0.0));

        /// <summary>
        /// When true (the default), every layout pass collapses both the floating and the docked
        /// command buttons.
        /// </summary>
        public static readonly DependencyProperty HideCommandButtonProperty =
            DependencyProperty.Register(
            "HideCommandButton",
            typeof(bool),
            typeof(MultiTabStrip), 
            new PropertyMetadata(true));

        /// <summary>
        /// Pixels the pointer must move back past the last point reached in the other direction
        /// before UpdateDragDirection reports a reversal, so small jitter does not flip the
        /// direction.
        /// </summary>
        const int DragDirectionChangeTolerance = 5;

        /// <summary>
        /// Template part holding the tab containers. UpdateItems and UpdateItemsPart do nothing
        /// while it is null.
        /// </summary>
        ItemsControl _itemsControl;

        /// <summary>
        /// Scroll buttons. Their clicks are hooked only when both parts exist, and
        /// UpdateIsEnabledPropertyForScrollButtons enables each one only while content lies beyond
        /// its edge.
        /// </summary>
        RepeatButton _scrollToRight;
        RepeatButton _scrollToLeft;

        /// <summary>
        /// Viewport for the tabs. Its ActualWidth is the space the layout fits tabs into, and
        /// during a drag the pointer position is measured against it to decide on auto-scrolling.
        /// </summary>
        Grid _itemsControlContainer;

        /// <summary>
        /// Template storyboard targeted at _itemsControl. The To of its first DoubleAnimation is
        /// the scroll offset, zero or negative once scrolled, that all scroll methods read and
        /// rewrite.
        /// </summary>
        Storyboard _scroll;

        /// <summary>
        /// Index of ActiveItem at the last layout pass, -1 before any. A change queues a scroll to
        /// the active tab, which also covers the active tab moving through reordering.
        /// </summary>
        int _lastActiveItemIndex = -1;

        /// <summary>
        /// Button created in code inside the items panel so that it follows the tabs; it is null
        /// until that panel exists.
        /// </summary>
        MultiTabCommandButton _commandButton;
        /// <summary>
        /// The template's command button, shown instead of the floating one when the floating one
        /// would not fit.
        /// </summary>
        MultiTabCommandButton _dockedCommandButton;

        /// <summary>
        /// Canvas.Left of the dragged container and of the items control at drag start. OnItemDrag
        /// uses both to turn the pointer delta into a new left that allows for any scrolling since
        /// then.
        /// </summary>
        double _originalDraggedItemLeft;
        double _originalDraggedItemsLeft;
        /// <summary>
        /// The first container's left edge and the last container's right edge at drag start; the
        /// dragged container is clamped between them.
        /// </summary>
        double _xDragMin;
        double _xDragMax;
        /// <summary>
        /// Result of the last UpdateDragDirection call. None means no swap is checked for that
        /// move.
        /// </summary>
        DragDirection _dragDirection;
        /// <summary>
        /// Pointer X, relative to the strip, at the previous move.
        /// </summary>
        double _lastMousePositionX;
        /// <summary>
        /// Container being dragged, or null. While it is set, ScrollToActiveItem does nothing, so
        /// scrolling to the active tab does not fight the drag.
        /// </summary>
        FrameworkElement _containerOnDrag;
        /// <summary>
        /// Pointer X at the last move registered as rightward and the last registered as leftward.
        /// The reversal tolerance is measured from these.
        /// </summary>
        double _lastMousePositionDraggingToRightX;
        double _lastMousePositionDraggingToLeftX;
        /// <summary>
        /// Ticks every 400 ms while the pointer stays outside the viewport during a drag.
        /// </summary>
        DispatcherTimer _automaticScrollTimer;
        /// <summary>
        /// ScrollToPreviousItem or ScrollToNextItem, chosen by the side the pointer left through.
        /// It returns the index that the dragged item is then moved to.
        /// </summary>
        Func<int> _automaticScrollFunction;

        /// <summary>
        /// Z-indexes: the active tab gets 2, the dragged tab 1 and the other tabs -i. The active
        /// tab stays above the dragged one, and earlier tabs stay above later ones.
        /// </summary>
        int _activeItemZIndex = 2;
        int _isDraggingItemZIndex = 1;

        /// <summary>
        /// Result of UpdateDragDirection.
        /// </summary>
        enum DragDirection
        {
            Right,
            Left,
            None
        }

        /// <summary>
        /// Changes are forwarded through OnItemsPartChanged to the template's ItemsControl.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(MultiTabStrip), new PropertyMetadata(null, OnItemsPartChanged));

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(MultiTabStrip), new PropertyMetadata(null));

        /// <summary>Raised when ActiveItem changes.</summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>Raised when a dragged tab passes another: the handler moves the item in the source.</summary>
        public event EventHandler<MultiTabItemsOrderChangedEventArgs> ItemsOrderChanged;

        /// <summary>Raised when a tab drag ends.</summary>
        public event EventHandler ItemsReorderingEnded;

        /// <summary>The tabs' items, given to the template's ItemsControl when set.</summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        static void OnItemsPartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MultiTabStrip)d).UpdateItemsPart();
        }

        void UpdateItemsPart()
        {
            // Only values set on the strip are passed on, so a template's own bindings stay. ItemTemplate is the
            // content of each tab: the template's tab items (MultiTabStripItem) take it, so it is not passed on.
            if (_itemsControl == null)
                return;
            // A null ItemsSource leaves the items control's current source in place, so clearing
            // this property does not clear the tabs.
            if (ItemsSource != null)
                _itemsControl.ItemsSource = ItemsSource;
        }

        public MultiTabStrip()
        {
            DefaultStyleKey = typeof(MultiTabStrip);
            // Every layout pass of the strip re-runs UpdateItems, so sizes and positions follow
            // changes in item count, active item and available width without explicit calls.
            LayoutUpdated += OnLayoutUpdated;
            // The timer is created stopped; OnItemDrag starts it and OnItemDrag or OnItemEndDrag
            // stops it.
            _automaticScrollTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(400) };
            _automaticScrollTimer.Tick += OnAutomaticScrollTick;
        }

        public bool HideCommandButton
        {
            get { return (bool)GetValue(HideCommandButtonProperty); }
            set { SetValue(HideCommandButtonProperty, value); }
        }

        public double AnimationDurationInMilliseconds
        {
            get { return (double)GetValue(AnimationDurationInMillisecondsProperty); }
            set { SetValue(AnimationDurationInMillisecondsProperty, value); }
        }

        public double ShrinkageRatio
        {
            get { return (double)GetValue(ShrinkageRatioProperty); }
            set { SetValue(ShrinkageRatioProperty, value); }
        }

        public double ItemMinWidth
        {
            get { return (double)GetValue(ItemMinWidthProperty); }
            set { SetValue(ItemMinWidthProperty, value); }
        }

        public double DefaultItemWidth
        {
            get { return (double)GetValue(DefaultItemWidthProperty); }
            set { SetValue(DefaultItemWidthProperty, value); }
        }

        public Visibility ScrollVisibility
        {
            get { return (Visibility)GetValue(ScrollVisibilityProperty); }
            set { SetValue(ScrollVisibilityProperty, value); }
        }

        public object ActiveItem
        {
            get { return GetValue(ActiveItemProperty); }
            set { SetValue(ActiveItemProperty, value); }
        }

        public double ItemOverlap
        {
            get { return (double)GetValue(ItemOverlapProperty); }
            set { SetValue(ItemOverlapProperty, value); }
        }

        /// <summary>
        /// Lower bound for the active tab: ItemMinWidth plus ShrinkageRatio of the gap up to
        /// DefaultItemWidth. Example: min 50, default 200, ratio 0.4 gives 50 + 150 * 0.4 = 110.
        /// </summary>
        public double ActiveItemMinWidth
        {
            get
            {
                return ItemMinWidth + ((DefaultItemWidth - ItemMinWidth) * ShrinkageRatio);
            }
        }

        public static void SetWidthAnimation(FrameworkElement element, Storyboard value)
        {
            element.SetValue(MultiTabStrip.WidthAnimationProperty, value);
        }

        public static Storyboard GetWidthAnimation(FrameworkElement element)
        {
            return (Storyboard)element.GetValue(MultiTabStrip.WidthAnimationProperty);
        }

        public static void SetIsItemDragging(FrameworkElement element, bool value)
        {
            element.SetValue(MultiTabStrip.IsItemDraggingProperty, value);
        }

        public static bool GetIsItemDragging(FrameworkElement element)
        {
            return (bool)element.GetValue(MultiTabStrip.IsItemDraggingProperty);
        }

        /// <summary>
        /// Part lookups use "as", so a missing part leaves its field null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _itemsControlContainer = GetTemplateChild("ItemsControlContainer") as Grid;
            _itemsControl = GetTemplateChild("ItemsControl") as ItemsControl;
            _dockedCommandButton = GetTemplateChild("DockedCommandButton") as MultiTabCommandButton;
            _scrollToRight = GetTemplateChild("ScrollToRight") as RepeatButton;
            _scrollToLeft = GetTemplateChild("ScrollToLeft") as RepeatButton;
            _scroll = GetTemplateChild("Scroll") as Storyboard;
            // Begin() resolves no target name inside a template: the storyboard is given the items control itself.
            if (_scroll != null)
                Storyboard.SetTarget(_scroll, _itemsControl);
            // Passes an ItemsSource set before the template existed on to the items control just
            // found.
            UpdateItemsPart();

            if (_dockedCommandButton != null)
            {
                _dockedCommandButton.Click += OnCommandButtonClick;
            }

            // Both scroll buttons scroll one tab at a time; the clicks are wired only when both
            // parts are present.
            if (_scrollToLeft != null && _scrollToRight != null)
            {
                _scrollToLeft.Click += OnScrollToLeftClick;
                _scrollToRight.Click += OnScrollToRightClick;
            }

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Called on each pointer move during a drag, after OnItemDragStart. Outside the viewport
        /// it hands over to the auto-scroll timer. Inside, it stops the timer, moves the dragged
        /// container and requests a reorder if the pointer is clearly over another tab in the drag
        /// direction. Any exception releases the sender's mouse capture.
        /// </summary>
        public void OnItemDrag(MultiTabStripItem sender, MouseEventArgs e, Point dragDelta)
        {
            try
            {
                double mouseX = e.GetPosition(_itemsControlContainer).X;

                // When the pointer is past either edge of the viewport, the strip auto-scrolls
                // instead of moving the tab.
                if (mouseX < 0 || mouseX > _itemsControlContainer.ActualWidth)
                {
                    if (mouseX < 0)
                    {
                        _automaticScrollFunction = ScrollToPreviousItem;
                    }
                    else if (mouseX > _itemsControlContainer.ActualWidth)
                    {
                        _automaticScrollFunction = ScrollToNextItem;                        
                    }

                    // The first tick runs at once, so scrolling starts without a 400 ms wait;
                    // later ticks come from the timer while the pointer stays outside.
                    if (!_automaticScrollTimer.IsEnabled)
                    {
                        _automaticScrollTimer.Start();
                        OnAutomaticScrollTick(null, null);
                    }
                }
                else
                {
                    _automaticScrollTimer.Stop();
                    UpdateDragDirection(e);
                    // The new left is start left plus pointer delta, minus how far the items
                    // control has moved since drag start. Example: start 300, delta 50, items
                    // control moved from 0 to -120 gives 300 + 50 + 120 = 470, which keeps the tab
                    // under the pointer after scrolling.
                    double newLeft = _originalDraggedItemLeft + dragDelta.X - (Canvas.GetLeft(_itemsControl) - _originalDraggedItemsLeft);
                    // Clamps the tab between the first tab's left edge and the last tab's right
                    // edge as recorded at drag start.
                    if (newLeft < _xDragMin)
                    {
                        newLeft = _xDragMin;
                    }
                    else if (newLeft > _xDragMax - _containerOnDrag.Width)
                    {
                        newLeft = _xDragMax - _containerOnDrag.Width;
                    }

                    SetContainerLeft(_containerOnDrag, newLeft);

                    if (_dragDirection != DragDirection.None)
                    {
                        // Pointer position in items-control coordinates, the same space as the
                        // containers' Canvas.Left.
                        double mousePositionX = e.GetPosition(_itemsControl).X;

                        // Candidates are the items after the dragged one when moving right and
                        // those before it when moving left. ToList yields a List, so the left case
                        // can reverse it in place and check the nearest neighbour first.
                        IEnumerable<object> itemsToCheck = _dragDirection == DragDirection.Right
                                        ? _itemsControl.Items.Cast<object>().Where(i => _itemsControl.Items.IndexOf(i) > _itemsControl.Items.IndexOf(sender.DataContext)).ToList()
                                        : _itemsControl.Items.Cast<object>().Where(i => _itemsControl.Items.IndexOf(i) < _itemsControl.Items.IndexOf(sender.DataContext)).ToList();

                        if (_dragDirection == DragDirection.Left)
                        {
                            ((List<object>)itemsToCheck).Reverse();
                        }

                        foreach (object item in itemsToCheck)
                        {
                            FrameworkElement container = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(item);
                            double containerLeft = Canvas.GetLeft(container);
                            double containerWidth = container.Width;

                            // The pointer must lie inside the container with a 10-pixel margin on
                            // each side, so grazing an edge does not trigger a swap. Only the
                            // first match is reported per move.
                            if (mousePositionX > containerLeft + 10 && mousePositionX < (containerLeft + containerWidth) - 10)
                            {
                                int draggedItemIndex = _itemsControl.Items.IndexOf(sender.DataContext);
                                int itemIndex = _itemsControl.Items.IndexOf(item);
                                // This only raises a request. Handlers move the item in the
                                // source, and later layout passes reposition the other tabs.
                                UpdateItemsOrder(draggedItemIndex, itemIndex);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (sender != null)
                {
                    sender.ReleaseMouseCapture();    
                }
            }
        }

        /// <summary>
        /// Must run before OnItemDrag. It sets the direction baseline, drag limits and origin, and
        /// flags the container so UpdateItems leaves its position alone.
        /// </summary>
        public void OnItemDragStart(MultiTabStripItem sender, MouseEventArgs e)
        {
            UpdateDragDirection(e);
            UpdateXDragLimits();

            FrameworkElement container = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(sender.DataContext);
            SetIsItemDragging(container, true);
            _containerOnDrag = container;

            _originalDraggedItemLeft = Canvas.GetLeft(container);
            _originalDraggedItemsLeft = Canvas.GetLeft(_itemsControl);

            // Lifts the dragged tab above ordinary tabs, which have z-index 0 or less, but keeps
            // it below the active tab.
            Canvas.SetZIndex(container, _isDraggingItemZIndex);
        }

        /// <summary>
        /// Ends a drag: clears the flag and the drag state, runs a full layout pass so the dropped
        /// tab snaps into its slot, then notifies ItemsReorderingEnded handlers and the owning
        /// MultiTab.
        /// </summary>
        public void OnItemEndDrag(MultiTabStripItem sender, MouseEventArgs e)
        {
            FrameworkElement container = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(sender.DataContext);
            SetIsItemDragging(container, false);
            _automaticScrollTimer.Stop();
            // Clearing this lets ScrollToActiveItem work again.
            _containerOnDrag = null;

            UpdateItems(true);

            if (ItemsReorderingEnded != null)
                ItemsReorderingEnded(this, EventArgs.Empty);
            MultiTab owner = this.GetVisualAncestors().OfType<MultiTab>().FirstOrDefault();
            if (owner != null)
            {
                owner.OnMultiTabItemsReorderingEnded();
            }
        }

        /// <summary>
        /// Scrolls one tab towards the side the pointer left through and moves the dragged item to
        /// the index scrolled to. Example: pointer right of the viewport, ScrollToNextItem brings
        /// item 7 into view and returns 7, so a dragged item at 4 yields a request to move it from
        /// 4 to 7.
        /// </summary>
        void OnAutomaticScrollTick(object sender, EventArgs e)
        {
            if (_automaticScrollFunction != null)
            {
                int someItemIndex = _automaticScrollFunction();
                int containerIndex = _itemsControl.Items.IndexOf(_containerOnDrag.DataContext);

                if (containerIndex != someItemIndex)
                {
                    UpdateItemsOrder(containerIndex, someItemIndex);
                }

                // ignoreItemIsDragging also repositions the dragged tab, snapping it into its new
                // slot, and leaves z-indexes unchanged.
                UpdateItems(true, true);
            }
        }

        /// <summary>
        /// Reports the move through ItemsOrderChanged and, if the strip lies inside a MultiTab,
        /// directly to that owner. Each receiver gets its own args object.
        /// </summary>
        void UpdateItemsOrder(int draggedItemIndex, int itemIndex)
        {
            if (ItemsOrderChanged != null)
                ItemsOrderChanged(this, new MultiTabItemsOrderChangedEventArgs { OldItemIndex = draggedItemIndex, NewItemIndex = itemIndex });
            MultiTab owner = this.GetVisualAncestors().OfType<MultiTab>().FirstOrDefault();
            if (owner != null)
            {
                owner.OnMultiTabItemsOrderChanged(
                    new MultiTabItemsOrderChangedEventArgs
                    {
                        OldItemIndex = draggedItemIndex,
                        NewItemIndex = itemIndex
                    });
            }
        }

        /// <summary>
        /// Clicks from both the floating and the docked command button come here and are forwarded
        /// to the nearest MultiTab ancestor, if there is one.
        /// </summary>
        void OnCommandButtonClick(object sender, RoutedEventArgs e)
        {
            MultiTab owner = this.FindVisualAncestorByType<MultiTab>();
            if (owner != null)
            {
                owner.OnCommandButtonClick(sender, e);
            }
        }

        static void OnActiveItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var source = (MultiTabStrip)d;

            // Relays out first, so the new active tab gets its width before anything else reacts.
            source.UpdateItems();
            if (source.SelectionChanged != null)
                source.SelectionChanged(source, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                    e.OldValue == null ? new object[0] : new[] { e.OldValue }, e.NewValue == null ? new object[0] : new[] { e.NewValue }));

            if (e.NewValue != null)
            {
                // Queued on the dispatcher instead of run at once, so the scroll happens after the
                // current change has been processed.
                source.Dispatcher.BeginInvoke(source.ScrollToActiveItem);
            }
        }

        void OnLayoutUpdated(object sender, EventArgs e)
        {
            UpdateItems(true);
            if (_itemsControl == null)
            {
                return;
            }
            // IndexOf gives -1 while ActiveItem is null or not in the list.
            int activeItemIndex = _itemsControl.Items.IndexOf(ActiveItem);
            
            if (_lastActiveItemIndex != activeItemIndex)
            {
                _lastActiveItemIndex = activeItemIndex;
                Dispatcher.BeginInvoke(ScrollToActiveItem);
            }
        }

        void OnScrollToRightClick(object sender, RoutedEventArgs e)
        {
            ScrollToNextItem();
        }

        void OnScrollToLeftClick(object sender, RoutedEventArgs e)
        {
            ScrollToPreviousItem();
        }

        /// <summary>
        /// The main layout pass. If all tabs fit at DefaultItemWidth they get that width; otherwise
        /// widths shrink to fit, with the active tab shrinking less. Tabs are then placed left to
        /// right with overlap and z-ordered, and scroll state and the command button are refreshed.
        /// showWidthAnimation chooses animated or instant width changes.
        /// </summary>
        void UpdateItems(bool showWidthAnimation = true, bool ignoreItemIsDragging = false)
        {
            if (_itemsControl != null)
            {
                // Retried on each pass until the items panel exists.
                if (_commandButton == null)
                {
                    CreateCommandButton();
                }

                double left = 0d;
                int i = 0;
                double containerWidth = _itemsControlContainer.ActualWidth;
                bool showScroll = false;
                // Fit test: n tabs at default width w with overlap o need (w - o) * n + o.
                // Example: w 200, o 20, n 5 needs 920, which fits a 1000-wide container.
                if ((DefaultItemWidth - ItemOverlap)*_itemsControl.Items.Count + ItemOverlap < containerWidth)
                {
                    foreach (var item in _itemsControl.Items)
                    {
                        var container =
                            (FrameworkElement) _itemsControl.ItemContainerGenerator.ContainerFromItem(item);

                        SetContainerWidth(container, DefaultItemWidth, showWidthAnimation);

                        if (ignoreItemIsDragging || GetIsItemDragging(container) == false)
                        {
                            if (!ignoreItemIsDragging)
                            {
                                Canvas.SetZIndex(container, item == ActiveItem ? _activeItemZIndex : -i);
                            }
                            SetContainerLeft(container, left);
                        }

                        // Advances by the container's current Width, which during a width
                        // animation is the in-between value, not the target.
                        left += container.Width - ItemOverlap;

                        i++;
                    }
                }
                else
                {
                    double width = 0;
                    double activeItemWidth = DefaultItemWidth;
                    if (ActiveItem != null)
                    {
                        // Solves for the per-tab shrink s that makes the total fit. The n - 1
                        // other tabs lose s and the active tab loses s * ratio, so s = (total -
                        // container) / (n - 1 + ratio). Example: n 5, w 200, o 20, container 700,
                        // ratio 0.5: total 920, s = 220 / 4.5 ≈ 48.9, others ≈ 151.1, active ≈
                        // 175.6.
                        double total = DefaultItemWidth*_itemsControl.Items.Count;
                        total -= (ItemOverlap*(_itemsControl.Items.Count - 1));
                        double shrink = ((total - containerWidth)/((_itemsControl.Items.Count - 1) + 1*ShrinkageRatio));
                        width = DefaultItemWidth - shrink;
                        activeItemWidth = DefaultItemWidth - shrink*ShrinkageRatio;
                    }
                    else
                    {
                        // With no active tab, the container width plus all overlaps is split
                        // equally. Example: 700 + 20 * 4 = 780 over 5 tabs gives 156 each.
                        width = containerWidth;
                        width += (ItemOverlap*(_itemsControl.Items.Count - 1));
                        width /= _itemsControl.Items.Count;
                    }

                    // Below the floor the tabs no longer fit, so they are clamped and scrolling
                    // turns on.
                    if (width < ItemMinWidth)
                    {
                        width = ItemMinWidth;
                        showScroll = true;
                    }

                    // The active tab has its own floor; clamping it does not by itself turn
                    // scrolling on.
                    if (activeItemWidth < ActiveItemMinWidth)
                    {
                        activeItemWidth = ActiveItemMinWidth;
                    }

                    foreach (object item in _itemsControl.Items)
                    {
                        FrameworkElement container =
                            (FrameworkElement) _itemsControl.ItemContainerGenerator.ContainerFromItem(item);
                        double targetWidth = item == ActiveItem ? activeItemWidth : width;
                        SetContainerWidth(container, targetWidth, showWidthAnimation);

                        if (ignoreItemIsDragging || GetIsItemDragging(container) == false)
                        {
                            if (!ignoreItemIsDragging)
                            {
                                Canvas.SetZIndex(container, item == ActiveItem ? _activeItemZIndex : -i);
                            }

                            SetContainerLeft(container, left);
                        }

                        left += container.Width - ItemOverlap;
                        i++;
                    }
                }

                // showScroll is true only when this pass clamped non-active tabs to ItemMinWidth.
                UpdateScrollVisibility(showScroll);
                UpdateScrollAnimation(showScroll);
                UpdateCommandButtonPosition();
            }
        }

        /// <summary>
        /// Puts the floating command button right after the tabs and shows it while it fits in the
        /// viewport; otherwise the docked one is shown. While the docked button is visible, its
        /// width counts as extra room, since the floating button would take its place.
        /// </summary>
        void UpdateCommandButtonPosition()
        {
            if (_commandButton == null)
            {
                return;
            }

            if (HideCommandButton)
            {
                _dockedCommandButton.Visibility = Visibility.Collapsed;
                _commandButton.Visibility = Visibility.Collapsed;
                return;
            }
            
            double containerWidth = _itemsControlContainer.ActualWidth;
            // The position uses DefaultItemWidth, not the current shrunk widths.
            double totalItemsWidth = (DefaultItemWidth - ItemOverlap) * _itemsControl.Items.Count;

            Canvas.SetLeft(_commandButton, totalItemsWidth);

            if (totalItemsWidth + _commandButton.Width < containerWidth ||
                (_dockedCommandButton.Visibility == Visibility.Visible &&
                 totalItemsWidth + _commandButton.Width < containerWidth + _dockedCommandButton.Width))
            {
                _commandButton.Visibility = Visibility.Visible;
                _dockedCommandButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                _commandButton.Visibility = Visibility.Collapsed;
                _dockedCommandButton.Visibility = Visibility.Visible;
            }
        }

        void CreateCommandButton()
        {
            // The command button goes into a Canvas at the tabs' origin (the template's, beside their
            // items panel, to which WPF lets nothing be added) so it scrolls with them. If
            // that panel is not yet there, creation is retried on the next UpdateItems.
            Canvas itemsPanel = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(_itemsControl, 0), 0) as Canvas;

            if (itemsPanel != null)
            {
                _commandButton = new MultiTabCommandButton();
                _commandButton.Click += OnCommandButtonClick;

                itemsPanel.Children.Add(_commandButton);
            }
        }

        /// <summary>
        /// Brings the active tab fully into view by changing the scroll offset and starting the
        /// scroll storyboard. It does nothing during a drag or while ScrollVisibility is not
        /// Visible.
        /// </summary>
        void ScrollToActiveItem()
        {
            if (_containerOnDrag == null && ScrollVisibility == Visibility.Visible)
            {
                if (CanScroll())
                {
                    var to = _scroll.Children[0] as DoubleAnimation;

                    if (to != null && ActiveItem != null)
                    {
                        double width = _itemsControlContainer.ActualWidth;
                        FrameworkElement item = (FrameworkElement) _itemsControl.ItemContainerGenerator.ContainerFromItem(ActiveItem);
                        double left = Canvas.GetLeft(item);

                        // With offset To, the visible range of item lefts runs from -To to width -
                        // To. A tab left of that range is scrolled so its left edge meets the
                        // viewport's left edge.
                        if (left < -to.To) //the active item is out to the left
                        {
                            to.To = -left;
                            _scroll.Begin();
                        }
                        else if (left + item.Width > width - to.To) //  the active item is out to the right
                        {
                            // If the tab is still growing, the scroll aims at its animation's
                            // target width so the full tab ends up visible. Example: width 600,
                            // left 500, target 150 gives To = 600 - 650 = -50.
                            Storyboard widthAnimation = MultiTabStrip.GetWidthAnimation(item);
                            if (widthAnimation != null)
                            {
                                var animation = (DoubleAnimation)widthAnimation.Children[0];
                                double? itemTargetWidth = animation.To;
                                to.To = width - (left + itemTargetWidth);
                            }
                            else
                            {
                                to.To = width - (left + item.Width);    
                            }
                            
                            _scroll.Begin();
                        }

                        UpdateIsEnabledPropertyForScrollButtons();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first tab, in order, whose right edge lies beyond the viewport's right edge at
        /// the current offset, scrolls until that edge meets the viewport edge, and returns its
        /// index. If no tab qualifies or scrolling is unavailable, it returns the last index, so
        /// auto-scroll then moves the dragged tab to the end.
        /// </summary>
        int ScrollToNextItem()
        {
            int index = _itemsControl.Items.Count - 1;

            if (CanScroll())
            {
                var to = _scroll.Children[0] as DoubleAnimation;

                if (to != null)
                {
                    double width = _itemsControlContainer.ActualWidth;

                    foreach (var item in _itemsControl.Items)
                    {
                        FrameworkElement container = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(item);

                        if (Canvas.GetLeft(container) + container.Width >
                            (width - to.To))
                        {
                            to.To = width - (Canvas.GetLeft(container) + container.Width);
                            _scroll.Begin();
                            index = _itemsControl.Items.IndexOf(item);
                            break;
                        }
                    }

                    UpdateIsEnabledPropertyForScrollButtons();
                }
            }

            return index;
        }

        /// <summary>
        /// Scans from the last tab backwards for the first whose left edge lies left of the visible
        /// area, which is the nearest hidden tab on the left. It aligns that edge with the viewport
        /// and returns its index, or 0 if no tab qualifies.
        /// </summary>
        int ScrollToPreviousItem()
        {
            int index = 0;

            if (CanScroll())
            {
                var to = _scroll.Children[0] as DoubleAnimation;

                if (to != null)
                {
                    foreach (var item in _itemsControl.Items.Cast<object>().Reverse())
                    {
                        FrameworkElement container = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(item);
                        double left = Canvas.GetLeft(container);

                        if (left < -to.To)
                        {
                            to.To = -left;                            
                            _scroll.Begin();
                            index = _itemsControl.Items.IndexOf(item);
                            break;
                        }
                    }
                    
                    UpdateIsEnabledPropertyForScrollButtons();
                }
            }

            return index;
        }

        /// <summary>
        /// Keeps the offset valid after a relayout. With scrolling on and a gap left at the right,
        /// it moves the offset so the last tab ends at the viewport's right edge; with scrolling
        /// off it resets the offset to 0. A running scroll is restarted only if it is idle or past
        /// a time threshold taken from the animation's duration, so each layout pass does not
        /// restart it.
        /// </summary>
        void UpdateScrollAnimation(bool isScrollVisible)
        {
            if (CanScroll())
            {
                var to = _scroll.Children[0] as DoubleAnimation;

                if (to != null)
                {
                    if (isScrollVisible)
                    {
                        double width = _itemsControlContainer.ActualWidth;
                        object lastItem = _itemsControl.Items.Cast<object>().LastOrDefault();

                        if (lastItem != null)
                        {
                            FrameworkElement container = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(lastItem);

                            // Skips the last tab while it is dragged, because its left then
                            // follows the pointer.
                            if (!GetIsItemDragging(container))
                            {
                                double left = Canvas.GetLeft(container);

                                // Example: width 600, last tab left 900 and width 150, To -500.
                                // Since 1050 - 500 = 550 < 600, To becomes 600 - 1050 = -450.
                                if (left + container.Width + to.To < width)
                                {
                                    to.To = width - (left + container.Width);
                                    if (_scroll.GetCurrentState() != ClockState.Active ||
                                        _scroll.GetCurrentTime() > TimeSpan.FromMilliseconds(to.Duration.TimeSpan.Milliseconds/2))
                                    {
                                        _scroll.Begin();    
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        to.To = 0d;
                        if (_scroll.GetCurrentState() != ClockState.Active ||
                            _scroll.GetCurrentTime() > TimeSpan.FromMilliseconds(to.Duration.TimeSpan.Milliseconds / 2))
                        {
                            _scroll.Begin();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the scroll UI's visibility; button states are refreshed only when it is being
        /// shown.
        /// </summary>
        void UpdateScrollVisibility(bool value)
        {
            ScrollVisibility = value ? Visibility.Visible : Visibility.Collapsed;

            if (value)
            {
                UpdateIsEnabledPropertyForScrollButtons();
            }
        }

        /// <summary>
        /// The left button is enabled while the offset is negative. The right button is enabled
        /// while the last tab's right edge, shifted by the offset, lies more than one pixel beyond
        /// the viewport.
        /// </summary>
        void UpdateIsEnabledPropertyForScrollButtons()
        {
            if (CanScroll())
            {
                var to = _scroll.Children[0] as DoubleAnimation;

                if (to != null)
                {
                    _scrollToLeft.IsEnabled = (to.To < 0) ? true : false;

                    double width = _itemsControlContainer.ActualWidth;
                    var lastItem = _itemsControl.Items.Cast<object>().LastOrDefault();

                    if (lastItem != null)
                    {
                        FrameworkElement container = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(lastItem);
                        double left = Canvas.GetLeft(container);

                        _scrollToRight.IsEnabled = (to.To > (width - (left + container.Width) + 1)) ? true : false;
                    }
                }
            }
        }

        void SetContainerLeft(FrameworkElement container, double left)
        {
            Canvas.SetLeft(container, left);
        }

        /// <summary>
        /// A container with no Width yet gets the value directly, with no animation. Later changes
        /// animate through one storyboard per container, created once, stored in WidthAnimation and
        /// reused by changing its To and duration. A running animation is restarted only once past
        /// half its duration, so calls on every layout pass do not keep restarting it.
        /// </summary>
        void SetContainerWidth(FrameworkElement container, double width, bool showWidthAnimation)
        {
            if (double.IsNaN(container.Width))
            {
                container.Width = width;
                return;
            }

            if (GetWidthAnimation(container) == null)
            {
                var storyboard = new Storyboard();

                var to = new DoubleAnimation
                             {
                                 To = width,
                                 Duration =
                                     new Duration(
                                         TimeSpan.FromMilliseconds(showWidthAnimation
                                                                       ? AnimationDurationInMilliseconds
                                                                       : 0)),
                                 EasingFunction = new CubicEase {EasingMode = EasingMode.EaseOut}
                             };

                // Animates the container's own Width property, so reading container.Width during
                // layout gives the animated value.
                Storyboard.SetTarget(to, container);
                Storyboard.SetTargetProperty(to, new PropertyPath("(FrameworkElement.Width)"));

                storyboard.Children.Add(to);
                storyboard.Begin();

                SetWidthAnimation(container, storyboard);
                return;
            }

            Storyboard animation = GetWidthAnimation(container);

            if (animation.Children.Count > 0)
            {
                var itemAnimation = animation.Children[0] as DoubleAnimation;

                if (itemAnimation != null)
                {
                    itemAnimation.To = width;
                    itemAnimation.Duration = TimeSpan.FromMilliseconds(showWidthAnimation ? AnimationDurationInMilliseconds : 0);

                    if (animation.GetCurrentState() != ClockState.Active ||
                        animation.GetCurrentTime() > TimeSpan.FromMilliseconds(AnimationDurationInMilliseconds/2))
                    {
                        animation.Begin();
                    }
                }
            }
        }

        /// <summary>
        /// Scrolling needs the strip to be in the visual tree and a Scroll storyboard with at least
        /// one child; every scroll method checks this first.
        /// </summary>
        bool CanScroll()
        {
            return this.IsInVisualTree(true) && _scroll != null && _scroll.Children.Count > 0;
        }

        /// <summary>
        /// Classifies the latest move. Right needs movement to the right and a position more than
        /// the tolerance past the last leftward point; Left is the mirror case. Example: last
        /// leftward point 100, pointer moves from 103 to 104; 104 is not past 105, so the result is
        /// None.
        /// </summary>
        void UpdateDragDirection(MouseEventArgs e)
        {
            double mousePositionX = e.GetPosition(this).X;

            if (_lastMousePositionX < mousePositionX && mousePositionX > _lastMousePositionDraggingToLeftX + DragDirectionChangeTolerance)
            {
                _dragDirection = DragDirection.Right;
                _lastMousePositionDraggingToRightX = mousePositionX;
            }
            else if (_lastMousePositionX > mousePositionX && mousePositionX < _lastMousePositionDraggingToRightX - DragDirectionChangeTolerance)
            {
                _dragDirection = DragDirection.Left;
                _lastMousePositionDraggingToLeftX = mousePositionX;
            }
            else
            {
                _dragDirection = DragDirection.None;
            }
            
            _lastMousePositionX = mousePositionX;
        }

        /// <summary>
        /// Reads the first and last containers' positions at drag start. If a container is missing,
        /// that limit keeps its previous value.
        /// </summary>
        void UpdateXDragLimits()
        {
            FrameworkElement firstVisibleContainer = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(_itemsControl.Items.Cast<object>().FirstOrDefault());
            FrameworkElement lastVisibleContainer = (FrameworkElement)_itemsControl.ItemContainerGenerator.ContainerFromItem(_itemsControl.Items.Cast<object>().LastOrDefault());

            if (firstVisibleContainer != null)
            {
                _xDragMin = Canvas.GetLeft(firstVisibleContainer);
            }
            if (lastVisibleContainer != null)
            {
                _xDragMax = Canvas.GetLeft(lastVisibleContainer) + lastVisibleContainer.Width;
            }
        }
    }
}
