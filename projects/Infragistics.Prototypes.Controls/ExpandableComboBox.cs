using System;
using System.Collections;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a combo-like control whose options are shown in a popup, with a collapsed and an expanded list of options.
    /// The popup is placed above the control when there is not enough room below it, and closes when the user clicks outside of it.
    /// </summary>
    /// <example>
    /// Basic Usage:
    /// <code>
    /// &lt;edc:ExpandableComboBox&gt;
    ///     &lt;edc:ExpandableComboBox.ItemsSource&gt;
    ///         &lt;collections:ArrayList&gt;
    ///             &lt;system:String&gt;Nunito-Italic&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-Bold&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-Semibold&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-Light&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-SemiboldItalic&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-MediumItalic&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-ExtraLight&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-Medium&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-BoldItalic&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-LightItalic&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-ExtraLightItalic&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-ExtraBoldItalic&lt;/system:String&gt;
    ///             &lt;system:String&gt;Nunito-ExtraBoldItalic&lt;/system:String&gt;
    ///         &lt;/collections:ArrayList&gt;
    ///     &lt;/edc:ExpandableComboBox.ItemsSource&gt;
    /// &lt;/edc:ExpandableComboBox&gt;
    /// </code>
    /// <para>
    /// In the example above the options are shown in a popup below the control, or above it when there is not enough room below.
    /// </para>
    /// <para>
    /// Clicking the &apos;ShowMore&apos; button sets OptionsExpanded to true.
    /// </para>
    /// </example>
    [TemplatePart(Name = "OptionsPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "ShowMoreButton", Type = typeof(Button))]
    [TemplatePart(Name = "OptionsToggleButton", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "ExpandedListBox", Type = typeof(ExtendedListBox))]
    [TemplatePart(Name = "CollapsedListBox", Type = typeof(ExtendedListBox))]
    [TemplatePart(Name = "DismissibleContent", Type = typeof(DismissibleContent))]
    public class ExpandableComboBox : ItemsControl
    {
        /// <summary>
        /// Captured from the application's RootVisual when the template is applied; its size
        /// changes drive the overlay resizing while the popup is open.
        /// </summary>
        private FrameworkElement _root;
        /// <summary>
        /// Transparent canvas that becomes the popup's child. It is sized to cover the root, and
        /// the template's popup content is placed inside it.
        /// </summary>
        private Canvas _overlay;
        private Popup _popup;
        private Border _popupBorder;
        private ExtendedListBox _expandedListBox;
        private ExtendedListBox _collapsedListBox;
        private ListBox _lastSelectionList;
        private Button _showMoreButton;
        private ToggleButton _optionsToggleButton;
        private DismissibleContent _dismissibleContent;

        /// <summary>
        /// The identifier for the
        /// <see cref="SuggestedItemsSource"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty SuggestedItemsSourceProperty =
            DependencyProperty.Register("SuggestedItemsSource", typeof(IEnumerable), typeof(ExpandableComboBox), null);

        /// <summary>
        /// The identifier for the
        /// <see cref="SelectedValue"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof(object), typeof(ExpandableComboBox), null);

        /// <summary>
        /// The identifier for the
        /// <see cref="OptionsExpanded"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty OptionsExpandedProperty =
            DependencyProperty.Register("OptionsExpanded", typeof(bool), typeof(ExpandableComboBox), null);

        /// <summary>
        /// The identifier for the
        /// <see cref="IsDropDownOpen"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(ExpandableComboBox), new PropertyMetadata(IsDropDownOpenChanged));

        /// <summary>
        /// Gets or sets the SelectedValue of the combo.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return this.GetValue(SelectedValueProperty);
            }

            set
            {
                this.SetValue(SelectedValueProperty, value);
            }
        }

        /// <summary>
        /// Occurs when the selection has been changed.
        /// </summary>
        public event EventHandler<EventArgs> SelectionChanged;

        /// <summary>
        /// Occurs when the control is opened.
        /// </summary>
        public event EventHandler<EventArgs> Opened;

        /// <summary>
        /// Occurs when the control is closed.
        /// </summary>
        public event EventHandler<EventArgs> Closed;

        /// <summary>
        /// Occurs when an item is entered.
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseEnter;

        /// <summary>
        /// Occurs when an item is no longer under the pointer.
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseLeave;

        /// <summary>
        /// Gets or sets a value indicating whether the options popup is open.
        /// This is a dependency property.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)this.GetValue(IsDropDownOpenProperty); }
            set { this.SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Gets the selected item from the combo.
        /// </summary>
        public object SelectedItem
        {
            // Reads from the list that last changed selection (the expanded list by default), so the template must already be applied.
            get
            {
                return (this._lastSelectionList ?? this._expandedListBox).SelectedItem;
            }
        }

        public IEnumerable SuggestedItemsSource
        {
            get { return (IEnumerable)this.GetValue(SuggestedItemsSourceProperty); }
            set { this.SetValue(SuggestedItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the options are expanded.
        /// </summary>
        public bool OptionsExpanded
        {
            get { return (bool)this.GetValue(OptionsExpandedProperty); }
            set { this.SetValue(OptionsExpandedProperty, value); }
        }

        public ExpandableComboBox()
        {
            DefaultStyleKey = typeof(ExpandableComboBox);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>
        /// . In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._root = Application.Current.RootVisual as FrameworkElement;

            // The overlay wrapping runs only when the popup instance changes. Reapplying the same
            // template therefore does not nest a second overlay around the first.
            var potentiallyNewOptionsPopup = this.GetTemplateChild("OptionsPopup") as Popup;
            if (this._popup != potentiallyNewOptionsPopup)
            {
                if (_overlay != null)
                {
                    this._overlay.MouseLeftButtonUp -= this.OverlayMouseLeftButtonUp;
                }

                // A Transparent brush, unlike no background, makes the whole canvas hit-testable,
                // so clicks on empty areas reach the overlay.
                this._overlay = new Canvas { Background = new SolidColorBrush(Colors.Transparent) };
                this._overlay.MouseLeftButtonUp += this.OverlayMouseLeftButtonUp;

                // The original child must leave the popup before it is added to the canvas,
                // because an element can have only one parent.
                var child = potentiallyNewOptionsPopup.Child;
                potentiallyNewOptionsPopup.Child = this._overlay;
                this._overlay.Children.Add(child);

                this._popup = potentiallyNewOptionsPopup;
            }

            this._popupBorder = this.GetTemplateChild("PopupBorder") as Border;
            if (this._popupBorder != null)
            {
                this._popupBorder.SizeChanged += this.PopupBorderSizeChanged;
            }

            this._expandedListBox = this.GetTemplateChild("ExpandedListBox") as ExtendedListBox;
            if (this._expandedListBox != null)
            {
                this._expandedListBox.ItemMouseEnter += this.ItemsListItemMouseEnter;
                this._expandedListBox.ItemMouseLeave += this.ItemsListtemMouseLeave;
                this._expandedListBox.SelectionChanged += this.ItemsListSelectionChanged;
            }

            this._collapsedListBox = this.GetTemplateChild("CollapsedListBox") as ExtendedListBox;
            if (this._collapsedListBox != null)
            {
                this._collapsedListBox.ItemMouseEnter += this.ItemsListItemMouseEnter;
                this._collapsedListBox.ItemMouseLeave += this.ItemsListtemMouseLeave;
                this._collapsedListBox.SelectionChanged += this.ItemsListSelectionChanged;
            }

            this._showMoreButton = this.GetTemplateChild("ShowMoreButton") as Button;
            if (this._showMoreButton != null)
            {
                this._showMoreButton.Click += this.ShowMoreButtonClick;
            }

            this._optionsToggleButton = this.GetTemplateChild("OptionsToggleButton") as ToggleButton;

            this._dismissibleContent = this.GetTemplateChild("DismissibleContent") as DismissibleContent;
            if (this._dismissibleContent != null)
            {
                this._dismissibleContent.Dismiss += this.DismissibleContentDismiss;
                if (this._optionsToggleButton != null)
                {
                    // The toggle button is passed to DismissibleContent as its ExcludeControl.
                    this._dismissibleContent.ExcludeControl = this._optionsToggleButton;
                }
            }

            // Removing each handler before adding it keeps repeated template applications from
            // subscribing twice.
            this.Loaded -= this.OnLoaded;
            this.Loaded += this.OnLoaded;
            this.Unloaded -= this.OnUnloaded;
            this.Unloaded += this.OnUnloaded;
        }

        /// <summary>
        /// The root's SizeChanged holds a delegate to this control. It is attached on Loaded and
        /// detached on Unloaded so the handler lives only while the control is in the tree.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (this._root != null)
            {
                this._root.SizeChanged -= this.ApplicationRootSizeChanged;
                this._root.SizeChanged += this.ApplicationRootSizeChanged;
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (this._root != null)
            {
                this._root.SizeChanged -= this.ApplicationRootSizeChanged;
            }
        }

        /// <summary>
        /// Setting IsDropDownOpen raises Opened or Closed through this callback.
        /// </summary>
        private static void IsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var combo = (ExpandableComboBox)d;

            if ((bool)e.NewValue)
            {
                combo.Open();
            }
            else
            {
                combo.Close();
            }
        }

        private void ShowMoreButtonClick(object sender, RoutedEventArgs e)
        {
            // Nothing in this class sets OptionsExpanded back to false.
            this.OptionsExpanded = true;
        }

        /// <summary>
        /// Handles both lists. Selection from either list copies the ListBox's SelectedValue and
        /// forwards the event with the list as sender. It then closes the drop-down through
        /// IsDropDownOpen.
        /// </summary>
        private void ItemsListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = sender as ListBox;
            this._lastSelectionList = list;
            this.SelectedValue = list.SelectedValue;

            if (SelectionChanged != null)
            {
                SelectionChanged(sender, e);
            }

            this.IsDropDownOpen = false;
        }

        private void DismissibleContentDismiss(object sender, DismissEventArgs e)
        {
            // Goes through the dependency property so that the change callback raises Closed.
            this.IsDropDownOpen = false;
        }

        private void Open()
        {
            this.AdjustPopupPosition();

            if (this.Opened != null)
            {
                // Handlers receive null rather than an EventArgs instance; the same applies to
                // Closed.
                this.Opened(this, null);
            }
        }

        private void Close()
        {
            if (this.Closed != null)
            {
                this.Closed(this, null);
            }
        }

        private void PopupBorderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.AdjustPopupPosition();
        }

        /// <summary>
        /// Moves the popup content above the control when its bottom edge plus the show-more button
        /// would pass the bottom of the root. For example, content at Y=500 with height 200, button
        /// 30 and root height 700 gives 730 &gt; 700. With a 24-high toggle, Top becomes 500 - 200
        /// - 24 = 276.
        /// </summary>
        private void AdjustPopupPosition()
        {
            Point popupCoordinates;
            // TransformToVisual throws while the popup is not connected to the root's visual tree.
            // Any exception leaves the position unchanged.
            try
            {
                UpdateOverlaySize();
                popupCoordinates = _popup.TransformToVisual(Application.Current.RootVisual).Transform(new Point());
            }
            catch (Exception)
            {
                return;
            }

            var rootSize = Application.Current.RootVisual.RenderSize;

            // A collapsed border counts as zero height, so only the toggle height is subtracted
            // when flipping.
            var popupHeight = _popupBorder.Visibility == Visibility.Collapsed ? 0 : this._popupBorder.ActualHeight;
            bool positionDropDown = popupCoordinates.Y + popupHeight + this._showMoreButton.ActualHeight > rootSize.Height;
            var yPosition = positionDropDown ? -popupHeight - _optionsToggleButton.ActualHeight : 0;

            // Index 0 is the original popup child moved into the overlay when the template was
            // applied.
            var popupCanvasChild = (UIElement)this._overlay.Children[0];
            // Adds to the current Top rather than replacing it. Top is the value just written by
            // UpdateOverlaySize when the popup is open.
            Canvas.SetTop(popupCanvasChild, Canvas.GetTop(popupCanvasChild) + yPosition);
        }

        private void ItemsListtemMouseLeave(object sender, MouseEventArgs e)
        {
            if (ItemMouseLeave != null)
            {
                ItemMouseLeave(sender, e);
            }
        }

        private void ItemsListItemMouseEnter(object sender, MouseEventArgs e)
        {
            if (ItemMouseEnter != null)
            {
                ItemMouseEnter(sender, e);
            }
        }

        private void OverlayMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only clicks on the bare overlay close the drop-down. Clicks on the content inside it
            // have that content as OriginalSource.
            if (e.OriginalSource == this._overlay)
            {
                this.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Pins the overlay to the root's top-left corner by offsetting the popup by minus its own
        /// root-relative position. It then puts the content back at that position on the canvas.
        /// For example, a popup at (120, 300) gets offsets (-120, -300) and content at Left 120,
        /// Top 300. Does nothing while the popup is closed.
        /// </summary>
        private void UpdateOverlaySize()
        {
            if (!this._popup.IsOpen)
            {
                return;
            }

            var popupCoordinates = this._popup.TransformToVisual(Application.Current.RootVisual).Transform(new Point());
            var rootSize = Application.Current.RootVisual.RenderSize;

            this._popup.VerticalOffset = -popupCoordinates.Y;
            this._popup.HorizontalOffset = -popupCoordinates.X;

            var popupCanvasChild = (UIElement)this._overlay.Children[0];
            Canvas.SetLeft(popupCanvasChild, popupCoordinates.X);
            Canvas.SetTop(popupCanvasChild, popupCoordinates.Y);
            // Covering the whole root lets any click outside the content land on the overlay.
            this._overlay.Width = rootSize.Width;
            this._overlay.Height = rootSize.Height;
        }

        private void ApplicationRootSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizes the overlay only while the popup is open, passing UpdateOverlaySize to
            // RunOnUi.
            if (this._popup.IsOpen)
            {
                UIElementExtensions.RunOnUi(this.UpdateOverlaySize, true);
            }
        }
    }
}
