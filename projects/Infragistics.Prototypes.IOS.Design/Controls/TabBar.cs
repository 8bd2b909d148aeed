/*
 * Bottom-docked tab strip built on CustomTabs that sizes its TabBarItems in one of two modes.
 * ArrangeItemsSize runs when the item collection changes, when ItemsMode changes and when the
 * control is resized. In Stretch mode the items share the control's actual width; in Fixed mode
 * each item gets a fixed width plus side margins, and the panel width is set to fit them all.
 * Every item must be a TabBarItem, since the items are cast to that type.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Model;
using Brush = System.Windows.Media.Brush;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    public class TabBar : CustomTabs
    {
        public static readonly DependencyProperty StripBackgroundProperty =
            DependencyProperty.Register("StripBackground", typeof(Brush), typeof(TabBar), new PropertyMetadata(null));

        public static readonly DependencyProperty ItemsModeProperty =
            DependencyProperty.Register("ItemsMode", typeof(TabBarItemsMode), typeof(TabBar), new PropertyMetadata(TabBarItemsMode.Fixed, OnItemsModeChanged));

        public static readonly DependencyProperty FixedItemWidthProperty =
            DependencyProperty.Register("FixedItemWidth", typeof(double), typeof(TabBar), new PropertyMetadata(0d));

        public static readonly DependencyProperty FixedItemMarginProperty =
            DependencyProperty.Register("FixedItemMargin", typeof(double), typeof(TabBar), new PropertyMetadata(0d));

        public static readonly DependencyProperty TabPanelWidthProperty =
            DependencyProperty.Register("TabPanelWidth", typeof(double), typeof(TabBar), new PropertyMetadata(0d));

        public double TabPanelWidth
        {
            get { return (double) GetValue(TabPanelWidthProperty); }
            set { SetValue(TabPanelWidthProperty, value); }
        }

        public double FixedItemMargin
        {
            get { return (double)GetValue(FixedItemMarginProperty); }
            set { SetValue(FixedItemMarginProperty, value); }
        }

        public double FixedItemWidth
        {
            get { return (double)GetValue(FixedItemWidthProperty); }
            set { SetValue(FixedItemWidthProperty, value); }
        }

        public TabBarItemsMode ItemsMode
        {
            get { return (TabBarItemsMode)GetValue(ItemsModeProperty); }
            set { SetValue(ItemsModeProperty, value); }
        }

        public Brush StripBackground
        {
            get { return (Brush)GetValue(StripBackgroundProperty); }
            set { SetValue(StripBackgroundProperty, value); }
        }

        /// <summary>
        /// Reads and writes the StripHeight property registered on TabBarItem, applied to the bar
        /// itself rather than to a property of its own.
        /// </summary>
        public StripHeight StripHeight
        {
            get { return (StripHeight)GetValue(TabBarItem.StripHeightProperty); }
            set { SetValue(TabBarItem.StripHeightProperty, value); }
        }
        

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Placement is forced to the bottom after every template application, overriding any
            // value set earlier.
            TabStripPlacement = Dock.Bottom;
            SizeChanged += TabBarSizeChanged;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            ArrangeItemsSize();
        }
        
        private static void OnItemsModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TabBar) d).ArrangeItemsSize();
        }
        
        private void TabBarSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ArrangeItemsSize();
        }

        private void ArrangeItemsSize()
        {
            // Before the first layout ActualWidth is 0, so sizing waits until the SizeChanged
            // handler runs with a real width.
            if (ActualWidth == 0)
            {
                return;
            }

            switch (ItemsMode)
            {
                case TabBarItemsMode.Stretch:
                    if (Items.Count == 0)
                    {
                        break;
                    }
                    // The cast binds to ActualWidth before the division, so this divides the
                    // truncated width as an integer. Example: ActualWidth 325.5 with 4 items gives
                    // 325 / 4 = 81 per item.
                    int itemWidth = (int)ActualWidth / Items.Count;
                    // NaN leaves the panel width to layout in this mode.
                    TabPanelWidth = double.NaN;
                    foreach (var item in Items.Cast<TabBarItem>())
                    {
                        item.Width = itemWidth;
                        item.Padding = new Thickness(0);
                    }
                    var lastTab = Items.Cast<TabBarItem>().Last();
                    // Adds the width lost to truncation to the last tab. Continuing the example,
                    // 325.5 - 81 * 4 = 1.5, so the last tab becomes 82.5 and the tabs fill the
                    // full width.
                    lastTab.Width += ActualWidth - (int)ActualWidth / Items.Count * Items.Count;
                break;

                case TabBarItemsMode.Fixed:
                    // Example: FixedItemWidth 60 and FixedItemMargin 5 give 70 per item, so 3
                    // items set TabPanelWidth to 210 and no items set it to 0; the margin becomes
                    // left and right padding inside each item's width.
                    var itemsWidth = FixedItemWidth + FixedItemMargin * 2;
                    TabPanelWidth = itemsWidth * Items.Count;
                    foreach (var item in Items.Cast<TabBarItem>())
                    {
                        item.Width = itemsWidth;
                        item.Padding = new Thickness(FixedItemMargin, 0, FixedItemMargin, 0);
                    }
                break;

                default:
                break;
            }
        }
    }
}
