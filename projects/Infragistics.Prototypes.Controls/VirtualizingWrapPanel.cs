/*
 * A virtualizing panel that lays items out in a grid of equal cells sized by ItemsSize and scrolls
 * vertically by shifting its whole content with a TranslateTransform. The column count comes from
 * the available width divided by the item width, or is 1 when IsSingleColumn is set.
 * MeasureOverride uses the vertical offset and viewport to work out the range of visible item
 * indices, realizes containers for that range through the ItemContainerGenerator and removes every
 * other container. ArrangeOverride then places each realized child at the cell that matches its
 * item index. The extent, viewport and offset fields are reported to the owning ScrollViewer
 * through IScrollInfo, and SetVerticalOffset clamps the offset and triggers a new measure.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    public class VirtualizingWrapPanel : VirtualizingStackPanel, IScrollInfo
    {
        /// <summary>
        /// Defaults to 100 by 100; any change calls OnItemsSizeChanged, which invalidates measure
        /// so columns, extent and the visible range are worked out again.
        /// </summary>
        public static readonly DependencyProperty ItemsSizeProperty = DependencyProperty.Register("ItemsSize", typeof (Size), typeof (VirtualizingStackPanel), new PropertyMetadata(new Size(100, 100), OnItemsSizeChanged));
        /// <summary>
        /// Has no change callback, so a new value only takes effect when UpdateColumnCount runs
        /// during the next measure.
        /// </summary>
        public static readonly DependencyProperty IsSingleColumnProperty = DependencyProperty.Register("IsSingleColumn", typeof (bool), typeof (VirtualizingWrapPanel), new PropertyMetadata(false));
        private readonly TranslateTransform _translateTransform;
        private ScrollViewer _scrollOwner;
        private Size _extent;
        private Size _viewport;
        private Point _offset;
        private int _columnCount;
        /// <summary>
        /// True while MeasureOverride generates containers, so that any SetVerticalOffset call made
        /// during that time is ignored.
        /// </summary>
        private bool _ignoreVerticalOffsetChange;

        public VirtualizingWrapPanel ()
        {
            RenderTransform = _translateTransform = new TranslateTransform();
            _extent = new Size(0.0, 0.0);
            // The property still has its default of false here, so the panel starts with 2 columns
            // until the first measure works out the real count.
            _columnCount = IsSingleColumn ? 1 : 2;
            _offset = new Point(0.0, 0.0);
            _viewport = new Size(0.0, 0.0);
            _offset = new Point(0.0, 0.0);
        }

        public bool IsSingleColumn
        {
            get
            {
                return (bool)GetValue(IsSingleColumnProperty);
            }

            set
            {
                SetValue(IsSingleColumnProperty, value);
            }
        }

        public ScrollViewer ScrollOwner
        {
            get { return _scrollOwner; }
            set { _scrollOwner = value; }
        }

        public bool CanVerticallyScroll { get; set; }

        public double ExtentHeight
        {
            get { return _extent.Height; }
        }

        public double ExtentWidth
        {
            get { return _extent.Width; }
        }

        public double HorizontalOffset
        {
            get { return _offset.X; }
        }

        public double VerticalOffset
        {
            get { return _offset.Y; }
        }

        public double ViewportHeight
        {
            get { return _viewport.Height; }
        }

        public double ViewportWidth
        {
            get { return _viewport.Width; }
        }

        public Size ItemsSize
        {
            get
            {
                return (Size)GetValue(ItemsSizeProperty);
            }

            set
            {
                SetValue(ItemsSizeProperty, value);
            }
        }

        /// <summary>
        /// Scrolls by one row, since every row is one item height tall.
        /// </summary>
        public void LineUp()
        {
            SetVerticalOffset(VerticalOffset - ItemsSize.Height);
        }

        public void LineDown()
        {
            SetVerticalOffset(VerticalOffset + ItemsSize.Height);
        }

        public void PageUp()
        {
            SetVerticalOffset(VerticalOffset - _viewport.Height);
        }

        public void PageDown()
        {
            SetVerticalOffset(VerticalOffset + _viewport.Height);
        }

        public void MouseWheelUp()
        {
            SetVerticalOffset(VerticalOffset - ItemsSize.Height);
        }

        public void MouseWheelDown()
        {
            SetVerticalOffset(VerticalOffset + ItemsSize.Height);
        }

        public Rect MakeVisible(UIElement visual, Rect rectangle)
        {
            return new Rect();
        }

        public void SetVerticalOffset(double offset)
        {
            if (_ignoreVerticalOffsetChange)
            {
                return;
            }

            // Clamps the offset to the range from 0 to extent minus viewport. For example, with an
            // extent of 1000 and a viewport of 300, an offset of 800 becomes 700 and -5 becomes 0;
            // when the viewport is at least as tall as the extent, the offset is always 0.
            if (offset < 0 || _viewport.Height >= _extent.Height)
            {
                offset = 0;
            }
            else if (offset + _viewport.Height >= _extent.Height)
            {
                offset = _extent.Height - _viewport.Height;
            }

            _offset.Y = offset;

            if (_scrollOwner != null)
            {
                _scrollOwner.InvalidateScrollInfo();
            }

            // A negative shift moves the content up by the offset; children are still arranged at
            // their absolute grid positions.
            _translateTransform.Y = -offset;

            // Force VirtualizingStackPanel to measure itself again.
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            UIElementCollection children = Children;
            IItemContainerGenerator generator = ItemContainerGenerator;

            // Columns must be known first, since the extent and both visible indices depend on
            // them. UpdateScrollOffset still uses the viewport from the previous pass, because
            // UpdateScrollInfo only runs afterwards.
            UpdateColumnCount(availableSize);
            UpdateScrollOffset();

            int firstVisibleItemIndex = GetFirstVisibleIndex();
            // -1 means the item height is zero, so nothing is generated and no earlier containers
            // are removed.
            if (firstVisibleItemIndex == -1)
            {
                return availableSize;
            }

            UpdateScrollInfo(availableSize);

            int lastVisibleItemIndex = GetLastVisibleIndex();
            GeneratorPosition startPos = generator.GeneratorPositionFromIndex(firstVisibleItemIndex);
            // An offset of 0 means the item is already realized at that child slot; otherwise the
            // new child goes into the slot just after it.
            int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
            _ignoreVerticalOffsetChange = true;
            using (IDisposable d = generator.StartAt(startPos, GeneratorDirection.Forward, true))
            {
                for (int itemIndex = firstVisibleItemIndex; itemIndex <= lastVisibleItemIndex; ++itemIndex, ++childIndex)
                {
                    bool newlyRealized;

                    // Get or create the child
                    var child = generator.GenerateNext(out newlyRealized) as UIElement;
                    if (newlyRealized)
                    {
                        // Figure out if we need to insert the child at the end or somewhere in the middle
                        if (childIndex >= children.Count)
                        {
                            AddInternalChild(child);
                        }
                        else
                        {
                            InsertInternalChild(childIndex, child);
                        }
                        // Prepared only once it is in the children collection, and only for
                        // containers that were just created.
                        generator.PrepareItemContainer(child);
                    }

                    // Measurements will depend on layout algorithm
                    child.Measure(ItemsSize);
                }
            }

            _ignoreVerticalOffsetChange = false;

            // Walks backwards so that removing a child does not shift the slots of children not
            // yet checked.
            for (int itemIndex = children.Count - 1; itemIndex >= 0; --itemIndex)
            {
                GeneratorPosition childGeneratorPos = new GeneratorPosition(itemIndex, 0);
                int index = generator.IndexFromGeneratorPosition(childGeneratorPos);
                if (index < firstVisibleItemIndex || index > lastVisibleItemIndex)
                {
                    generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(itemIndex, 1);
                }
            }

            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            UpdateScrollInfo(finalSize);

            for (int childIndex = 0; childIndex < Children.Count; childIndex++)
            {
                // Each child slot is mapped back to its item index, which decides the cell it is
                // placed in.
                ArrangeChild(ItemContainerGenerator.IndexFromGeneratorPosition(new GeneratorPosition(childIndex, 0)), Children[childIndex]);
            }

            return finalSize;
        }

        /// <summary>
        /// Only for Remove and Replace are the realized containers at the change position removed;
        /// other actions leave the children as they are.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }

        private static void OnItemsSizeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var panel = (VirtualizingWrapPanel)sender;
            panel.InvalidateMeasure();
        }

        /// <summary>
        /// Pads the item count up to a whole number of rows. For example, 7 items in 3 columns gets
        /// a remainder of 1 and a padding of 2, so 9 / 3 = 3 rows and the extent is 3 item widths
        /// by 3 item heights. A column count of 0 is stored as 1 so that the modulo and the
        /// division never divide by zero.
        /// </summary>
        private Size CalculateExtent(int itemCount)
        {
            if (_columnCount == 0)
            {
                _columnCount = 1;
            }

            int remainingItems = itemCount % _columnCount;
            if (remainingItems > 0)
            {
                remainingItems = _columnCount - remainingItems;
            }

            Size itemSize = ItemsSize;

            return new Size(itemSize.Width*_columnCount, ItemsSize.Height*(itemCount + remainingItems)/_columnCount);
        }

        private int GetItemsCount()
        {
            ItemsControl itemsOwner = ItemsControl.GetItemsOwner(this);
            return itemsOwner.Items.Count;
        }

        /// <summary>
        /// A zero item width returns early and keeps the previous count. Otherwise the cast
        /// truncates, so a width of 350 with 100-wide items gives 3 columns, and a width below one
        /// item gives 0, which CalculateExtent later turns into 1.
        /// </summary>
        private void UpdateColumnCount(Size availableSize)
        {
            Size itemSize = ItemsSize;
            if (itemSize.Width == 0)
            {
                return;
            }

            _columnCount = IsSingleColumn ? 1 : (int)(availableSize.Width/ItemsSize.Width);
        }

        private void UpdateScrollOffset()
        {
            // When the items shrink below the current offset, the offset is pulled back; a
            // negative result is clamped to 0 by SetVerticalOffset.
            double lastPossibleOffset = CalculateExtent(GetItemsCount()).Height - _viewport.Height;
            if (lastPossibleOffset < _offset.Y)
            {
                SetVerticalOffset(lastPossibleOffset);
            }
        }

        private int GetFirstVisibleIndex()
        {
            Size itemSize = ItemsSize;
            if (itemSize.Height == 0)
            {
                return -1;
            }

            // Starts at the first item of the topmost row that is partly visible. For example, an
            // offset of 250 with 100-high items and 3 columns gives floor(2.5) = 2 rows, which is
            // index 6.
            return (int)Math.Floor(_offset.Y/ItemsSize.Height)*_columnCount;
        }

        private int GetLastVisibleIndex()
        {
            // For example, an offset of 250, a viewport height of 300, 3 columns and 100-high
            // items give ceil(3 * 550 / 100) = 17. The remainder 2 rounds this up to 18, and the
            // result is then capped at the last item index.
            int lastIndex = (int)Math.Ceiling(_columnCount * (_offset.Y + _viewport.Height) / ItemsSize.Height);
            int remaining = lastIndex % _columnCount;
            if (remaining > 0)
            {
                lastIndex += _columnCount - remaining;
            }

            return Math.Min(lastIndex, GetItemsCount() - 1);
        }

        private void ArrangeChild(int itemIndex, UIElement child)
        {
            // Column is the index modulo the column count and row is the index divided by it, so
            // item 7 with 3 columns and 100 by 100 cells is placed at (100, 200).
            child.Arrange(new Rect(itemIndex % _columnCount * ItemsSize.Width, itemIndex / _columnCount * ItemsSize.Height, ItemsSize.Width, ItemsSize.Height));
        }

        /// <summary>
        /// The owning ScrollViewer is notified only when the extent or the viewport actually
        /// changed, and the viewport is set to the whole size passed in.
        /// </summary>
        private void UpdateScrollInfo(Size availableSize)
        {
            ItemsControl itemsOwner = ItemsControl.GetItemsOwner(this);
            int itemsCount = itemsOwner.Items.Count;
            Size newExtent = CalculateExtent(itemsCount);
            if (newExtent != _extent)
            {
                _extent = newExtent;
                if (_scrollOwner != null)
                {
                    _scrollOwner.InvalidateScrollInfo();
                }
            }

            if (availableSize != _viewport)
            {
                _viewport = availableSize;
                if (_scrollOwner != null)
                {
                    _scrollOwner.InvalidateScrollInfo();
                }
            }
        }
    }
}
