/*
 * Hosts its items in a templated ScrollViewer and, while EditMode is on, moves that ScrollViewer's
 * content into a NonClippingContainer so items can be drawn past the list's clip. Entering edit
 * mode pins the Background border to its current size, turns off the ClipToBoundsBehavior and
 * copies the scroll offset along the scroll axis. Leaving edit mode puts the content back, turns
 * the clip on and restores automatic sizing. Orientation picks the items panel, the content
 * alignment and which scroll bar may appear. The swap needs the template parts found in
 * OnApplyTemplate and is retried on each ScrollViewer size change, so an EditMode set before
 * layout takes effect once the ScrollViewer has a size.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Infragistics.Prototypes.Extensions.Behaviors;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a scrollable list of items.
    /// </summary>
    public class ListView : ItemsControl
    {
        /// <summary>
        /// Template part that takes the content during edit mode; null if the template has no
        /// NonClippingScrollViewer part of this type.
        /// </summary>
        private NonClippingContainer _nonClippingContainer;
        /// <summary>
        /// Template part that holds the content outside edit mode; also exposed through the
        /// ScrollViewer property.
        /// </summary>
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Frame around the list; edit mode gives it an explicit Width and Height, and normal mode
        /// resets them to NaN.
        /// </summary>
        private Border _background;
        /// <summary>
        /// The ScrollViewer's content as found when the template was applied; this single element
        /// is the one moved back and forth between the two containers.
        /// </summary>
        private FrameworkElement _content;
        /// <summary>
        /// First ClipToBoundsBehavior attached to the Background border, kept so CornerRadius
        /// changes and the edit-mode clip toggle reach it.
        /// </summary>
        private ClipToBoundsBehavior _clipToBoundsBehavior;

        /// <summary>
        /// Identifies the <c>Orientation</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ListView), new PropertyMetadata(Orientation.Vertical, OnOrientationChanged));

        /// <summary>
        /// Identifies the <c>VerticalItemsPanel</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalItemsPanelProperty =
            DependencyProperty.Register("VerticalItemsPanel", typeof(ItemsPanelTemplate), typeof(ListView), new PropertyMetadata(null, OnVerticalItemsPanelChanged));

        /// <summary>
        /// Identifies the <c>HorizontalItemsPanel</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalItemsPanelProperty =
            DependencyProperty.Register("HorizontalItemsPanel", typeof(ItemsPanelTemplate), typeof(ListView), new PropertyMetadata(null, OnHorizontalItemsPanelChanged));

        /// <summary>
        /// Identifies the <c>EditMode</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditModeProperty =
            DependencyProperty.Register("EditMode", typeof(bool), typeof(ListView), new PropertyMetadata(false, OnEditModeChanged));

        /// <summary>
        /// Identifies the <c>AutoSized</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSizedProperty =
            DependencyProperty.Register("AutoSized", typeof(bool), typeof(ListView), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <c>CornerRadius</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ListView), new PropertyMetadata(default(CornerRadius), OnCornerRadiusChanged));

        /// <summary>
        /// Initializes a new <see cref="ListView"/> instance.
        /// </summary>
        public ListView()
        {
            // The default template is looked up by this type and has to supply the parts named in
            // OnApplyTemplate.
            this.DefaultStyleKey = typeof(ListView);
        }

        /// <summary>
        /// Gets or sets whether the list auto-sizes to accommodate its content.
        /// </summary>
        public bool AutoSized
        {
            // Has no change callback and is read only when edit mode is entered, so changing it
            // while EditMode is on takes effect on the next entry.
            get { return (bool)GetValue(AutoSizedProperty); }
            set { SetValue(AutoSizedProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the edit mode of the list is enabled.
        /// </summary>
        public bool EditMode
        {
            get { return (bool)GetValue(EditModeProperty); }
            set { SetValue(EditModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the orientation in which the list scrolls.
        /// </summary>
        public Orientation Orientation
        {
            // Defaults to Vertical; a change reassigns ItemsPanel, content alignment and scroll
            // bars through UpdateOrientation.
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets an <see cref="ItemsPanelTemplate"/> for horizontally oriented lists.
        /// </summary>
        public ItemsPanelTemplate HorizontalItemsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(HorizontalItemsPanelProperty); }
            set { SetValue(HorizontalItemsPanelProperty, value); }
        }

        /// <summary>
        /// Gets or sets an <see cref="ItemsPanelTemplate"/> for vertically oriented lists.
        /// </summary>
        public ItemsPanelTemplate VerticalItemsPanel
        {
            get { return (ItemsPanelTemplate)GetValue(VerticalItemsPanelProperty); }
            set { SetValue(VerticalItemsPanelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the element.
        /// </summary> 
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius) GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets the <see cref="ScrollViewer"/> instance inside the <see cref="ListView"/>.
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            // Null until a template with a ScrollViewer part of that type has been applied.
            get { return _scrollViewer; }
        }

        /// <summary>
        /// Performs additional custom processing when a new <see cref="ControlTemplate"/> is applied to the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast leaves the field null when the part is absent or of another type, and
            // UpdateItemsPresenter then returns without doing anything.
            _nonClippingContainer = GetTemplateChild("NonClippingScrollViewer") as NonClippingContainer;

            _scrollViewer = GetTemplateChild("ScrollViewer") as ScrollViewer;
            if (_scrollViewer != null)
            {
                // Captured once per template; the explicit cast throws if the content is not a
                // FrameworkElement.
                _content = (FrameworkElement)_scrollViewer.Content;
                // Re-running UpdateItemsPresenter on resize lets a pending edit-mode swap happen
                // once the ScrollViewer has a non-zero size.
                _scrollViewer.SizeChanged += ScrollViewerSizeChanged;
            }

            _background = GetTemplateChild("Background") as Border;
            if (_background != null)
            {
                // Only the first matching behavior is used; its CornerRadius is seeded here
                // because OnCornerRadiusChanged skips the behavior while this field is still null.
                _clipToBoundsBehavior = Interaction.GetBehaviors(_background).OfType<ClipToBoundsBehavior>().FirstOrDefault();
                if (_clipToBoundsBehavior != null)
                {
                    _clipToBoundsBehavior.CornerRadius = CornerRadius;
                }
            }

            // Applies EditMode and the scroll bars for values set before the template existed;
            // ItemsPanel is not set here, only when Orientation or one of the panel properties
            // changes.
            UpdateItemsPresenter();
            UpdateScrollBarVisibility();
        }

        private void ScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateItemsPresenter();
        }

        private static void OnCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListView listView = (ListView)d;
            if (listView._clipToBoundsBehavior != null)
            {
                listView._clipToBoundsBehavior.CornerRadius = (CornerRadius)e.NewValue;
            }
        }

        private static void OnEditModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ListView)d).UpdateItemsPresenter();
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

        private void UpdateItemsPresenter()
        {
            if (_scrollViewer == null || _nonClippingContainer == null)
            {
                return;
            }

            // Enters edit mode only while the content is still inside the ScrollViewer, so later
            // size changes do not swap it twice, and only once the ScrollViewer has a non-zero
            // width or height.
            if (EditMode && _scrollViewer.Content != null && (_scrollViewer.ActualWidth != 0 || _scrollViewer.ActualHeight != 0))
            {
                // Fixes the border at its rendered size, for example 300 by 200, so the frame
                // keeps that size after its content leaves the ScrollViewer.
                _background.Width = _background.ActualWidth;
                _background.Height = _background.ActualHeight;

                // The content is taken out of the ScrollViewer first because an element can have
                // only one parent at a time.
                _scrollViewer.Content = null;
                _nonClippingContainer.Content = _content;

                // Copies the scroll position on the scroll axis only: a vertical list scrolled
                // down by 120 gives the container an Offset of 120, so the items stay where they
                // were shown.
                _nonClippingContainer.Offset = Orientation == Orientation.Horizontal ? _scrollViewer.HorizontalOffset : _scrollViewer.VerticalOffset;
                _clipToBoundsBehavior.IsEnabled = false;

                if (AutoSized)
                {
                    // With AutoSized, the border then follows the content's size along the scroll
                    // axis instead of staying at the pinned size.
                    _content.SizeChanged += ContentListViewSizeChanged;
                }

                _scrollViewer.Visibility = Visibility.Collapsed;
                _nonClippingContainer.Visibility = Visibility.Visible;
            }
            else if (EditMode == false && _nonClippingContainer.Content != null)
            {
                // Removing the handler has no effect when AutoSized was off and the handler was
                // never added.
                _content.SizeChanged -= ContentListViewSizeChanged;
                _clipToBoundsBehavior.IsEnabled = true;

                // Mirrors the entry order: the content leaves the container before it goes back
                // into the ScrollViewer.
                _nonClippingContainer.Content = null;
                _scrollViewer.Content = _content;

                // NaN returns the border to automatic sizing, undoing the values pinned on entry.
                _background.Width = Double.NaN;
                _background.Height = Double.NaN;

                _scrollViewer.Visibility = Visibility.Visible;
                _nonClippingContainer.Visibility = Visibility.Collapsed;
            }
        }

        private void ContentListViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the scroll-axis size follows the content, plus the border on both sides;
            // content 300 high with top and bottom borders of 1 gives a Height of 302.
            if (Orientation == Orientation.Vertical)
                _background.Height = _content.ActualHeight + _background.BorderThickness.Bottom + _background.BorderThickness.Top;
            else
                _background.Width = _content.ActualWidth + _background.BorderThickness.Left + _background.BorderThickness.Right;
        }

        /// <summary>
        /// Both panel properties go through UpdateOrientation, which applies only the one matching
        /// the current Orientation; changing the other has no visible effect until Orientation
        /// switches to it.
        /// </summary>
        private void UpdateVerticalItemsPanel()
        {
            UpdateOrientation();
        }

        private void UpdateHorizontalItemsPanel()
        {
            UpdateOrientation();
        }

        private void UpdateOrientation()
        {
            // Vertical lists get top-aligned content stretched across, horizontal lists get
            // left-aligned content stretched top to bottom.
            if (Orientation == Orientation.Vertical)
            {
                ItemsPanel = VerticalItemsPanel;

                VerticalContentAlignment = VerticalAlignment.Top;
                HorizontalContentAlignment = HorizontalAlignment.Stretch;
            }
            else
            {
                ItemsPanel = HorizontalItemsPanel;

                VerticalContentAlignment = VerticalAlignment.Stretch;
                HorizontalContentAlignment = HorizontalAlignment.Left;
            }

            UpdateScrollBarVisibility();
        }

        /// <summary>
        /// Does nothing before the template supplies a ScrollViewer; afterwards Auto shows a bar on
        /// the scroll axis only when needed, and Disabled stops scrolling on the cross axis.
        /// </summary>
        private void UpdateScrollBarVisibility()
        {
            if (_scrollViewer != null)
            {
                if (Orientation == Orientation.Vertical)
                {
                    _scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    _scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
                else
                {
                    _scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    _scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                }
            }
        }
    }
}
