/*
 * A tree view item that shows an optional icon in a square panel from its template, sized from the
 * header's height. OnApplyTemplate looks up the "Header" and "IconPlaceHolder" parts, follows the
 * header's size changes and then sizes and fills the panel. Changing Icon refills the panel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    public class CustomTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(CustomIcon), typeof(CustomTreeViewItem), new PropertyMetadata(IconChanged));

        private Panel _placeHolder;
        private FrameworkElement _header;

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

        public CustomTreeViewItem()
        {
            DefaultStyleKey = typeof(CustomTreeViewItem);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A reapplied template would otherwise leave this handler attached to the previous
            // header.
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
            CustomTreeViewItem r = (CustomTreeViewItem)d;
            r.UpdateIcon();
        }

        private void HeaderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSize();
        }

        private void UpdateSize()
        {
            // The icon is 8 units smaller than the header, with a floor of 4. A 30-high header
            // gives 22, and a 10-high header gives 4.
            double size = _header.ActualHeight - 8;
            if (size < 4) size = 4;

            _placeHolder.Height = _placeHolder.Width = size;
        }

        private void UpdateIcon()
        {
            // Icon can be set before the template is applied; OnApplyTemplate calls this again
            // once the panel exists.
            if (_placeHolder == null)
            {
                return;
            }

            // Clearing first leaves the current icon as the panel's only child.
            _placeHolder.Children.Clear();

            if (Icon != null)
            {
                _placeHolder.Children.Add(Icon);
                _placeHolder.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                _placeHolder.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
