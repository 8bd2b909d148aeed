/*
 * An item control for ListView that carries content, a selection flag and a back-reference to its
 * list, and sizes itself during measure from ItemWidth, ItemHeight and the Layout flags.
 * MeasureOverride picks each dimension on its own. When the available space is finite, it uses
 * that space unless a fixed size is set without the matching fill flag. When the space is
 * unbounded, it uses the fixed size, then the visual parent's actual size, then zero.
 * ListViewItemEventArgs wraps one item as event data.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls
{
    [TemplatePart(Name = "ContentPresenter", Type = typeof(ContentPresenter))]
    public class ListViewItem : Control
    {
        #region Dependency Properties

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(ListViewItem), null);

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(ListViewItem), null);

        /// <summary>
        /// All three layout properties share OnLayoutPropertyChanged, which invalidates measure so
        /// that a new value resizes the item.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register(
            "Layout", typeof(Layout), typeof(ListViewItem), new PropertyMetadata(Layout.None, OnLayoutPropertyChanged));

        /// <summary>
        /// NaN means no fixed width; MeasureOverride then uses the available size or the parent's
        /// size.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(
            "ItemWidth", typeof(double), typeof(ListViewItem), new PropertyMetadata(double.NaN, OnLayoutPropertyChanged));

        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(
            "ItemHeight", typeof(double), typeof(ListViewItem), new PropertyMetadata(double.NaN, OnLayoutPropertyChanged));

        #endregion

        #region CTor

        public ListViewItem()
        {
            DefaultStyleKey = typeof(ListViewItem);
        }

        #endregion

        #region Properties

        /// <summary>
        /// ListView.OnItemsChanged sets and clears this; it is null while the item is not among a
        /// ListView's items.
        /// </summary>
        internal ListView ListView { get; set; }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public Layout Layout
        {
            get { return (Layout)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        #endregion

        #region Methods

        protected override Size MeasureOverride(Size availableSize)
        {
            var layout = Layout;
            double itemWidth;
            double itemHeight;

            // The visual parent is used only as a fallback when the available space is infinite
            // and no fixed size is set.
            var parent = VisualTreeHelper.GetParent(this) as FrameworkElement;

            // Example: with an available width of 300 and ItemWidth 120, the width is 120 without
            // FillWidth, 300 with FillWidth, and 300 when ItemWidth is NaN.
            if (!double.IsInfinity(availableSize.Width))
            {
                if (double.IsNaN(ItemWidth))
                {
                    itemWidth = availableSize.Width;
                }
                else if (layout.HasFlag(Layout.FillWidth))
                {
                    itemWidth = availableSize.Width;
                }
                else
                {
                    itemWidth = ItemWidth;
                }
            }
            else if (!double.IsNaN(ItemWidth))
            {
                itemWidth = ItemWidth;
            }
            else if (parent != null)
            {
                itemWidth = parent.ActualWidth;
            }
            else
            {
                itemWidth = 0;
            }

            // Height follows the same rules, using ItemHeight and FillHeight.
            if (!double.IsInfinity(availableSize.Height))
            {
                if (double.IsNaN(ItemHeight))
                {
                    itemHeight = availableSize.Height;
                }
                else if (layout.HasFlag(Layout.FillHeight))
                {
                    itemHeight = availableSize.Height;
                }
                else
                {
                    itemHeight = ItemHeight;
                }
            }
            else if (!double.IsNaN(ItemHeight))
            {
                itemHeight = ItemHeight;
            }
            else if (parent != null)
            {
                itemHeight = parent.ActualHeight;
            }
            else
            {
                itemHeight = 0;
            }

            // The result is not clamped to the available size, so a fixed size can exceed it.
            return new Size(itemWidth, itemHeight);
        }

        private static void OnLayoutPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((ListViewItem)sender).InvalidateMeasure();
        }

        #endregion
    }

    /// <summary>
    /// Event data that carries a single ListViewItem, stored at construction and exposed read-only.
    /// </summary>
    public class ListViewItemEventArgs : EventArgs
    {
        private readonly ListViewItem _item;

        public ListViewItemEventArgs(ListViewItem item)
        {
            _item = item;
        }

        public ListViewItem Item
        {
            get { return _item; }
        }
    }
}
