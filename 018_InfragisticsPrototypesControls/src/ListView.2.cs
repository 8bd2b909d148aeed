/*
 * A list box that switches between vertical and horizontal layout. Orientation picks which of two
 * panel templates becomes ItemsPanel, and sets the scroll bars and content alignment to match. A
 * change to either template or to the orientation reruns the same UpdateOrientation. The list also
 * links ListViewItem entries to itself as they are added and unlinks them when they are removed.
 */
using System.Collections.Specialized;

using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    public class ListView : ListBox
    {
        #region Dependency Properties

        /// <summary>
        /// Change callbacks run only when a value changes, so the default Vertical layout is not
        /// applied until one of these three properties is set.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation", typeof(Orientation), typeof(ListView), new PropertyMetadata(Orientation.Vertical, OnOrientationChanged));

        public static readonly DependencyProperty VerticalItemsPanelProperty = DependencyProperty.Register(
            "VerticalItemsPanel", typeof(ItemsPanelTemplate), typeof(ListView), new PropertyMetadata(null, OnVerticalItemsPanelChanged));

        public static readonly DependencyProperty HorizontalItemsPanelProperty = DependencyProperty.Register(
            "HorizontalItemsPanel", typeof(ItemsPanelTemplate), typeof(ListView), new PropertyMetadata(null, OnHorizontalItemsPanelChanged));

        #endregion

        #region CTor

        public ListView()
        {
            DefaultStyleKey = typeof(ListView);
        }

        #endregion

        #region Properties

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public ItemsPanelTemplate HorizontalItemsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(HorizontalItemsPanelProperty); }
            set { SetValue(HorizontalItemsPanelProperty, value); }
        }

        public ItemsPanelTemplate VerticalItemsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(VerticalItemsPanelProperty); }
            set { SetValue(VerticalItemsPanelProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// After the base handling, items that are ListViewItem instances get their back-reference
        /// set on add and cleared on remove; items of other types are ignored. A Replace carries
        /// both lists, so the new item is linked and the old one unlinked.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    var listViewItem = e.NewItems[i] as ListViewItem;
                    if (listViewItem != null)
                    {
                        listViewItem.ListView = this;
                    }
                }
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    var listViewItem = e.OldItems[i] as ListViewItem;
                    if (listViewItem != null)
                    {
                        listViewItem.ListView = null;
                    }
                }
            }
        }

        private static void OnVerticalItemsPanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ListView)d).UpdateVerticalItemsPanel();
        }
        private static void OnHorizontalItemsPanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ListView)d).UpdateHorizontalItemsPanel();
        }
        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ListView)d).UpdateOrientation();
        }

        /// <summary>
        /// Both template callbacks rerun the full orientation update. A template change therefore
        /// shows only when it is the template for the current orientation.
        /// </summary>
        private void UpdateVerticalItemsPanel()
        {
            UpdateOrientation();
        }

        private void UpdateHorizontalItemsPanel()
        {
            UpdateOrientation();
        }

        /// <summary>
        /// Vertical uses the vertical panel, scrolls vertically on demand, turns horizontal
        /// scrolling off, stretches items across and aligns them to the top. Horizontal mirrors
        /// this, with left alignment and vertical stretch. A null template for the chosen
        /// orientation is assigned as is.
        /// </summary>
        private void UpdateOrientation()
        {
            if (Orientation == Orientation.Vertical)
            {
                ItemsPanel = VerticalItemsPanel;
                ScrollViewer.SetVerticalScrollBarVisibility(this, ScrollBarVisibility.Auto);
                ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
                VerticalContentAlignment = VerticalAlignment.Top;
                HorizontalContentAlignment = HorizontalAlignment.Stretch;
            }
            else
            {
                ItemsPanel = HorizontalItemsPanel;
                ScrollViewer.SetVerticalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
                ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Auto);
                VerticalContentAlignment = VerticalAlignment.Stretch;
                HorizontalContentAlignment = HorizontalAlignment.Left;
            }
        }

        #endregion
    }
}
