/*
 * A TreeViewItem that shows a CustomIcon in a square placeholder panel taken from its template,
 * sized from the header's height. OnApplyTemplate finds the "Header" and "IconPlaceHolder" parts
 * and subscribes to header size changes before sizing and filling the placeholder. Later changes
 * to Icon refill the placeholder, which is collapsed when there is no icon.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// TreeViewItem with an icon.
    /// </summary>
    public class CustomTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// The dependency property to set the icon.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            "Icon", typeof(CustomIcon), typeof(CustomTreeViewItem), new PropertyMetadata(IconChanged));

        private Panel _placeHolder;
        private FrameworkElement _header;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomTreeViewItem"/> class.
        /// </summary>
        public CustomTreeViewItem()
        {
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        public CustomIcon Icon
        {
            get
            {
                return (CustomIcon)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Finds the visual elements.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Unsubscribing the old header keeps a re-applied template from leaving a handler on a
            // discarded element.
            if (_header != null)
            {
                _header.SizeChanged -= HeaderSizeChanged;
            }
            _header = (FrameworkElement)GetTemplateChild("Header");
            _placeHolder = (Panel)GetTemplateChild("IconPlaceHolder");
            _header.SizeChanged += HeaderSizeChanged;
            UpdateSize();
            UpdateIcon();
        }

        private static void IconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CustomTreeViewItem)d).UpdateIcon();
        }

        private void HeaderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSize();
        }

        private void UpdateSize()
        {
            // The edge is the header height minus 8, with a floor of 4: a 24-high header gives
            // 16x16, and a 10-high header gives 2, which is raised to 4.
            var edge = _header.ActualHeight - 8;
            if (edge < 4)
            {
                edge = 4;
            }
            _placeHolder.Height = _placeHolder.Width = edge;
        }

        private void UpdateIcon()
        {
            // Icon can be set before the template is applied; in that case OnApplyTemplate fills
            // the placeholder later.
            if (_placeHolder == null)
            {
                return;
            }
            // Clearing first leaves at most one icon in the placeholder, so the previous icon is
            // removed before the new one is added.
            _placeHolder.Children.Clear();
            if (Icon != null)
            {
                _placeHolder.Children.Add(Icon);
                _placeHolder.Visibility = Visibility.Visible;
            }
            else
            {
                _placeHolder.Visibility = Visibility.Collapsed;
            }
        }
    }
}
