/*
 * Attached Enable property for TextBlocks: turning it on sets word-ellipsis trimming and shows a
 * tooltip with the full text whenever the block is wider than its visual parent. The tooltip is
 * computed once when the property is turned on and again on each SizeChanged of the block. Turning
 * it off only detaches that handler, so the trimming and the last tooltip stay in place.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Extensions
{
    public static class OnTrimmedToolTip
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(OnTrimmedToolTip), new PropertyMetadata(false, OnEnablePropertyChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        private static void OnEnablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock != null)
            {
                var newValue = (bool)e.NewValue;
                if (newValue)
                {
                    textBlock.TextTrimming = TextTrimming.WordEllipsis;
                    ComputeAutoTooltip(textBlock);
                    textBlock.SizeChanged += OnSizeChanged;
                }
                else
                {
                    textBlock.SizeChanged -= OnSizeChanged;
                }
            }
            else
            {
                // Any element other than a TextBlock throws, whichever value is being set.
                throw new System.NotSupportedException();
            }
        }

        private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputeAutoTooltip((TextBlock)sender);
        }

        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            // If the block has no FrameworkElement parent, as before it joins the visual tree, the
            // current tooltip is left as it is.
            var parent = VisualTreeHelper.GetParent(textBlock) as FrameworkElement;
            if (parent != null)
            {
                // For example, a block 150 wide inside a parent 120 wide gets its text as tooltip,
                // while a block 100 wide in the same parent has its tooltip cleared.
                if (textBlock.ActualWidth > parent.ActualWidth)
                {
                    ToolTipService.SetToolTip(textBlock, textBlock.Text);
                }
                else
                {
                    ToolTipService.SetToolTip(textBlock, null);
                }
            }
        }
    }
}
